/// <summary>
/// Price kinds stored in the PaymentType column beside the PaymentType enum's values. An event NPC
/// row with GEM is in its group's spawn bag from the start; other rows join once bought.
/// </summary>
public class PRICE_TABLE_ID
{
    public const int GEM = 0;
}
