/* ItemType - 物品类型
 */
public enum ItemType
{
    /// <summary>
    /// Normal is 0, so default(ItemType) is Normal. BagPop is 1.
    /// </summary>
    Normal = 0,//普通
    BagPop,//弹出
}
