/// <summary>
/// What a boost changes; BoostInfo rows store it as their AffectType number. 0 is a boost with no
/// rate, and 3, 7 and 8 are the types that act on all floors.
/// </summary>
public enum BoostAffectType
{
    None = 0,
    ProfitAmount = 1,
    ProfitSpeed = 2,
    AllProfitAmount = 3,
    AutoCollect = 4,
    StartLevel = 5,
    DiscountOpenFloor = 6,
    AllProfitSpeed = 7,
    AllCostReduce = 8,
    AllPopAmount = 9,
    Max = 10,
}
