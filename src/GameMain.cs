/*
 * Runs the game from one MonoBehaviour: Init sets up the data manager, loads the save, initialises
 * the child Building and sets startGame, after which Update ticks the building every frame.
 * Prestage resets the building to a new game, then replays saved advisors, reward NPCs and boost
 * purchases. The purchase and upgrade methods check a price in Money or Diamond, charge it, change
 * the building's NPCs and register the matching boost, returning whether they succeeded. Custom
 * ads are stored by AdButtons index and pushed to those buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameMain : MonoBehaviour
{
    public bool StartWithLoadFile { get; private set; }

    public DataManager DataMgr = new DataManager();

    public Building CurrentBuilding;
    public UIManager UIMgr;
    
    protected Camera2D mainCam;
    private bool startGame = false;
    /// <summary>
    /// Handed to SocialService during Init and returned by GetZalnotroMgr.
    /// </summary>
    protected ZalnotroManager zalnotroMgr = new ZalnotroManager();
    
    /// <summary>
    /// Each key is used as an index into CurrentBuilding.AdButtons.
    /// </summary>
    protected Dictionary<int, GOS_AppHelper.CustomADInfo> ADs = new Dictionary<int, GOS_AppHelper.CustomADInfo>();

    /// <summary>
    /// DataMgr is initialised before CurrentBuilding.Init receives it, and SaveGameData.Load runs
    /// first so StartWithLoadFile is already set when the building gets this GameMain. A missing
    /// camera or UI root is only logged.
    /// </summary>
    public void Init(UIManager newUImanager, Camera2D cam)
    {
        zalnotroMgr.Init();
        SocialService.SetZalnotroManager(zalnotroMgr);
        Singleton<EffResHolder>.Get();

        DataMgr.Init();

        CurrentBuilding = base.gameObject.GetComponentInChildren<Building>(true);
        if (CurrentBuilding == null)
        {
            Debug.LogError("current building is error : gamemain");
        }
        base.gameObject.SetActive(true);

        UIMgr = newUImanager;

        StartWithLoadFile = SaveGameData.Load();
        CurrentBuilding.Init(DataMgr, this);

        startGame = true;

        if (cam == null)
        {
            Debug.LogError("can't find CAMERA 2D script ");
        }

        if (UIMgr == null || UIMgr.EventNPCSceneRoot == null)
        {
            Debug.LogError("can't find UI root or eventNPC Scene Root err ");
        }
        mainCam = cam;
    }

    public void SetCustomAD(Dictionary<int,GOS_AppHelper.CustomADInfo> customAD)
    {
        ADs = customAD;
        
        ApplyCustomAD();
    }
    
    /// <summary>
    /// Returns early when there are no ads or no buttons; otherwise each entry sets the texture and
    /// link of the button at its key.
    /// </summary>
    public void ApplyCustomAD()
    {
        if (ADs == null || CurrentBuilding.AdButtons == null)
        {
            return;
        }

        Dictionary<int, GOS_AppHelper.CustomADInfo>.Enumerator iter = ADs.GetEnumerator();
        while (iter.MoveNext())
        {
            CurrentBuilding.AdButtons[iter.Current.Key].SetInfo(
                iter.Current.Value.texture, iter.Current.Value.ad_link_url);
        }
    }

    /// <summary>
    /// Returns without change if the current biz grade or its permanent boost row is missing.
    /// </summary>
    public void Prestage()
    {
        if(CurrentBuilding == null) { return; }

        BizGradeInfo bizInfo = DataMgr.GetData(TableDataID.BizGradeInfo, CurrentBuilding.Stat.BizGrade) as BizGradeInfo;
        if(bizInfo == null) { return; }

        BoostInfo bizBoostInfo = DataMgr.GetData(TableDataID.BoostInfo, bizInfo.PermanentBoostID) as BoostInfo;
        if(bizBoostInfo == null) { return; }

        
        CurrentBuilding.SetupBuilding(true);
        CurrentBuilding.StartNewGame();

        //바닥으로 돈을 계산하기 때문에 StartNewGame 이후에 돈 정리 필요
        CurrentBuilding.Stat.SetMoney(MoneyType.Money, 0);
        
        // The biz-grade boost is added again after StartNewGame.
        CurrentBuilding.AddBoost(BoostOwner.BizGrade, bizInfo.Level, 1, Constants.AllFloor);

        //save들 불러오기
        Dictionary<int, int> advisorsID = CurrentBuilding.Stat.GetAdvisorsID();
        List<int> buyRewardNPCsID = CurrentBuilding.Stat.GetBuyRewardNPCID();
        List<int> buyBoostsInfoID = CurrentBuilding.Stat.GetBuyBoostShopInfoID();

        if (advisorsID != null && advisorsID.Count > 0)
        {
            Dictionary<int, int>.Enumerator iter = advisorsID.GetEnumerator();
            while (iter.MoveNext())
            {
                // Replayed with freeCost true, so restoring saved advisors charges no diamonds.
                AddAdvisor(iter.Current.Key, iter.Current.Value, true);
            }
        }

        if (buyRewardNPCsID != null && buyRewardNPCsID.Count > 0)
        {
            for (int i = 0; i < buyRewardNPCsID.Count; i++)
            {
                CurrentBuilding.Stat.CallbackAddBuyRewardNPC(buyRewardNPCsID[i]);
            }
        }

        if (buyBoostsInfoID != null && buyBoostsInfoID.Count > 0)
        {
            for (int i = 0; i < buyBoostsInfoID.Count; i++)
            {
                CurrentBuilding.Stat.CallbackBuyBoostShopInfo(buyBoostsInfoID[i]);
            }
        }
    }


    /// <summary>
    /// Does nothing until Init sets startGame; Time.deltaTime is the time in seconds since the last
    /// frame.
    /// </summary>
    public void Update()
    {
        if (startGame == true && CurrentBuilding != null)
        {
            CurrentBuilding.UpdateLogic(Time.deltaTime);
        }
    }

    /// <summary>
    /// Adds the NPC for each level newly reached: a floor at level 3 upgraded by 2 looks up levels
    /// 4 and 5, and levels with no NPCInfo are skipped.
    /// </summary>
    public void UpgradeFloor(int floor, int addLevel)
    {
        if (CurrentBuilding == null)
        {
            return;
        }
        
        int oldLevel = Constants.InvalidLevel;
        Floor upgradeFloor = CurrentBuilding.GetFloor(floor);
        if (upgradeFloor != null)
        {
            oldLevel = upgradeFloor.Level;
        }

        if (CurrentBuilding.UpgradeFloor(floor, addLevel) == true && addLevel >= 1)
        {
            for (int i = oldLevel + 1; i <= upgradeFloor.Level; i++)
            {
                NPCInfo info = CurrentBuilding.TableData.GetNPCInfo(upgradeFloor.MyFloor, i) as NPCInfo;
                if (info != null)
                {
                    CurrentBuilding.NPCsManager.AddNPC(upgradeFloor.MyFloor, info, CurrentBuilding.GetFloorRoot(), upgradeFloor.CharPos.position,
                                                                            upgradeFloor.CharPosLeft.position, upgradeFloor.CharPosRight.position);
                }
            }
        }

    }

    /// <summary>
    /// Adds the NPCs for every level from startFloorLevel up to the floor's current level,
    /// inclusive.
    /// </summary>
    public void AddNPC(int floor, int startFloorLevel)
	{
		Floor upgradeFloor = CurrentBuilding.GetFloor(floor);
        if (upgradeFloor == null)
        {
            return;
        }

        for (int i = startFloorLevel; i <= upgradeFloor.Level; i++)
        {
            NPCInfo info = CurrentBuilding.TableData.GetNPCInfo(upgradeFloor.MyFloor, i) as NPCInfo;
            if (info != null)
            {
                CurrentBuilding.NPCsManager.AddNPC(upgradeFloor.MyFloor, info, CurrentBuilding.GetFloorRoot(), upgradeFloor.CharPos.position,
                                                                        upgradeFloor.CharPosLeft.position, upgradeFloor.CharPosRight.position);
            }
        }
	}

	/// <summary>
	/// Each pass looks up grade vip.Level + 1 and charges its Money cost. The first unaffordable or
	/// missing grade returns false, but earlier passes keep their levels and charges: with step 3
	/// and money for two, two levels are applied and the result is false.
	/// </summary>
	public bool UpgradeVIP(int floor, int step, bool freeCost)
	{
		if(CurrentBuilding == null)
		{
			return false;
		}

		VIP vip = CurrentBuilding.NPCsManager.GetVIP(floor);
		if (vip == null)
		{
			return false;
		}

        //스텝만큼
		for (int i = 0; i < step; i++)
		{
			VipInfo vipData = CurrentBuilding.TableData.FindVIPbyFloor(floor) as VipInfo;
			VipGradeInfo gradeData = CurrentBuilding.TableData.GetVIPGradeData(vip.ID, vip.Level + 1) as VipGradeInfo; 
			if (vip == null || gradeData == null)
			{
				return false;
			}
			
			//무료 체크
			if (freeCost == false)
			{
				if (gradeData.Cost > CurrentBuilding.Stat.GetMoney(MoneyType.Money))
				{
					return false;
				}
				CurrentBuilding.Stat.AddMoney(MoneyType.Money, -1 * gradeData.Cost);
			}
			
			//이전 부스트 지우기
			VipGradeInfo previousGradeData = CurrentBuilding.TableData.GetVIPGradeData(vip.ID, vip.Level) as VipGradeInfo; 
			BoostInfo boostInfo = CurrentBuilding.TableData.GetData(TableDataID.BoostInfo, previousGradeData.BoostID) as BoostInfo;
			// The previous grade's boost is removed before the new grade's is added, so VIP boosts
			// on a floor replace rather than stack.
			CurrentBuilding.Boosts.RemoveBoost(BoostOwner.VIP, floor, boostInfo);

			CurrentBuilding.NPCsManager.LevelUpVIP(floor, gradeData);
			CurrentBuilding.AddBoost(BoostOwner.VIP, gradeData.ID, gradeData.Level, floor);
		}
		
		return true;
	}

	/// <summary>
	/// Diamonds are checked before the advisor is added or levelled, but charged only when that
	/// succeeds; on success the advisor boost is registered and the floor-level pair is recorded
	/// with Stat.AddAdvisorsID.
	/// </summary>
	public bool AddAdvisor(int advisorFloorNum, int neededLevel, bool freeCost)
	{
		if (CurrentBuilding == null)
		{
			return false;
		}

		AdvisorInfo advisorInfo = CurrentBuilding.TableData.GetAdvisorData(advisorFloorNum, neededLevel) as AdvisorInfo;
		if (advisorInfo == null)
		{
			return false;
		}

        Floor advisorFloor = CurrentBuilding.GetFloor(advisorInfo.FloorNum);
        if (advisorFloor == null)
        {
            return false;
        }

		bool result = false;

		if (freeCost == false)
		{
			if (advisorInfo.Cost > CurrentBuilding.Stat.GetMoney(MoneyType.Diamond))
			{
				return false;
			}
		}

		// An advisor already on the floor is levelled; otherwise a new one is added, and success
		// means AddAdvisor returned non-null.
		if (CurrentBuilding.NPCsManager.IsInAdvisor(advisorInfo.FloorNum) == true)
		{
			result = CurrentBuilding.NPCsManager.LevelupAdvisor(advisorInfo.FloorNum, advisorInfo, CurrentBuilding.GetFloorRoot(), advisorFloor.CharPos.position, 
                                                        advisorFloor.CharPosLeft.position, advisorFloor.CharPosRight.position);
		}
		else
		{
			result = CurrentBuilding.NPCsManager.AddAdvisor(advisorInfo.FloorNum, advisorInfo, CurrentBuilding.GetFloorRoot(), advisorFloor.CharPos.position,
                                                    advisorFloor.CharPosLeft.position, advisorFloor.CharPosRight.position) != null;
		}

		// 왕관성 (조수) 지불
		if (result == true)
		{
			if (freeCost == false)
			{
				CurrentBuilding.Stat.AddMoney(MoneyType.Diamond, -1 * advisorInfo.Cost);
			}
			
			CurrentBuilding.AddBoost(BoostOwner.Advisor, advisorInfo.FloorNum, advisorInfo.Level, advisorInfo.FloorNum);
			CurrentBuilding.Stat.AddAdvisorsID(advisorFloorNum, neededLevel);
		}
		
		return result;
	}

	/// <summary>
	/// Buys grade 1 only. A floor that already has a VIP returns false without charging.
	/// </summary>
	public bool AddVIP(int floor,  bool freeCost)
	{
		if (CurrentBuilding == null)
		{
			return false;
		}

		Floor vipFloor = CurrentBuilding.GetFloor(floor);
		if(vipFloor == null)
		{
			return false;
		}

		VipInfo vipInfo = CurrentBuilding.TableData.FindVIPbyFloor(floor) as VipInfo;
		VipGradeInfo gradeInfo = vipInfo != null ? CurrentBuilding.TableData.GetVIPGradeData(vipInfo.ID, 1) as VipGradeInfo : null;
		if (vipInfo == null || gradeInfo == null)
		{
			return false;
		}

		if (CurrentBuilding.NPCsManager.IsInVIP(floor) == false)
		{
			//왕관 지불
			if (freeCost == false)
			{
				// 구매 비용 체크
				if (gradeInfo.Cost > CurrentBuilding.Stat.GetMoney(MoneyType.Money))
				{
					return false;
				}
				CurrentBuilding.Stat.AddMoney(MoneyType.Money, -1 * gradeInfo.Cost);
			}

			// Add 왕관
			if (CurrentBuilding.NPCsManager.AddVIP(floor, gradeInfo.Level, vipInfo, CurrentBuilding.GetFloorRoot(), vipFloor.CharPos.position,
            											vipFloor.CharPosLeft.position, vipFloor.CharPosRight.position) != null) 
            {
			    CurrentBuilding.AddBoost(BoostOwner.VIP, gradeInfo.ID, gradeInfo.Level, floor);
				return true;
			}
			else if (freeCost == false)
			{
				// The VIP could not be made: the price is given back.
				CurrentBuilding.Stat.AddMoney(MoneyType.Money, gradeInfo.Cost);
			}
		}

		return false;
	}

	/// <summary>
	/// A null grade is ignored; otherwise the stored grade, trophy and biz-grade boost are updated
	/// in that order.
	/// </summary>
	public void UpgradeBizGrade(BizGradeInfo next)
	{
		if(next == null)
		{
			return;
		}

        Debug.LogFormat(" upgrade biz grade {0} -> {1}",
            CurrentBuilding.Stat.BizGrade, next.Level);
		CurrentBuilding.Stat.BizGrade = next.Level;
		CurrentBuilding.SetBizTrophy();
		CurrentBuilding.AddBoost(BoostOwner.BizGrade, next.Level, Constants.InvalidID, Constants.AllFloor);
	}

    /// <summary>
    /// Returns false when no camera was given to Init.
    /// </summary>
    public bool IsScrolling()
    {
        if(mainCam == null)
        {
            return false;
        }
        return mainCam.IsScrolling();
    }

    public ZalnotroManager GetZalnotroMgr()
    {
        return zalnotroMgr;
    }
}
