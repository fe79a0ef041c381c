/// <summary>
/// The sprites loaded for each building.
/// </summary>
public enum BuildingResType
{
    Roof = 0,
    Floor = 1,
    Lobby = 2,
}
