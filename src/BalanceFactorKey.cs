/// <summary>
/// Plain keys looked up in table data; the string values must match the table's column names.
/// </summary>
public class BalanceFactorKey
{
    /// <summary>
    /// 게임내에서 주머니 이펙트 발동시점
    /// </summary>
    public static string AppliedPopRate = "AppliedPopRate";
    /// <summary>
    /// npc 획득량 증폭치
    /// </summary>
    public static string TapRewardF = "TapRewardF";
}
