/// <summary>
/// IDs of the StringInfo rows that the code shows by name.
/// </summary>
public class StableKey
{
    public const int AppTitle = 300;
    public const int GainProfit = 301;
    public const int IdolPetMoneyBoost = 302;
    public const int IdolPetPopBoost = 303;
    public const int ExitMessage = 304;
    public const int ExitCancel = 305;
    public const int ExitConfirm = 306;
}
