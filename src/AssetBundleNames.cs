/* AssetBundleNames - AssetBundle包名
 */
public enum AssetBundleNames
{
    /// <summary>
    /// Every value is explicit, so reordering the entries does not change their integers.
    /// </summary>
    gamedatas = 0,
    textures = 1,
    prefabs = 2,
    sounds = 3,
    others = 4,
}
