/// <summary>
/// Keys of AppConfigInfo rows; each value must match a row's ID in the table.
/// </summary>
public class ConfigKey
{
    public const string GlobalEventInterval = "GlobalEventInterval";
    public const string PetInterval = "PetInterval";
    public const string SpecialFanInterval = "SpecialFanInterval";
    public const string SupportTruckInterval = "SupportTruckInterval";
}
