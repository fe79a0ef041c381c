/// <summary>
/// Who a boost comes from.
/// </summary>
public enum BoostOwner
{
    VIP = 0,
    Advisor = 1,
    BizGrade = 2,
    Charge = 3,
    Max = 4,
}
