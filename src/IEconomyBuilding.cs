/// <summary>
/// The money side of a building that the shop uses: income per second and bought boosts.
/// </summary>
public interface IEconomyBuilding
{
    double GetDPS();

    bool AddBuyBoost(ShopInfo shopInfo);
}
