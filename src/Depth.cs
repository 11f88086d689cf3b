/// <summary>
/// Down is 0 and the default. Mid and Top follow as 1 and 2.
/// </summary>
public enum Depth
{
    /// <summary>
    /// 默认
    /// </summary>
    Down = 0,

    Mid,
    Top
}
