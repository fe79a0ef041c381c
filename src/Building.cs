/*
 * Builds and runs a tower of floors in Unity: it creates numbered floors from table data, restores
 * them from a save or sets up a fresh game, and keeps the special floors (roof, underground, idol
 * room, lobby) that live as scene objects. Init must run first, because it supplies the table data
 * and finds the floor root that every later step depends on. Each frame, UpdateLogic ticks every
 * cached floor, counts down the timed profit boost, and turns mouse presses into taps on in-game
 * buttons and characters. Floors report their earnings through the Gain callback, and boosts are
 * recorded in the stats, registered in the boost manager and then applied to all cached floors.
 * BuildingResHolder caches the building sprites per building ID.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds two views of the same floors: the floors dictionary for lookup by number, and cacheFloors
/// in insertion order for per-frame updates, boost application and DPS sums.
/// </summary>
public class Building : MonoBehaviour, IEconomyBuilding
{
    GameMain gameController;

    public List<ADLinkButton> AdButtons;

    public double TotalRevenue { get; private set; }
    public readonly GameStat Stat = new GameStat();
    public readonly BoostManager Boosts = new BoostManager();
    public readonly NPCManager NPCsManager = new NPCManager();

    /// <summary>
    /// Keyed by floor number. Regular floors get keys 1, 2, 3… from AddFloor, and special floors
    /// are keyed by their Constants values.
    /// </summary>
    private Dictionary<int, Floor> floors = new Dictionary<int, Floor>();
    /// <summary>
    /// Must stay in step with floors: AddFloor and AddSpecialFloor add to both, and Clear empties
    /// both.
    /// </summary>
    public List<Floor> cacheFloors = new List<Floor>();

    public DataManager TableData = null;

    private GameObject floorRoot = null;

    public BalanceFactorCalculator BalanceCalculator = null;

    /// <summary>
    /// These four scene objects are never destroyed by Clear. AddSpecialFloor calls Init on them
    /// directly, so they must be assigned before it runs.
    /// </summary>
    public Floor UnderGround = null;
    public Floor Roof = null;
    public Floor IdolRoom = null;
    public Floor Lobby = null;

    private BuildingResHolder buildingResource = new BuildingResHolder();

    public SpriteRenderer BizTrophy;


    /// <summary>
    /// Returns false when the shop item has no matching BoostInfo row, and then records nothing.
    /// The boost itself is applied elsewhere, such as through the RefreshBuyBoost callback.
    /// </summary>
    public bool AddBuyBoost(ShopInfo shopInfo)
    {
        if (Stat == null || shopInfo == null)
        {
            return false;
        }

        BoostInfo boostInfoData = TableData.GetData(TableDataID.BoostInfo, shopInfo.ID) as BoostInfo;
        if (boostInfoData == null)
        {
            return false;
        }

        Stat.AddBuyBoostShopInfoID(shopInfo.ID);

        return true;
    }


    /// <summary>
    /// The saved value is read as DateTime ticks. Zero or a negative value means there was no
    /// earlier session, and the method returns 0. If the device clock was set back, the result can
    /// be negative.
    /// </summary>
    public double GetTimeDiffSecondsFromLastPlay()
    {
        long lastSaveUTCTime = SaveGameData.GetLastPlayUTCTime();

        if (lastSaveUTCTime <= 0)
        {
            return 0;
        }

        // The DateTime constructor is not given a UTC kind, but the value is only subtracted from
        // UtcNow, so the ticks count as UTC.
        DateTime lastTime = new DateTime(lastSaveUTCTime);
        TimeSpan diff = DateTime.UtcNow.Subtract(lastTime);

        return diff.TotalSeconds;
    }

    /// <summary>
    /// Leaves the four special floor objects alive so they can be re-registered later. Every other
    /// floor object is destroyed at once with DestroyImmediate, so no destroyed object stays in the
    /// scene for the rest of the frame.
    /// </summary>
    public void Clear(bool prestage)
    {
        Stat.Clear(prestage);
        Boosts.ClearAll();
        NPCsManager.ClearInfo();

        cacheFloors.Clear();
        var floorEnumerator = floors.GetEnumerator();

        while (floorEnumerator.MoveNext())
        {
            if (floorEnumerator.Current.Value.MyFloor != Constants.SpecialFloorRoof &&
                floorEnumerator.Current.Value.MyFloor != Constants.SpecialFloorIdolRoom &&
                floorEnumerator.Current.Value.MyFloor != Constants.SpecialFloorUnderGround &&
                floorEnumerator.Current.Value.MyFloor != Constants.SpecialFloorLobby)
            {
                UnityEngine.GameObject.DestroyImmediate(floorEnumerator.Current.Value.gameObject);
            }
        }

        // Clearing the dictionary after the loop also drops the special floors' keys, so
        // AddSpecialFloor has to run again before GetFloor can find them.
        floors.Clear();
    }

    /// <summary>
    /// A null save falls back to SetupNewGame. Otherwise the order matters: stats first, then
    /// regular floors, advisors and VIPs, then the special floors and the idol (AddIdol needs the
    /// idol room registered), then the HUD windows and the offline reward window.
    /// </summary>
    public void LoadAndStart(SaveData data, UIManager uiManager)
    {
        if (data == null)
        {
            SetupNewGame(uiManager);
            return;
        }

        // Removes the previous floors and unloads unused assets before the saved ones are created.
        Clear(false);
        GC.Collect();
        Resources.UnloadUnusedAssets();

        Stat.SetMoney(MoneyType.Money, data.Money);
        Stat.SetMoney(MoneyType.Diamond, data.Diamond);
        Stat.SetMoney(MoneyType.TotalRevenue, data.TotalRevenue);

        Stat.BizGrade = data.BizGrade;
        Stat.NowBuilding = data.NowBuilding;

        Stat.IdolID = data.IdolID;
		Stat.NowIdolSkinID = data.NowIdolSkinID;
        Stat.Nickname = string.Copy(data.NickName);

        Stat.TimeBoostAmountMulti = data.TimeBoostAmountMulti;

        Stat.AddPOP(data.POP);
        Stat.EnableSound = data.Sound;
		Stat.Language = (LanguageType)data.Language;

        Stat.StarterPackEndTicks = data.StarterPackEndTicks;
        Stat.WriteReview = data.WriteReview;
        Stat.SetReceivedReward(data.LastWeekNum, data.ReceivedReward);

        // A null list clears the stored IDs. A non-null list is only added on top of what Stat
        // already holds, because Clear(false) above is what resets them.
        if (data.HaveSkinID != null)
            for (int i = 0; i < data.HaveSkinID.Count; i++)
            {
                Stat.AddHaveSkinsID(data.HaveSkinID[i]);
            }
        else
            Stat.ClearHaveSkinsID();

        if (data.BuyRewardNPCID != null)
            for (int i = 0; i < data.BuyRewardNPCID.Count; i++)
            {
                Stat.AddBuyRewardNPCID(data.BuyRewardNPCID[i]);
            }
        else
            Stat.ClearBuyRewardNPCID();

        if (data.BuyBoostShopInfoID != null)
        {
            for (int i = 0; i < data.BuyBoostShopInfoID.Count; i++)
            {
                Stat.AddBuyBoostShopInfoID(data.BuyBoostShopInfoID[i]);
            }
        }

        else
            Stat.ClearBuyBoostShopInfoID();

        if (floorRoot == null)
        {
            Debug.LogError("floor root finding err");
        }

        // AddFloor always numbers the new floor floors.Count + 1, while GetFloor(i) looks it up by
        // the loop index. A floor found here therefore gets its state and timer only when the
        // saved floors run without gaps from 1.
        for (int i = 1; i < Constants.DefaultFloor; i++)
        {
            if (!data.Floors.ContainsKey(i))
            {
                continue;
            }

            // data.Floors[i] is passed as the floor's level, so a saved value of 3 builds the
            // floor at grade level 3.
            BuildingInfo bInfo = TableData.GetData(TableDataID.BuildingInfo, Stat.NowBuilding) as BuildingInfo;
            AddFloor(bInfo, data.Floors[i]);

            Floor floor = GetFloor(i);
            if (floor != null)
            {
                // A saved remaining time above the CloseGainerTime marker resumes the floor as Open
                // with that time left; the marker itself means the floor was still closed.
                floor.ChangeState(data.FloorsRemainTime[i] > Constants.CloseGainerTime ? FloorState.Open : FloorState.Closed);
                floor.Gainer.SetRemainTime(data.FloorsRemainTime[i]);

                // One NPC is added for each restored floor.
                gameController.AddNPC(floor.MyFloor, 1);
            }
        }

        var advisorIter = data.Advisors.GetEnumerator();
        while (advisorIter.MoveNext())
        {
            // The trailing true is passed to every restoring call here, and also to AddVIP and
            // UpgradeVIP below.
            gameController.AddAdvisor(advisorIter.Current.Key, advisorIter.Current.Value, true);
        }

        var vipIter = data.Vips.GetEnumerator();
        while (vipIter.MoveNext())
        {
            VipInfo vipInfo = TableData.GetData(TableDataID.VipInfo, vipIter.Current.Key) as VipInfo;
            if (vipInfo == null)
            {
                continue;
            }

            gameController.AddVIP(vipInfo.FloorNum, true);

            // The saved value is the VIP grade: the VIP is first added at grade 1 and then
            // upgraded by value - 1. For example, a saved 3 means add and then upgrade by 2.
            if (vipIter.Current.Value > 1)
            {
                gameController.UpgradeVIP(vipInfo.FloorNum, vipIter.Current.Value - 1, true);
            }
        }

        AddSpecialFloor();
        AddIdol();

        uiManager.OpenWindow(WinNames.TopHUD);
        uiManager.OpenWindow(WinNames.BotHUD);

        // Reapplies the saved biz grade through the game controller, which is skipped if the grade
        // table is missing.
        BizGradeInfoTable bizGradeTable = TableData.GetTable(TableDataID.BizGradeInfo) as BizGradeInfoTable;
        if (bizGradeTable != null)
        {
            BizGradeInfo info = bizGradeTable.GetData(Stat.BizGrade) as BizGradeInfo;
            gameController.UpgradeBizGrade(info);
        }
        uiManager.OpenWindow(WinNames.OfflineRewardWin);

        uiManager.GetController().SetIdolNameToPanel(Stat.Nickname);

        // The remaining boost time drops by the time spent offline and never goes below zero. For
        // example, 600 s left and 250 s away leaves 350 s, while 900 s away leaves 0.
        float offlineSeconds = (float)GetTimeDiffSecondsFromLastPlay();
        Stat.TimeBoostAmountMulti -= offlineSeconds;

        if(Stat.TimeBoostAmountMulti < 0)
        {
            Stat.TimeBoostAmountMulti = 0;
        }
    }

    /// <summary>
    /// Builds the default floors and opens the idol selection window. Floor 1 stays unopened until
    /// StartNewGame runs.
    /// </summary>
    public void SetupNewGame(UIManager uiManager)
    {
        SetupBuilding(false);

        uiManager.OpenWindow(WinNames.IdolSelectWin);

        Debug.LogFormat("SetupNewGame : {0} {1}", Stat.Nickname, Stat.POP);
    }

    /// <summary>
    /// Creates DefaultFloor - 1 regular floors, all at level 1, numbered 1 upward. If the floor
    /// root was not found, the error is only logged and AddFloor then adds nothing.
    /// </summary>
    public void SetupBuilding(bool prestage)
    {

        Clear(prestage);

        GC.Collect();
        Resources.UnloadUnusedAssets();

        BuildingInfo bInfo = TableData.GetData(TableDataID.BuildingInfo, Stat.NowBuilding) as BuildingInfo;

        if (floorRoot == null)
        {
            Debug.LogError("floor root finding err");
        }

        for (int i = 1; i < Constants.DefaultFloor; i++)
        {
            AddFloor(bInfo, 1);
        }        
    }

    /// <summary>
    /// Expects SetupBuilding to have run. Indexing floors[1] throws KeyNotFoundException if floor 1
    /// is absent.
    /// </summary>
    public void StartNewGame()
    {
        floors[1].ChangeState(FloorState.Open);
        Debug.Log("start first");

        AddSpecialFloor();
        AddIdol();
        SetBizTrophy();
    }

    /// <summary>
    /// Requires the idol room to be registered: if GetFloor returns null, reading its transform
    /// throws.
    /// </summary>
    public void AddIdol()
    {
        IdolGroupInfo groupInfo = TableData.GetData(TableDataID.IdolGroupInfo, Stat.IdolID) as IdolGroupInfo;
        IdolShapeInfo shapeInfo = TableData.GetData(TableDataID.IdolShapeInfo, Stat.NowIdolSkinID) as IdolShapeInfo;

        NPCsManager.AddIdol(GetFloor(Constants.SpecialFloorIdolRoom), GetFloor(Constants.SpecialFloorIdolRoom).transform, groupInfo, shapeInfo);
    }

    /// <summary>
    /// Each special floor is registered only when its key is absent, so calling this more than once
    /// adds no duplicates. Dictionary.Add would throw on a repeated key.
    /// </summary>
    public void AddSpecialFloor()
    {
        Floor roof = GetFloor(Constants.SpecialFloorRoof);
        if (roof == null)
        {
            Roof.Init(Constants.SpecialFloorRoof, FloorState.InfinityOpen, false);
            floors.Add(Roof.MyFloor, Roof);
            cacheFloors.Add(Roof);
        }

        Floor underground = GetFloor(Constants.SpecialFloorUnderGround);
        if (underground == null)
        {
            UnderGround.Init(Constants.SpecialFloorUnderGround, FloorState.InfinityOpen, false);
            floors.Add(UnderGround.MyFloor, UnderGround);
            cacheFloors.Add(UnderGround);
        }

        Floor idolRoom = GetFloor(Constants.SpecialFloorIdolRoom);
        if (idolRoom == null)
        {
            IdolRoom.Init(Constants.SpecialFloorIdolRoom, FloorState.InfinityOpen, false);
            floors.Add(IdolRoom.MyFloor, IdolRoom);
            cacheFloors.Add(IdolRoom);
        }

        Floor lobby = GetFloor(Constants.SpecialFloorLobby);
        if (lobby == null)
        {
            Lobby.Init(Constants.SpecialFloorLobby, FloorState.InfinityOpen, false);
            floors.Add(Lobby.MyFloor, Lobby);
            cacheFloors.Add(Lobby);
        }
    }

    /// <summary>
    /// Works out which boost table row to use and which owner ID to record, based on who owns the
    /// boost. It then records the boost in Stat, registers it in the boost manager and reapplies
    /// all boosts to every cached floor. If no boost row is found or the ID stays InvalidID, the
    /// method returns and nothing is added.
    /// </summary>
    public void AddBoost(BoostOwner owner, int gradeTableID, int level, int floor)
    {
        if (TableData == null)
        {
            Debug.LogWarning("Table data is null : addbost");
            return;
        }

        int boostID = Constants.InvalidID;
        int ID = Constants.InvalidID;

        switch (owner)
        {
            case BoostOwner.VIP:
                VipGradeInfo vipGradeInfo = TableData.GetData(TableDataID.VipGradeInfo, gradeTableID) as VipGradeInfo;
                if (vipGradeInfo != null)
                {
                    boostID = vipGradeInfo.BoostID;
                    ID = vipGradeInfo.VIPID;
                }
                break;

            case BoostOwner.Advisor:

                // Advisors are looked up by floor and level. The boost of the previous level
                // (level - 1) is removed so the two levels don't stack. This removal happens
                // before the new boost row is checked.
                AdvisorInfo advisorInfo = TableData.GetAdvisorData(floor, level) as AdvisorInfo;
                if (advisorInfo != null)
                {
                    boostID = advisorInfo.BoostID;
                    ID = advisorInfo.FloorNum;

                    if (owner == BoostOwner.Advisor)
                    {
                        AdvisorInfo lastAdvisorInfo = TableData.GetAdvisorData(floor, level - 1) as AdvisorInfo;
                        if (lastAdvisorInfo != null)
                        {
                            BoostInfo lastBoostInfo = TableData.GetData(TableDataID.BoostInfo, lastAdvisorInfo.BoostID) as BoostInfo;

                            if (lastBoostInfo != null)
                            {
                                Stat.RemoveBoost(BoostOwner.Advisor, ID);
                                Boosts.RemoveBoost(BoostOwner.Advisor, floor, lastBoostInfo);
                            }
                        }
                    }
                }
                break;

            // A biz grade boost replaces every earlier biz grade boost: all recorded ones are
            // removed from the boost manager and from Stat before the new one is added.
            case BoostOwner.BizGrade:

                BizGradeInfo bizGradeInfo = TableData.GetData(TableDataID.BizGradeInfo, gradeTableID) as BizGradeInfo;
                if (bizGradeInfo != null)
                {
                    boostID = bizGradeInfo.PermanentBoostID;
                    ID = gradeTableID;
                }
                else
                    break;


                Dictionary<int, BoostDetail> boostDetailList = Stat.GetBoost(BoostOwner.BizGrade);
                if (boostDetailList != null)
                {
                    var boostDetailTableIter = boostDetailList.GetEnumerator();

                    while (boostDetailTableIter.MoveNext())
                    {
                        BizGradeInfo detailInfo = TableData.GetData(TableDataID.BizGradeInfo, boostDetailTableIter.Current.Value.TableID) as BizGradeInfo;
                        if (detailInfo != null)
                        {
                            BoostInfo detailBoostInfo = TableData.GetData(TableDataID.BoostInfo, detailInfo.PermanentBoostID) as BoostInfo;
                            Boosts.RemoveBoost(BoostOwner.BizGrade, boostDetailTableIter.Current.Value.TargetFloor, detailBoostInfo);
                        }
                    }
                }
                Stat.RemoveBoost(BoostOwner.BizGrade);
                break;

            // For a purchased item, the shop row's ItemValue is used as the boost row ID.
            case BoostOwner.Charge:
                ShopInfo shopInfo = TableData.GetData(TableDataID.ShopInfo, gradeTableID) as ShopInfo;

                if (shopInfo != null)
                {
                    boostID = shopInfo.ItemValue;
                    ID = gradeTableID;
                }

                else
                    break;

                break;
        }

        BoostInfo boostInfo = TableData.GetData(TableDataID.BoostInfo, boostID) as BoostInfo;
        if (boostInfo == null || ID == Constants.InvalidID)
        {
            return;
        }

        // The three whole-building effect types are recorded in Stat against AllFloor, and every
        // other type against the given floor. The boost manager always receives the floor argument
        // as passed.
        if (boostInfo.AffectType == (int)BoostAffectType.AllProfitAmount || boostInfo.AffectType == (int)BoostAffectType.AllProfitSpeed || boostInfo.AffectType == (int)BoostAffectType.AllCostReduce)
        {
            Stat.SetBoost(owner, ID, level, Constants.AllFloor);
        }
        else
        {
            Stat.SetBoost(owner, ID, level, floor);
        }

        Boosts.AddBoost(owner, floor, boostInfo);

        Boosts.Apply(cacheFloors);
    }

    public Transform GetFloorRoot()
    {
        return floorRoot != null ? floorRoot.transform : null;
    }

    /// <summary>
    /// Any later call that uses the tables or floorRoot depends on this having run. Without tables,
    /// the app quits.
    /// </summary>
    public void Init(DataManager tableData, GameMain controller)
    {
        if (tableData == null)
        {
            Debug.LogError("DataTable error : in Building.Init");
            Application.Quit();
            return;
        }

        // Hands Stat three refresh callbacks from this class, for reward NPCs, owned skins and
        // bought boosts.
        Stat.Init(RefreshBuyRewardNPC, RefreshHaveSkinID, RefreshBuyBoost);
        BalanceCalculator = new BalanceFactorCalculator(this);

        TableData = tableData;
        gameController = controller;

        this.cacheFloors.Clear();

        NPCsManager.Init();
        if (!rewardNPCs.Init(this, TableData.GetTable(TableDataID.EventNPCRewardInfo) as EventNPCRewardInfoTable, TableData.GetTable(TableDataID.AppConfigInfo) as AppConfigInfoTable,
            gameController.UIMgr.EventNPCSceneRoot, Stat.AddMoney, gameController.UIMgr.ShowRewardNPCWin, gameController.GetZalnotroMgr().RewardedVideoAd_Load))
        {
            Debug.LogWarning("Event NPC Controller init error");
        }

        // The floor root is found by name last, so the floor methods can only use it after Init
        // has finished.
        floorRoot = GameObject.Find(Constants.FloorRootName);
    }

    /// <summary>
    /// Looks up the grade row for current level + addLevel; the FloorInfo row only has to exist.
    /// Money must be strictly greater than the cost: with a cost of 100 and money of 100 the
    /// upgrade fails. On success, it charges the cost, levels the floor up and refreshes that
    /// floor's boosts.
    /// </summary>
    public bool UpgradeFloor(int floor, int addLevel)
    {
        Floor floorObj = GetFloor(floor);
        FloorGradeInfo gradeInfo = floorObj != null ? TableData.GetFloorGradeData(floor, floorObj.Level + addLevel) as FloorGradeInfo : null;
        FloorInfo floorInfo = TableData.GetData(TableDataID.FloorInfo, floor) as FloorInfo;

        if (floorObj != null && gradeInfo != null && floorInfo != null)
        {
            if (gradeInfo.Cost < Stat.GetMoney(MoneyType.Money))
            {
                Stat.AddMoney(MoneyType.Money, -gradeInfo.Cost);
                floorObj.LevelUp(gradeInfo);
                Boosts.RefreshBoost(floorObj);

                return true;
            }
            else
            {
                Debug.Log("no money to upgrade floor");
            }
        }

        return false;
    }

    /// <summary>
    /// The new floor always gets number floors.Count + 1, so it must be called before special
    /// floors are registered, or the numbers shift past them. A missing grade row only logs a
    /// warning, and the floor is still built with a null grade.
    /// </summary>
    public void AddFloor(BuildingInfo info, int level)
    {
        int floorNum = floors.Count + 1;

        if (info == null)
        {
            return;
        }

        if (floorRoot == null)
        {
            Debug.LogError("floorRoot error");
            return;
        }

        if (floors.ContainsKey(floorNum))
        {
            Debug.LogErrorFormat("already exist floor: {0} ", floorNum);
            return;
        }

        FloorInfo floorInfo = TableData.GetData(TableDataID.FloorInfo, floorNum) as FloorInfo;
        if (floorInfo == null)
        {
            Debug.LogErrorFormat("floorInfo error floor: {0} ", floorNum);
            return;
        }

        FloorGradeInfo floorGradeInfo = TableData.GetFloorGradeData(floorNum, level) as FloorGradeInfo;
        if (floorGradeInfo == null)
        {
            Debug.LogWarningFormat("FloorGradeInfo error floor: {0} ", floorNum);
        }

        GameObject floorObj = UnityEngine.GameObject.Instantiate(Resources.Load(Constants.PrefabFloor) as GameObject);
        if (floorObj == null)
        {
            Debug.LogError("Add floor error");
            return;
        }

        Floor newFloor = floorObj.GetComponent<Floor>();
        // The floor with the previous number serves as the anchor. The new floor sits above it by
        // the anchor's background height, or by the fixed floor height when there is no
        // background, plus the UI band.
        Floor lastFloor = GetFloor(floors.Count);

        if (newFloor == null)
        {
            Debug.LogError("newFloor script error");
            Destroy(floorObj);
            return;
        }

        floorObj.transform.parent = floorRoot.transform;

        floorObj.transform.position = Vector3.zero;
        floorObj.transform.localPosition = Vector3.zero;
        floorObj.transform.rotation = Quaternion.identity;
        floorObj.transform.localScale = Vector3.one;

        if (lastFloor != null)
        {
            Vector3 newPos = lastFloor.transform.position;

            // This branch runs only when a floor is registered under key 0 when floor 1 is added.
            if (floorNum == 1)
            {
                newPos.y += Constants.FloorLobbyHeight + Constants.FloorUIHeight;
            }
            else if(lastFloor.StoreBG != null)
            {
                newPos.y += (lastFloor.StoreBG.size.y + Constants.FloorUIHeight);
            }
            else
            {
                newPos.y += Constants.FloorHeight + Constants.FloorUIHeight;
            }

            floorObj.transform.position = newPos;
        }


        // GetStoreBGName gives the same resource name for every level.
        string storeBGName = Constants.FloorPath + GetStoreBGName(floorInfo, level)  ;

        Debug.LogFormat("storeBG11 = {0} {1} {2} ", storeBGName,floorInfo.ID, level);
        Sprite bg = null;
        Debug.LogFormat("load data = {0} {1}", Application.dataPath + "/" + storeBGName, File.Exists(Application.dataPath + "/" + storeBGName));

        try
        {
            bg = Resources.Load<Sprite>(storeBGName);
        }
        catch(System.Exception e)
        {
            Debug.LogFormat("{0} {1}", e.Message, e.StackTrace);
        }

        // Gain is passed in as the floor's earnings callback. The last argument marks floors whose
        // table MaxLevel is 0.
        newFloor.Init(this.Gain, floorNum, floorGradeInfo, buildingResource.GetSprite(info, BuildingResType.Floor), bg, true, floorInfo.MaxLevel == 0);

        floors.Add(newFloor.MyFloor, newFloor);
        cacheFloors.Add(newFloor);
    }

    /// <summary>
    /// Returns an empty string for a null row, and otherwise ResNameLev1 whatever the level.
    /// </summary>
    public string GetStoreBGName(FloorInfo floorInfo, int level)
    {
        if(floorInfo == null)
        {
            return string.Empty;
        }

        return floorInfo.ResNameLev1;
    }

    public void ClearInfo()
    {

    }

    /// <summary>
    /// Floor logic runs on the scaled elapsed time passed in. The boost countdown uses unscaled
    /// delta time, so it keeps running when Time.timeScale changes.
    /// </summary>
    public void UpdateLogic(float elpasedTime)
    {
        if (cacheFloors != null)
        {
            for (int i = 0; i < cacheFloors.Count; i++)
            {
                cacheFloors[i].UpdateLogic(elpasedTime);
            }
        }

        if (Stat != null && Stat.TimeBoostAmountMulti > 0)
        {
            Stat.TimeBoostAmountMulti -= Time.unscaledDeltaTime;
            if (Stat.TimeBoostAmountMulti < 0)
            {
                Stat.TimeBoostAmountMulti = 0;
            }
        }

        if(rewardNPCs != null)
        {
            rewardNPCs.UpdateLogic(Time.deltaTime);
        }

        // On press, the screen position is kept for the tap check on release. The click is ignored
        // when the pointer is over an object on the UI layer, unless that object is tagged
        // IgnoreUIBlock, or when NGUI reports the pointer over UI.
        if (Input.GetMouseButtonDown(0))
        {
            oldMousePos = Input.mousePosition;

            Vector2 mouseToWorld = Camera.main.ScreenToWorldPoint(oldMousePos);
            // A zero-direction 2D ray hits only the collider under the point itself.
            Ray2D ray = new Ray2D(mouseToWorld, Vector2.zero);

            if (UICamera.hoveredObject != null && String.Compare(UICamera.hoveredObject.tag, "IgnoreUIBlock") != 0)
            {
                int hoveredLayer = UICamera.hoveredObject.layer;
                if (hoveredLayer.CompareTo(LayerMask.NameToLayer("UI")) == 0)
                {
                    return;
                }
            }

            if (UICamera.isOverUI)
            {
                return;
            }

            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);
            if (hit.collider != null)
            {
                IngameButton click = hit.collider.gameObject.GetComponent<IngameButton>();

                if(click != null)
                {
                    click.SetStartDown(true);
                }

                Character character = hit.collider.gameObject.GetComponent<Character>();

                if(character != null)
                {
                    character.onClick();
                }
            }
        }
        // A release within 15 screen pixels of the press counts as a tap. It fires the button only
        // when the controller is not scrolling, so drags don't trigger clicks.
        if (Input.GetMouseButtonUp(0))
        {
            if ((oldMousePos - Input.mousePosition).magnitude <= 15f)
            {
                Vector2 mouseToWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Ray2D ray = new Ray2D(mouseToWorld, Vector2.zero);

                RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);

                if (UICamera.hoveredObject != null && String.Compare(UICamera.hoveredObject.tag, "IgnoreUIBlock") != 0)
                {
                    if (UICamera.hoveredObject.layer.CompareTo(LayerMask.NameToLayer("UI")) == 0)
                    {
                        return;
                    }
                }

                if (hit.collider != null)
                {
                    IngameButton clickButton = hit.collider.gameObject.GetComponent<IngameButton>();

                    if (clickButton != null && !gameController.IsScrolling())
                    {
                        clickButton.OnClick();
                    }
                }
            }
        }
    }

    public double GetRevenue(int floor)
    {
        return 0;
    }

    /// <summary>
    /// Called by floors when they pay out. While boost time remains, profit is multiplied by
    /// TimeBoostRate. POP is worked out from the same boosted profit by the current building's
    /// balance calculator.
    /// </summary>
    public void Gain(Floor floor)
    {
        if (floor == null || floor.Gainer == null)
        {
            return;
        }

        double profit = floor.Gainer.Profit * (Stat.TimeBoostAmountMulti > 0 ? Constants.TimeBoostRate : 1);
        Stat.AddMoney(MoneyType.Money, profit);
        double p = gameController.CurrentBuilding.BalanceCalculator.GetAmountOfPOP(profit);
        Stat.AddPOP(p);
    }

    public Floor GetFloor(int floor)
    {
        if (!floors.ContainsKey(floor))
        {
            return null;
        }

        return floors[floor];
    }

    public MoneyGainer GetMoneyGainer(int floor)
    {
        return (GetFloor(floor) == null) ? null : floors[floor].Gainer;
    }

    public int GetTotalFloorCount()
    {
        return floors.Count;
    }

    /// <summary>
    /// Returns the dictionary's struct enumerator: adding or removing floors while it is in use
    /// makes its next MoveNext throw.
    /// </summary>
    public Dictionary<int, Floor>.Enumerator GetFloorEnumerator()
    {
        return floors.GetEnumerator();
    }

    public double GetDPS()
    {
        return GetDPSAddFloor();
    }

    /// <summary>
    /// Sums the per-second income of every cached floor, special floors included.
    /// </summary>
    public double GetDPSAddFloor()
    {
        double profit = 0;

        for (int i = 0; i < cacheFloors.Count; i++)
        {
            profit += GetDPS(cacheFloors[i].MyFloor);
        }

        return profit;
    }

    /// <summary>
    /// Only Open and ReadyToGain floors count. Income is profit divided by cool time, and a cool
    /// time of zero or less becomes 1 so the division is defined. For example, a profit of 100 and
    /// a cool time of 4 gives 25, and a profit of 100 with a cool time of 0 gives 100.
    /// </summary>
    public double GetDPS(int floorNum)
    {
        float cool = 0;
        double profit = 0;

        Floor f = GetFloor(floorNum);

        if (f == null)
        {
            return 0;
        }

        else if (f.State == FloorState.Open || f.State == FloorState.ReadyToGain)
        {
            cool += f.Gainer.CoolTime;
            profit += f.Gainer.Profit;
        }

        if (profit <= 0)
        {
            return 0;
        }
        else if (cool <= 0)
        {
            cool = 1;
        }

        return profit / cool;
    }
    /// <summary>
    /// Returns without changes when the table, the grade row or the trophy renderer is missing, or
    /// when loading throws.
    /// </summary>
    public void SetBizTrophy()
    {
        BizGradeInfoTable table = TableData.GetTable(TableDataID.BizGradeInfo) as BizGradeInfoTable;

        if (table == null)
		{
            return;
		}
        var info = table.GetData(Stat.BizGrade) as BizGradeInfo;
        if(info == null)
        {
            return;
        }

        if (BizTrophy == null)
        {
            return;
        }

        Sprite sprite = null;

        try
        {
            sprite = Resources.Load<Sprite>(Constants.PrefixBizGradeIcon + info.GradeIconName);
        }
        catch
        {
            Debug.LogWarning("error to load biz Trophy: " + Constants.PrefixBizGradeIcon + info.GradeIconName);
            return;
        }

        // The old sprite is unloaded before being replaced.
        if (BizTrophy.sprite != null)
        {
            Resources.UnloadAsset(BizTrophy.sprite);
        }

        BizTrophy.sprite = sprite;

    }

    public  void RefreshBuyRewardNPC(int ID)
    {
        Debug.Log("called RefreshBuyRewardNPC");
        EventNPCRewardInfo eventNPCRewardInfo = TableData.GetData(TableDataID.EventNPCRewardInfo, ID) as EventNPCRewardInfo;
        if(eventNPCRewardInfo != null)
        {
            rewardNPCs.AddNewNPC(eventNPCRewardInfo);
        }
   }

   public void RefreshBuyBoost(int ID)
   {
        // A bought boost goes through the Charge path with no level, on all floors.
        AddBoost(BoostOwner.Charge, ID, Constants.InvalidLevel, Constants.AllFloor);
   }

   public void RefreshHaveSkinID(int ID)
   {
   }

    /// <summary>
    /// Set up in Init with the reward table, the config table, the reward callbacks and the ad
    /// loader, and ticked each frame in UpdateLogic.
    /// </summary>
    protected EventNPCController rewardNPCs = new EventNPCController();

    Vector3 oldMousePos = Vector3.zero;
}


/// <summary>
/// Caches the roof, floor and lobby sprites for each building ID, loading them the first time a
/// building is asked for.
/// </summary>
public class BuildingResHolder
{
    private Dictionary<int, Dictionary<BuildingResType, Sprite>> resources = new Dictionary<int, Dictionary<BuildingResType, Sprite>>();

    public Sprite GetSprite(BuildingInfo buildingInfo, BuildingResType type)
    {
        if (buildingInfo == null)
        {
            return null;
        }

        if (!resources.ContainsKey(buildingInfo.ID))
        {
            LoadResource(buildingInfo);
        }

        // A sprite that failed to load was never added to the cache, so asking for it returns
        // null.
        return resources[buildingInfo.ID].ContainsKey(type) ? resources[buildingInfo.ID][type] : null;
    }

    private void LoadResource(BuildingInfo buildingInfo)
    {
        if (buildingInfo == null)
        {
            return;
        }

        // The entry is added before loading, so a building whose sprites are all missing is still
        // cached as empty and never loaded again.
        resources.Add(buildingInfo.ID, new Dictionary<BuildingResType, Sprite>());

        Sprite roof = Resources.Load<Sprite>(Constants.BuildingPath + buildingInfo.Path + Constants.BuildingRoofKey);
        if (roof != null)
        {
            resources[buildingInfo.ID].Add(BuildingResType.Roof, roof);
        }

        Sprite floor = Resources.Load<Sprite>(Constants.BuildingPath + buildingInfo.Path + Constants.BuildingFloorKey);
        if (floor != null)
        {
            resources[buildingInfo.ID].Add(BuildingResType.Floor, floor);
        }

        Sprite lobby = Resources.Load<Sprite>(Constants.BuildingPath + buildingInfo.Path + Constants.BuildingLobbyKey);
        if (lobby != null)
        {
            resources[buildingInfo.ID].Add(BuildingResType.Lobby, lobby);
        }
    }

    /// <summary>
    /// Destroys every cached sprite and empties the cache, so the next GetSprite loads them again.
    /// </summary>
    public void Clear()
    {
        var buildingIter = resources.GetEnumerator();

        while (buildingIter.MoveNext())
        {
            var spriteIter = buildingIter.Current.Value.GetEnumerator();

            while (spriteIter.MoveNext())
            {
                GameObject.Destroy(spriteIter.Current.Value);
            }
        }

        resources.Clear();
    }
}
