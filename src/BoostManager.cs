/*
 * Keeps running boost totals per floor and affect type, and applies them to floors. AddBoost and
 * RemoveBoost add or subtract a BoostInfo's rate, spreading all-floor targets and the three All*
 * types across floors 1 through Constants.DefaultFloor. RefreshBoost resets one floor to its
 * original stats and rebuilds its profit, cool time, open cost and auto collect from that floor's
 * totals; Apply does this for a whole list. Totals change only through these calls, so a floor
 * shows a change only after it is refreshed.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoostManager
{
	//각 층의 부스트 정보가 들어간다. -1은 모든 층 부스트, 0부터는 0번층 부스트.
	Dictionary<int, Dictionary<BoostAffectType, float>> totalBoosts = new Dictionary<int, Dictionary<BoostAffectType, float>>();

	/// <summary>
	/// Groups an owner and affect type with a Boost whose parameterless constructor gives rate 1
	/// and an invalid floor.
	/// </summary>
	public class TotalBoostType
	{
		public BoostOwner owner = BoostOwner.Max;
		public BoostAffectType Type = BoostAffectType.Max;
		public Boost BoostInfo = new Boost();
	}

    public void ClearAll()
    {
        totalBoosts.Clear();
    }

    /// <summary>
    /// Returns the live dictionary, so changes the caller makes alter the stored totals.
    /// </summary>
    public Dictionary<int, Dictionary<BoostAffectType, float>> GetBoostsForDebug()
    {
        return totalBoosts;
    }

    #region 부스트매니저 적용
    /// <summary>
    /// 보스트 추가. (층당 부스트 최대 타입은 완료 기준 4개 [로열 티켓 1, 행운의 보석 1, 인체공학 2개])
    /// </summary>
    /// <param name="owner">적용될 대상.</param>
    /// <param name="targetFloor">적용시킬 층 수.</param>
    /// <param name="boostInfo">보스트 적용 수치.</param>
    public void AddBoost(BoostOwner owner, int targetFloor, BoostInfo boostInfo)
    {
        if (boostInfo == null)
        {
            return;
        }
        // Owner is not part of the key: rates from different owners for the same floor and type
        // add into one total. Example: with DefaultFloor 5, an AllProfitAmount boost adds its rate
        // to floors 1 to 5 whatever targetFloor was.
        if (targetFloor == Constants.AllFloor || boostInfo.AffectType == (int)BoostAffectType.AllCostReduce || boostInfo.AffectType == (int)BoostAffectType.AllProfitAmount || boostInfo.AffectType == (int)BoostAffectType.AllProfitSpeed)
        {
            for (int j = 0; j < Constants.DefaultFloor; ++j)
            {
                add(owner, j + 1, boostInfo);
            }
        }
        else
        {
            add(owner, targetFloor, boostInfo);
        }
    }

    /// <summary>
    /// Creates the floor entry and a zero total on first use, then adds the rate; adding 100 then
    /// 50 leaves 150.
    /// </summary>
    private void add(BoostOwner owner, int targetFloor, BoostInfo boostInfo)
    {
        if (!totalBoosts.ContainsKey(targetFloor))
        {
            totalBoosts.Add(targetFloor, new Dictionary<BoostAffectType, float>());
        }
        if (!totalBoosts[targetFloor].ContainsKey((BoostAffectType)boostInfo.AffectType))
        {
            totalBoosts[targetFloor].Add((BoostAffectType)boostInfo.AffectType, 0);
        }

        totalBoosts[targetFloor][(BoostAffectType)boostInfo.AffectType] += boostInfo.Rate;
    }

    /// <summary>
    /// 보스트 제거
    /// </summary>
    public void RemoveBoost(BoostOwner owner, int targetFloor, BoostInfo boostInfo)
    {
        if (boostInfo == null)
        {
            return;
        }

        // Uses the same spreading rule as AddBoost, so a boost has to be removed with the same
        // floor and type it was added with to undo every floor.
        if (targetFloor == Constants.AllFloor || boostInfo.AffectType == (int)BoostAffectType.AllCostReduce || boostInfo.AffectType == (int)BoostAffectType.AllProfitAmount || boostInfo.AffectType == (int)BoostAffectType.AllProfitSpeed)
        {
            for (int j = 0; j < Constants.DefaultFloor; ++j)
            {
                remove(owner, j + 1, boostInfo);
            }
        }
        else
        {
            remove(owner, targetFloor, boostInfo);
        }
        Debug.LogFormat("remove boost in boostManager : ID={0}, targetFloor={1}", boostInfo.ID, targetFloor);
    }

    /// <summary>
    /// Skips a missing type; otherwise subtracts the rate and deletes the entry once the total is 0
    /// or below. Example: 150 minus 50 leaves 100, then 100 minus 100 removes the type.
    /// </summary>
    private void remove(BoostOwner owner, int targetFloor, BoostInfo boostInfo)
    {
        if (!totalBoosts.ContainsKey(targetFloor))
        {
            totalBoosts.Add(targetFloor, new Dictionary<BoostAffectType, float>());
        }
        if (!totalBoosts[targetFloor].ContainsKey((BoostAffectType)boostInfo.AffectType))
        {
            return;
        }

        totalBoosts[targetFloor][(BoostAffectType)boostInfo.AffectType] -= boostInfo.Rate;

        if (totalBoosts[targetFloor][(BoostAffectType)boostInfo.AffectType] <= 0)
        {
            totalBoosts[targetFloor].Remove((BoostAffectType)boostInfo.AffectType);
        }
    }
    #endregion

    /// <summary>
    /// floor 정보에 맞춰서 부스트를 다시 적용시킨다.
    /// </summary>
    public void RefreshBoost(Floor floor)
    {
        if (floor == null)
        {
            return;
        }

        // The floor starts again from its base stats, so a removed boost leaves nothing behind.
        if (floor.Gainer != null)
        {
            floor.Gainer.SetInfo(floor.GetOriginalStat().CoolTime, floor.GetOriginalStat().Profit);
        }
        floor.SetOpenCost(floor.GetOriginalStat().Cost);

        // A floor with no totals keeps the base stats just restored.
        if (totalBoosts.ContainsKey(floor.MyFloor) && totalBoosts[floor.MyFloor].Count > 0)
        {
            var floorBoost = totalBoosts[floor.MyFloor].GetEnumerator();
            FloorGradeInfo originalStat = floor.GetOriginalStat();

            if( originalStat == null)
            {
                return;
            }
            

            float totalProfitRate = 0;
            float totalSpeedRate = 0;
            float totalPopRate = 0;
            
            // Profit and speed rates are only summed here and applied after the loop, while
            // AutoCollect and DiscountOpenFloor act at once. AllPopAmount is summed but not
            // applied in this method, and StartLevel does nothing here.
            while (floorBoost.MoveNext())
            {
                switch (floorBoost.Current.Key)
                {
                    //아이템 Boost 1
                    case BoostAffectType.ProfitAmount:
                    //아이템 Boost 2
                    case BoostAffectType.AllProfitAmount:
                        totalProfitRate += floorBoost.Current.Value;
                        break;
                    //아이템 Boost 3
                    case BoostAffectType.AutoCollect:
                        // Collects any profit already ready, then sets GainProfit as the floor's
                        // gainer callback.
                        if(floor.Gainer != null && floor.Gainer.CanGain())
                        {
                            floor.GainProfit();
                        }
                        floor.SetGainer(floor.GainProfit);
                        break;
                    //아이템 Boost 7
                    case BoostAffectType.DiscountOpenFloor:
                        {
                            // Rate is a percentage off the base cost, clamped at 0: cost 1000 with
                            // rate 30 gives 700, and rate 120 gives 0.
                            var discountRate = floorBoost.Current.Value / 100.0f;
                            var openCost = originalStat.Cost - originalStat.Cost * discountRate;
                            floor.SetOpenCost(openCost < 0 ? 0 : openCost);
                        }
                        break;
#region 아이템 Boost
                    //아이템 Boost 4
                    case BoostAffectType.ProfitSpeed:
                    //아이템 Boost 5
                    case BoostAffectType.AllProfitSpeed:
                        totalSpeedRate += floorBoost.Current.Value;
                        break;
                    //아이템 Boost 6
                    case BoostAffectType.StartLevel:
                        break;
#endregion

#region 매니저 NVip 적용
                    //내부 Boost 1
                    case BoostAffectType.AllPopAmount:
                        totalPopRate += floorBoost.Current.Value;
                        break;
#endregion
                }
            }

            // Rate is a percentage of base profit, not an increase on it: a total of 150 makes
            // profit 1.5 times base, while the cool time kept is the base one restored above.
            if (totalProfitRate > 0 && floor.Gainer != null)
            {
                double result = originalStat.Profit * (totalProfitRate / 100);
                floor.Gainer.SetInfo(floor.Gainer.CoolTime, result);
            }

            // Keeps the profit just set, so both adjustments hold. Cool time is base divided by
            // rate/100 with a floor of 1: base 10 with 200 gives 5, and with 2000 gives 0.5,
            // raised to 1.
            if (totalSpeedRate > 0 && floor.Gainer != null)
            {
                float speedRate = totalSpeedRate / 100 ;
                var coolTime = originalStat.CoolTime / speedRate;
                floor.Gainer.SetInfo(coolTime < 1 ? 1 : coolTime, floor.Gainer.Profit);
            }
        }
    }
    
    /// <summary>
    /// 처음 접속 했을때 부스트 적용 시키기.
    /// </summary>
    public void Apply(List<Floor> floors)
    {
		if(floors == null || floors.Count == 0)
		{
			return;
		}

        // Each floor is refreshed on its own from the shared totals.
        for (int i = 0; i < floors.Count; ++i)
        {
            RefreshBoost(floors[i]);
        }
    }
    /// <summary>
    /// 프레스티지 시 Cost 및 Level 보스트 초기화
    /// </summary>
    public void ClearbyPrestige()
    {
        Refresh(BoostOwner.Max);
    }

    public void Refresh(BoostOwner owner)
    {
        if (owner == BoostOwner.Max)
        {

        }
    }
}
