/* WindowName - 所有窗口名
 */
public enum WindowName
{
    /// <summary>
    /// Numbering starts at 1, so the default value 0 matches no window.
    /// </summary>
    Window_Game = 1,
    Window_Setting = 2,
    Window_Store = 3,
    Window_Result = 4,
    Window_CW = 5,
    Window_Bag = 6,
    Window_Hint = 7,
    Window_Achievement = 8,
    Window_Pause = 9,
}
