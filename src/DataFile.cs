/* DataFile - GameData名
 */
public enum DataFile
{
    /// <summary>
    /// Each member names a GameData file. Items is the only one, value 0.
    /// </summary>
    Items = 0,
}
