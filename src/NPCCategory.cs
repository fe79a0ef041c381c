/// <summary>
/// Kind of a roaming reward character; EventNPCRewardInfo rows store it as their Category number.
/// </summary>
public enum NPCCategory
{
    None = -1,
    NPC = 0,
    PET = 1,
    SPECIAL_FAN = 2,
    FOOD_TRUCK = 3,
}
