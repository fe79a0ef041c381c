/// <summary>
/// Kind of shop item; ShopInfo rows store it as their ItemType number, and it indexes the shop tabs.
/// </summary>
public enum ShopItemType
{
    None = -1,
    CRYSTAL = 0,
    TIME_JUMP = 1,
    BOOST = 2,
}
