/// <summary>
/// Kinds of currency held in GameStat. Reward table rows store it as their Type number.
/// </summary>
public enum MoneyType
{
    Money = 0,
    Diamond = 1,
    POP = 2,
    TotalRevenue = 3,
    Max = 4,
}
