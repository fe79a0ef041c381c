/// <summary>
/// What a price is paid in; table rows store it as their PaymentType number. CASH is in-game money,
/// CRYSTAL is diamonds.
/// </summary>
public enum PaymentType
{
    CASH = 1,
    CRYSTAL = 2,
}
