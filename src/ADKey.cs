/// <summary>
/// Advert units. The rewarded video units are 1 to 5, the range that ZalnotroManager.LoadAllADS
/// walks.
/// </summary>
public enum ADKey
{
    None = 0,
    Offline = 1,
    GlobalNPC = 2,
    IdolGoods = 3,
    SpecialFan = 4,
    FoodTruck = 5,
    OfferWall = 6,
    Max = 7,
}
