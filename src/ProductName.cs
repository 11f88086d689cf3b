/* ProductNames - 产品名称
 */
public enum ProductName
{
    /// <summary>
    /// 不购买广告 - 谷歌
    /// </summary>
    donthomework_removead = 1,

    /// <summary>
    /// 一次性获取所有提示 - 谷歌
    /// </summary>
    donthomework_getallhints = 0,
}
