/*
 * Wraps the GameMain model and its current Building so windows can read tables, stats, floors and
 * NPC data and trigger model actions without touching the model directly. Most accessors walk
 * modelData, then CurrentBuilding, then TableData, and return 0, null or an empty string when any
 * link is missing, so callers must handle those fallbacks. Actions such as opening floors, adding
 * money or upgrades either delegate to GameMain or change the building's GameStat. A few methods
 * reach back into the UIManager given to the constructor to open, find or reskin windows.
 * UIManager.Init creates the instance and stores it in UIElement's static field, so every element
 * shares it.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Model에 대한 정보접근 시스템
/// 실제 게임 모델은 GameMain에서 가지고 있고
/// 그 모델 인스턴스에 대한 프로퍼티 정보만을 Controller가 가지고 있음
/// 매니저들은 Controller의 인터페이스에 따라서 접근이 가능함
/// Controller는 로직별로 나뉘어질 수 있고 나뉘어질 경우 를 대비한 클래스 조작이 가능함
/// </summary>
public class UIController {
    /// <summary>
    /// GameMain 프로퍼티 컨트롤러를 통한 조작이 가능함.
    /// </summary>
    protected GameMain modelData;

    /// <summary>
    /// Window manager used to show the review prompt, reskin the building window and show or hide
    /// the loading window.
    /// </summary>
    protected UIManager uiMgr;

    /// <summary>
    /// Kept private so a controller can only be built with a model and a manager.
    /// </summary>
    private UIController() { }
	
	/// <summary>
	/// Controller를 생성한다
	/// </summary>
	/// <param name="gameMain">모델에 대한 인스턴스</param>
	public UIController(GameMain gameMain, UIManager newUIMgr)
	{
        modelData = gameMain;
        uiMgr = newUIMgr;

        // Construction still succeeds with null arguments and only logs a warning; the accessors
        // below check modelData themselves before using it.
        if (uiMgr == null || modelData == null)
            Debug.LogWarning("manager error in uicontroller");
	}

    public GameMain GetGameMain()
    {
        return modelData;
    }

	/// <summary>
	/// Runs the model's prestage step, then offers the review prompt once the business grade is at
	/// least 2 and no review has been recorded.
	/// </summary>
	public void Prestage () {
		if (modelData != null) {
			modelData.Prestage ();
		}

        // 리뷰요청 창 출력.
        // Memo. 소모성 재화를 가장 마지막으로 요구되는 빌딩5 와 품질요구치 50 이 모두 달성되고, 최초로 맞닥뜨리게 되는 초당 수입이 여기로 변경됨.
        if (GetStat().BizGrade >= 2 && GetStat().WriteReview == false)
        {
            // The before-open callback fills the message window with four string table entries;
            // the confirm callback opens the review link from ProjectSetting, and the cancel
            // callback only records the answer, so either answer stops the prompt.
            uiMgr.OpenCommonWindow(WinNames.CommonMessageWin, (CommonMessageWin window) => {
                window.SetMessage(CommonMessageWin.MessageType.Both, true, GetStringInfoText(229), GetStringInfoText(230), GetStringInfoText(232), GetStringInfoText(231));
            }, () => {
                // WriteReview is set before the settings lookup, so the prompt does not return
                // even when the ProjectSetting table is missing.
                GetStat().WriteReview = true;

                var setting = GetDataTable(TableDataID.ProjectSetting) as ProjectSetting;
                if (setting == null)
                    return;
                
                Application.OpenURL(setting.Setting.ReviewURL);
            }, () => {
                GetStat().WriteReview = true;
            });
        }
    }
	
    /// <summary>
    /// Returns the building table's count for the given table ID, or 0 when the model, building or
    /// table data is absent.
    /// </summary>
    public int GetMaxCount(TableDataID ID)
    {
        if (modelData == null || modelData.CurrentBuilding == null || modelData.CurrentBuilding.TableData == null)
            return 0;

        return modelData.CurrentBuilding.TableData.GetCount(ID);
    }

    public IInfoTable GetFloorGradeInfo(int floorNum)
    {
        if (modelData == null || modelData.CurrentBuilding == null || modelData.CurrentBuilding.TableData == null)
            return null;

        // Maps the floor number to its grade table ID through TableData, then resolves that ID
        // with GetDataTable.
        return GetDataTable(modelData.CurrentBuilding.TableData.GetFloorGradeID(floorNum));
    }

    public IInfoTable GetDataTable(TableDataID ID)
    {
        if (modelData == null || modelData.CurrentBuilding == null || modelData.CurrentBuilding.TableData == null)
            return null;

        return modelData.CurrentBuilding.TableData.GetTable(ID);
    }
    public string GetStringInfoText(int ID)
    {
        if (modelData == null || modelData.CurrentBuilding == null || modelData.CurrentBuilding.TableData == null || GetStat() == null)
            return string.Empty;

        // Text is looked up in the stat's current language, so the same ID yields different
        // strings after a language change.
        return modelData.CurrentBuilding.TableData.GetStrInfoText(ID, GetStat().Language);
    }

    /// <summary>
    /// Resolves a floor's display name in two steps: the FloorInfo row supplies NameStringKey,
    /// which is then looked up in the current language; any missing step gives an empty string.
    /// </summary>
    public string GetFloorStringInfoText(int floor) {
        if (modelData == null || modelData.CurrentBuilding == null || modelData.CurrentBuilding.TableData == null || GetStat() == null)
            return string.Empty;

        FloorInfoTable floorTable = modelData.CurrentBuilding.TableData.GetTable(TableDataID.FloorInfo) as FloorInfoTable;
        if (floorTable == null)
            return string.Empty;

        FloorInfo floorInfo = floorTable.GetFloor (floor) as FloorInfo;
        if (floorInfo == null)
            return string.Empty;

        return modelData.CurrentBuilding.TableData.GetStrInfoText(floorInfo.NameStringKey, GetStat().Language);
    }
    /// <summary>
    /// Row lookup by table ID and key; returns null if either the table or the row is missing.
    /// </summary>
    public baseInfo GetDataTable(TableDataID ID, int key)
    {
        if (modelData == null || modelData.CurrentBuilding == null || modelData.CurrentBuilding.TableData == null)
            return null;

        var table = modelData.CurrentBuilding.TableData.GetTable(ID);
        if (table == null)
            return null;

        return table.GetData(key);
    }

    public baseInfo GetAdvisorTableInfo(int floorNum, int level)
    {
        if (modelData == null || modelData.CurrentBuilding == null || modelData.CurrentBuilding.TableData == null)
            return null;

        return modelData.CurrentBuilding.TableData.GetAdvisorData(floorNum, level);
    }

    /// <summary>
    /// Only VIP and fame grade tables are handled, each looked up by info ID and level; any other
    /// ID, a missing table or a failed cast falls through to null.
    /// </summary>
    public baseInfo GetNPCsGradeDataTable(TableDataID ID, int infoTableID, int level)
    {
		switch (ID) {
			case TableDataID.VipGradeInfo:
				VipGradeInfoTable vipGradeTable = GetDataTable (TableDataID.VipGradeInfo) as VipGradeInfoTable;
				if (vipGradeTable != null) {
					return vipGradeTable.GetData (infoTableID, level);
				}
				break;
			case TableDataID.FameGradeInfo:
				FameGradeInfoTable fameGradeTable = GetDataTable (TableDataID.FameGradeInfo) as FameGradeInfoTable;
				if (fameGradeTable != null) {
					return fameGradeTable.GetData (infoTableID, level);
				}
				break;
			default:
				break;
		}        

        return null;
    }

    public Building GetCurrentBuilding()
    {
        if (modelData == null || modelData.CurrentBuilding == null)
            return null;

        return modelData.CurrentBuilding;
    }

    /// <summary>
    /// Looks up the BuildingInfo row for tableID and passes its floor resource name to the building
    /// window's skin; nothing changes if the row or the window is missing.
    /// </summary>
    public void ChangeBuildingBG(int tableID)
    {
        if (modelData == null || modelData.CurrentBuilding == null || modelData.CurrentBuilding.TableData == null)
            return;

        BuildingInfo building = modelData.CurrentBuilding.TableData.GetData(TableDataID.BuildingInfo, tableID) as BuildingInfo;
        if (building == null)
            return;

        DummyBuildingWin buildingWin = uiMgr.GetWindow(WinNames.BuildingWin) as DummyBuildingWin;
        if (buildingWin != null)
        {
            buildingWin.ChangeUISkin(building.UIFloorResName);
        }
    }
    
    //DEBUG
    public BoostManager GetBoostManagerForDebug() {
        return modelData.CurrentBuilding.Boosts;
    }

    /// <summary>
    /// Controller를 통해 빌딩의 통계 엔터티를 얻는다
    /// </summary>
    public GameStat GetStat()
    {
        if (modelData == null || modelData.CurrentBuilding == null)
            return null;
        return modelData.CurrentBuilding.Stat;
    }

    /// <summary>
    /// Controller를 통해 npc 매니저 인스턴스를 얻는다
    /// </summary>
    public NPCManager GetNPCManager()
    {
        if (modelData == null || modelData.CurrentBuilding == null)
            return null;
        return modelData.CurrentBuilding.NPCsManager;
    }

    /// <summary>
    /// Controller를 통해 테이블에있는 총 층 수를 가져옴
    /// </summary>
    public int GetTotalFloorCount()
    {
        if (modelData == null)
            return 0;

        if (modelData.CurrentBuilding == null)
            return 0;

        return modelData.CurrentBuilding.GetTotalFloorCount();
    }

    /// <summary>
    /// Controller를 통해 fllor 엔터티를 얻는다
    /// </summary>
    public Floor GetFloor(int floor)
    {
        if (modelData == null)
            return null;

        if (modelData.CurrentBuilding == null)
            return null;

        return modelData.CurrentBuilding.GetFloor(floor);
    }

    /// <summary>
    /// Controller를 통해 MoneyGainer 얻는다
    /// </summary>
    public MoneyGainer GetMoneyGainer(int floor)
    {
        // Reuses GetFloor's null checks, so a missing model, building or floor all yield null.
        Floor f = GetFloor(floor);

        if (f == null)
            return null;

        return f.Gainer;
    }

    /// <summary>
    /// Buys a floor with Money; returns true only when the floor and stat exist and the balance
    /// covers OpenCost.
    /// </summary>
    public bool OpenFloor(int floor)
    {
        if (modelData != null && modelData.CurrentBuilding != null)
            {
                Floor f = GetFloor(floor);
                GameStat stat = GetStat();
                if (f != null && stat != null)
                {
                    // Boosts are refreshed for the floor before the affordability check, so this
                    // runs even when the purchase then fails.
                    modelData.CurrentBuilding.Boosts.RefreshBoost(f);
                    // Example: OpenCost 500 with 800 Money adds -500, leaving 300, and switches
                    // the floor to Open; with 400 Money nothing is spent and false is returned.
                    if (f.OpenCost <= stat.GetMoney(MoneyType.Money)){
                        stat.AddMoney(MoneyType.Money, f.OpenCost * -1);
                        f.ChangeState(FloorState.Open);
                        return true;
                    }
                }
            }
        
        return false;
    }

    /// <summary>
    /// Floor의 수입 확보하기
    /// </summary>
    /// <param name="floor">층수</param>
    public void GainProfit(int floor) {
        Floor f = GetFloor (floor);
        if (f == null)
            return;

        f.GainProfit ();
    }

    /// <summary>
    /// 층을 업그레이드한다 유통업을 건설한다.
    /// </summary>
    /// <param name="floor">층수</param> <param name="addLevel">증가량</param>
    public void UpgradeFloor(int floor, int addLevel)
    {
        if (modelData == null)
            return;

        modelData.UpgradeFloor(floor, addLevel);
    }

    public bool UpgradeVIP(int floor, int step)
    {
        if (modelData == null)
            return false;

        return modelData.UpgradeVIP(floor, step, false);
    }

    /// <summary>
    /// Returns true when there is no model, no VIP on the floor or no VipInfo row, so callers treat
    /// a missing VIP as maxed; false only when the VIP's level is below MaxLevel.
    /// </summary>
    public bool IsMaxLevelVIP(int floor)
    {
        if (modelData != null && modelData.CurrentBuilding != null)
        {
            VIP vip = modelData.CurrentBuilding.NPCsManager.GetVIP(floor);
            if (vip == null)
                return true;

            var vipInfo = modelData.DataMgr.FindVIPbyFloor(floor) as VipInfo;
            if (vipInfo == null)
                return true;

			// Example: level 3 with MaxLevel 5 returns false; level 5 returns true.
			if (vip.Level < vipInfo.MaxLevel)
                return false;
        }

        return true;
    }

    public double GetDPS() {
        if (modelData == null)
            return 0;

        return modelData.CurrentBuilding.GetDPS ();
    }

    public bool AddAdvisor(int advisorFloorNum, int neededLevel)
    {
        if (modelData == null)
            return false;

        return modelData.AddAdvisor (advisorFloorNum, neededLevel, false);
    }
    public bool AddVIP(int floor)
    {
        if (modelData == null)
            return false;

        return modelData.AddVIP(floor, false);
    }

    /// <summary>
    /// Adds the amount to the stat, converts Money gains into POP through the balance calculator,
    /// then checks whether total revenue has reached a higher business grade.
    /// </summary>
    public void AddMoney(MoneyType type, double amount) {
        if (GetStat () == null) {
            return;
		}

		GetStat().AddMoney(type, amount);

		if (type == MoneyType.Money) {
            GetStat ().AddPOP(modelData.CurrentBuilding.BalanceCalculator.GetAmountOfPOP (amount));
		}

        var bizTable = modelData.DataMgr.GetTable(TableDataID.BizGradeInfo) as BizGradeInfoTable;

        if (bizTable != null)
        {
            // The grade comes from TotalRevenue rather than the amount just added; when it is
            // above the stored BizGrade, the row for that grade goes to UpgradeBizGrade, so a jump
            // over several grades is applied in one call.
            int gradeNum = bizTable.GetGradeByMoney(GetStat().GetMoney(MoneyType.TotalRevenue));
            if (GetStat().BizGrade < gradeNum)
            {
                BizGradeInfo info = bizTable.GetData(gradeNum) as BizGradeInfo;
                modelData.UpgradeBizGrade(info);
            }
        }
    }


    /// <summary>
    /// Sets the idol, picks its default skin from the shape table and records that skin as owned;
    /// nothing changes if the shape table is missing.
    /// </summary>
    public void SelectDefaultIdol(int idolInfoID) {
        if (modelData == null || modelData.CurrentBuilding == null)
            return;

        IdolShapeInfoTable shapeTable = modelData.DataMgr.GetTable(TableDataID.IdolShapeInfo) as IdolShapeInfoTable;
        if (shapeTable != null) {
            GetStat ().IdolID = idolInfoID;
            GetStat ().NowIdolSkinID = shapeTable.getShapeDefaultID (idolInfoID);
            GetStat ().AddHaveSkinsID (GetStat ().NowIdolSkinID);
        }
    }
    /// <summary>
    /// 새 게임 시작.
    /// </summary>
    public void StartNewGame()
    {
		if (modelData == null || modelData.CurrentBuilding == null || uiMgr == null) {
			return;
        }
        
        // The building's new game starts first, then both HUDs open; their names are excluded from
        // the opened-window list by UIManager.IsWindow.
        GetCurrentBuilding().StartNewGame();

        uiMgr.OpenWindow(WinNames.TopHUD);
        uiMgr.OpenWindow(WinNames.BotHUD);
    }
    /// <summary>
    /// 선택한 아이돌의 이름을 적용
    /// </summary>
	public void SetIdolNameToPanel(string name)
	{
		if (modelData == null || modelData.CurrentBuilding == null || uiMgr == null)
			return;

		DummyBuildingWin winObj = uiMgr.GetWindow (WinNames.BuildingWin) as DummyBuildingWin;

		if (winObj != null) {
			winObj.SetIdolName (name);
		}
	}

    public void ShowTimeboostAD()
    {
        if (modelData == null)
            return;

        // Requests the rewarded video for the offline reward key.
        modelData.GetZalnotroMgr().RewardedVideoAd_Show(ADKey.Offline);
    }

    public void ShowLoading()
    {
        // Does nothing when no LoadingWin is registered under its window name.
        LoadingWin loadingObj = uiMgr.GetWindow(WinNames.LoadingWin) as LoadingWin;

        if (loadingObj == null)
            return;

        loadingObj.Show();
    }

    public void HideLoading()
    {
        LoadingWin loadingObj = uiMgr.GetWindow(WinNames.LoadingWin) as LoadingWin;

        if (loadingObj == null)
            return;

        loadingObj.Hide();
    }
}
