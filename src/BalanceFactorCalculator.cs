using UnityEngine;

public class BalanceFactorCalculator
{
    Building currentBuilding;

    /// <summary>
    /// Private so a calculator cannot be built without a building.
    /// </summary>
    BalanceFactorCalculator()
    {

    }

    public BalanceFactorCalculator(Building building)
    {
        currentBuilding = building;
        // A null building is only logged; every calculation then throws on currentBuilding.
        if(currentBuilding == null)
        {
            Debug.LogError("error in balanfactor : building is null");
        }
    }
    /// <summary>
    /// 획득 주머니 양 반환
    /// </summary>
    /// <param name="addedMoney"> 획득한 돈의 양</param>
    public double GetAmountOfPOP(double addedMoney)
    {
        // 누적값이 0 이하라면 0 을 내보낸다.
        if (addedMoney <= 0)
        {
            return 0;
        }

        var AppliedPopRate = currentBuilding.TableData.GetBalanceFactorInfo(BalanceFactorKey.AppliedPopRate);

        // Example: 1000 money with AppliedPopRate 0.05 gives 50.
        var result = addedMoney * (double)AppliedPopRate;
        // Negative results from a negative rate are clamped to 0.
        return result < 0 ? 0 : result;
    }
    /// <summary>
    /// 글로벌 VIP(돈)에서 획득 돈
    /// </summary>
    public double GetEventNPCMoney(int AppliedRewardRate)
    {
        var DPS = currentBuilding.GetDPS();
        var TapRewardF = currentBuilding.TableData.GetBalanceFactorInfo(BalanceFactorKey.TapRewardF);

        // Example: DPS 20, TapRewardF 30 and rate 2 give 1200 money.
        var result = DPS * (double)TapRewardF * (double)AppliedRewardRate;
        return result < 0 ? 0 : result;
    }
    /// <summary>
    /// 글로벌 VIP(주머니)에서 획득 주머니
    /// </summary>
    public double GetEventNPCPOP(int AppliedRewardRate)
    {
        // POP is derived from the same money amount, so both rewards share the same scaling.
        var money = GetEventNPCMoney(AppliedRewardRate);
        return GetAmountOfPOP(money);
    }
    /// <summary>
    /// 오프라인 보상(돈)
    /// 획득가능한 양
    /// </summary>
    public double GetOfflineRevenue()
    {
        var fDPS = currentBuilding.GetDPS();
        var fTime = currentBuilding.GetTimeDiffSecondsFromLastPlay();

        // Example: DPS 5 over 3600 seconds offline gives 18000; a negative time difference gives
        // 0.
        var result = fDPS * fTime;
        return result < 0 ? 0 : result;
    }
}
