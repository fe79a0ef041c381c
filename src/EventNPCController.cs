/*
 * Schedules, spawns and pays out clickable reward NPCs, and also defines the Floor component those
 * NPCs walk across. EventNPCController.Init creates one EventNPCTimer per RandomGroupID in the
 * reward table, with a cooldown chosen by category from the app config, and fills each timer's
 * weighted bag with gem-priced entries; UpdateLogic then ticks every timer. When a countdown runs
 * out, the timer picks an ID from its bag and calls GoEventNPC (crossing the screen) or
 * GoFloorEventNPC (walking across a floor), which fetch a cached or new EventNPC and start it
 * moving. A click pays the reward through a callback and hides the NPC; hiding, whether from a
 * click or the end of the walk, restarts that group's timer, which stays paused while its NPC is
 * out. Floor keeps a floor's level and state, and its MoneyGainer cooldown moves it from Open to
 * ReadyToGain until the profit is collected.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EventNPCController
{
    /// <summary>
    /// Spawned NPC instances keyed by the ID they were spawned with; each ID is instantiated once,
    /// then hidden and reused instead of destroyed.
    /// </summary>
    protected Dictionary<int, EventNPC> npcCache = new Dictionary<int, EventNPC>();
    /// <summary>
    /// One timer per RandomGroupID, since Init adds a timer only when GetTimer finds none for that
    /// group.
    /// </summary>
    protected List<EventNPCTimer> npcTimers = new List<EventNPCTimer>();
    protected Dictionary<int, int> debugCounter = new Dictionary<int, int>();
	/// <summary>
	/// Parent transform for every spawned NPC; assigned at the end of Init, which is harmless
	/// because spawns only happen from UpdateLogic.
	/// </summary>
	protected Transform sceneRoot;
	protected EventNPCRewardInfoTable dataTable;
	protected Building currentBuilding;
	/// <summary>
	/// Invoked just before an NPC is placed, with the ADKey that GetADKey maps from the NPC's
	/// category.
	/// </summary>
	protected Action<ADKey> loadADCallback;
	protected Action<MoneyType, double> addMoneyCallback;
	/// <summary>
	/// Receives reward type, amount and category when an NPC is clicked; if null, a click only
	/// hides the NPC.
	/// </summary>
	protected Action<MoneyType, double, NPCCategory> showADWithMoneyCallback;
	
    /// <summary>
    /// Spawning happens inside this call, because a timer whose countdown ends invokes GoEventNPC
    /// or GoFloorEventNPC synchronously.
    /// </summary>
    public virtual void UpdateLogic(float elpasedTime)
    {
        if (npcTimers != null && npcTimers.Count > 0)
        {
            for (int i = 0; i < npcTimers.Count; i++)
            {
                npcTimers[i].Update(elpasedTime);
            }
        }
    }

    /// <summary>
    /// Linear search returning the first timer with the group, or null when none exists.
    /// </summary>
    protected EventNPCTimer GetTimer(int groupID)
    {
        if (npcTimers != null && npcTimers.Count > 0)
        {
            for (int i = 0; i < npcTimers.Count; i++)
            {
                if (npcTimers[i].GroupID == groupID)
                {
                    return npcTimers[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Handed to StartMove as the end-of-walk callback; it does the same cleanup as a click but
    /// pays nothing.
    /// </summary>
    protected virtual void finishEventNPC(EventNPC eventNPC)
    {
        hideEventNPC(eventNPC);
    }

    /// <summary>
    /// The NPC is parked at InvalidNPCPos and deactivated rather than destroyed, so GetEventNPC can
    /// hand the cached instance out again. Restarting the group's timer begins a full cooldown from
    /// this moment.
    /// </summary>
    protected virtual void hideEventNPC(EventNPC eventNPC)
    {
        eventNPC.gameObject.transform.localPosition = Constants.InvalidNPCPos;
        eventNPC.gameObject.SetActive(false);
        EventNPCTimer timer = GetTimer(eventNPC.GroupID);
        if (timer != null)
        {
            timer.Start();
        }
    }

    /// <summary>
    /// Writes every debugCounter key and value to the Unity console, in dictionary enumeration
    /// order.
    /// </summary>
    protected void PrintCounter()
    {
        Dictionary<int, int>.Enumerator iter = debugCounter.GetEnumerator() ;
        while(iter.MoveNext())
        {
            Debug.LogFormat("ID={0}, value={1}",
                iter.Current.Key, iter.Current.Value) ;
        }
    }

    /// <summary>
    /// Returns false and changes nothing if the table, root or building is null. Table rows are
    /// read by index, from 0 to GetCount() - 1.
    /// </summary>
    public virtual bool Init(Building building, EventNPCRewardInfoTable datas, AppConfigInfoTable appConfig,
		Transform Root, Action<MoneyType, double> AddMoney, Action<MoneyType, double, NPCCategory> ShowADWithMoney, Action<ADKey> loadAD)
    {
        if (datas == null || Root == null || building == null)
        {
            return false;
        }
	
		currentBuilding = building;
		dataTable = datas;
		loadADCallback = loadAD;
		
		int npcCount = dataTable.GetCount();
		for (int i = 0; i < npcCount; i++)
		{
			EventNPCRewardInfo data = dataTable.GetData(i) as EventNPCRewardInfo;
			if (data != null)
			{
				// Only the first row seen for a group creates its timer, so that row's Category
				// fixes the group's cooldown and its FloorNum fixes the movement style; later rows
				// of the group only add bag entries.
				if (GetTimer(data.RandomGroupID) == null)
				{
					EventNPCTimer timer = new EventNPCTimer();
					// Categories missing from the switch keep int.MaxValue, so their countdown
					// effectively never ends.
					int coolTime = int.MaxValue;
					
					// interval setting
					switch (data.Category)
					{
						case (int)NPCCategory.NPC:
							coolTime = appConfig.GetData(ConfigKey.GlobalEventInterval);
							break;
						case (int)NPCCategory.PET:
							coolTime = appConfig.GetData(ConfigKey.PetInterval);
							break;
						case (int)NPCCategory.SPECIAL_FAN:
							coolTime = appConfig.GetData(ConfigKey.SpecialFanInterval);
							break;
						case (int)NPCCategory.FOOD_TRUCK:
							coolTime = appConfig.GetData(ConfigKey.SupportTruckInterval);
							break;
					}
					
					// A zero or negative configured interval also becomes int.MaxValue, which
					// turns the group off instead of spawning on every frame.
					if (coolTime <= 0)
						coolTime = int.MaxValue;

					// Rows marked ScreenSpaceRewardNPC cross the screen; every other row walks
					// across its floor.
					if (data.FloorNum == Constants.ScreenSpaceRewardNPC)
						timer.Init(data.RandomGroupID, coolTime, GoEventNPC);
					else
						timer.Init(data.RandomGroupID, coolTime, GoFloorEventNPC);

					// The countdown starts at once, so a group's first NPC appears after one full
					// cooldown.
					timer.Start();
					npcTimers.Add(timer);
				}

				// Only gem-priced rows enter the bag during Init; other rows join only when
				// AddNewNPC is called for them.
				if (data.PaymentType == PRICE_TABLE_ID.GEM)
				{
                    AddNewNPC(data);
				}
			}
		}
		
		sceneRoot = Root;
		addMoneyCallback = AddMoney;
		showADWithMoneyCallback = ShowADWithMoney;
		
        return true;
    }

    /// <summary>
    /// Does nothing for null info or a group with no timer, since timers are only created in Init.
    /// Each call adds another Rate copies of the ID, so repeating a call raises that NPC's weight.
    /// </summary>
    public void AddNewNPC(EventNPCRewardInfo info)
    {
        if (info == null)
        {
            return;
        }

        EventNPCTimer timer = GetTimer(info.RandomGroupID);
        if (timer == null)
        {
            return;
        }
        timer.AddIDToRandomBag(info);
    }

    protected void resetTime(int groupID)
    {
        EventNPCTimer timer = GetTimer(groupID);
        if (timer != null)
        {
            timer.Start();
        }
    }
    
    /// <summary>
    /// Timer callback for floor NPCs; NPCID is the table key drawn from the bag. When the floor or
    /// the prefab is missing, resetTime restarts the countdown, because the timer was paused when
    /// it fired and would otherwise never fire again.
    /// </summary>
    protected virtual void GoFloorEventNPC(int NPCID)
    {          
        EventNPC eventNPC = null;
		EventNPCRewardInfo data = dataTable.GetData(NPCID) as EventNPCRewardInfo;

		if (data == null)
		{
            Debug.LogFormat("no eventnpc {0}", NPCID);
			return;
		}
		
		if (loadADCallback != null)
			loadADCallback(GetADKey((NPCCategory)data.Category));
		
        // Ad loading is requested before this floor check, so it still happens when the floor
        // turns out to be missing.
        Floor npcFloor = currentBuilding.GetFloor(data.FloorNum);
        if (npcFloor == null)
        {
            Debug.LogFormat("event npc target floor error {0}", data.FloorNum);
            resetTime(data.RandomGroupID);
            return;
        }

        eventNPC = GetEventNPC(NPCID, data.ResName);
        if (eventNPC == null)
        {
            Debug.LogFormat("get reward npc error {0}", NPCID);
            resetTime(data.RandomGroupID);
            return;
        }

        eventNPC.gameObject.transform.parent = sceneRoot;
        eventNPC.GroupID = data.RandomGroupID;
        eventNPC.InfoTableID = data.ID;
        eventNPC.Category = data.Category;
        // Walks from the floor's left character anchor to its right one.
        eventNPC.StartMove(npcFloor.CharPosLeft.position, npcFloor.CharPosRight.position, true, clickEventNPC, finishEventNPC);
    }

    /// <summary>
    /// Loads the prefab at Constants.PrefixNPC plus resourceName and caches the instance only when
    /// the load, instantiation and EventNPC component all succeed, so a failure is retried on the
    /// next spawn. A cache hit ignores resourceName, because the key is NPCID alone.
    /// </summary>
    protected EventNPC GetEventNPC(int NPCID, string resourceName)
    {
        EventNPC eventNPC = null;
        if (npcCache.ContainsKey(NPCID) == false)
        {
			GameObject resObj = Resources.Load(Constants.PrefixNPC + resourceName) as GameObject;
            if (resObj == null)
            {
                Debug.LogFormat("no eventnpc-- {0}", Constants.PrefixNPC + resourceName);
                return null;
            }
            GameObject eventNPCObj = GameObject.Instantiate(resObj);
            if (eventNPCObj == null)
            {
                Debug.LogFormat("no eventnpc-- {0}", Constants.PrefixNPC + resourceName);
                return null;
            }
            eventNPC = eventNPCObj.GetComponent<EventNPC>();
            if (eventNPC == null)
            {
                Debug.LogFormat("no eventNPC script-- {0}", NPCID);
                return null;
            }            
            npcCache.Add(NPCID, eventNPC);
        }
        else
        {
            eventNPC = npcCache[NPCID];
        }
        // The sorting layer is reset to 0 on every fetch, cached instances included.
        ChangeSortingLayer scriptLayer = eventNPC.GetComponent<ChangeSortingLayer>();
        if(scriptLayer != null)
            scriptLayer.InitCharLayer(0);
        return eventNPC;
    }

    /// <summary>
    /// Timer callback for screen-space NPCs: random height, random side, and a straight crossing to
    /// the opposite side.
    /// </summary>
    protected virtual void GoEventNPC(int NPCID)
    {
        EventNPC eventNPC = null;
		EventNPCRewardInfo data = dataTable.GetData(NPCID) as EventNPCRewardInfo;

		if (data == null)
		{
            Debug.LogFormat("no eventnpc {0}", NPCID);
			return;
		}
		
		if (loadADCallback != null)
			loadADCallback(GetADKey((NPCCategory)data.Category));

        eventNPC = GetEventNPC(NPCID, data.ResName);
        if (eventNPC == null)
        {
            Debug.LogFormat("get reward npc error {0}", NPCID);
            resetTime(data.RandomGroupID);
            return;
        }

        eventNPC.gameObject.transform.parent = sceneRoot;
        float yPos = UnityEngine.Random.Range(Constants.EventNPCMinY, Constants.EventNPCMaxY); 
        // The int overload of Random.Range excludes its upper bound, so this yields 0 or 1; a 1
        // gives -1, starting on the left.
        float sideSign = UnityEngine.Random.Range(0, 2) != 0 ? -1.0f : 1.0f;
        float halfWidth = Constants.ResolutionX / 2;
        // With sideSign -1, the NPC starts at -(halfWidth + EventNPCMaxWidth) and ends at
        // +(halfWidth + EventNPCMaxWidth), so its whole width begins and ends beyond the screen
        // edges.
        float startPos = sideSign * halfWidth + sideSign * Constants.EventNPCMaxWidth;
        float endPos = -1 * sideSign * halfWidth + -1 * sideSign * Constants.EventNPCMaxWidth;
        eventNPC.GroupID = data.RandomGroupID;
		eventNPC.InfoTableID = data.ID;
		eventNPC.Category = data.Category;
        eventNPC.StartMove(new Vector3(startPos, yPos, 0), new Vector3(endPos, yPos, 0),
            false, clickEventNPC, finishEventNPC);
    }

    /// <summary>
    /// Reads the reward by the InfoTableID stamped on the NPC at spawn. Money and POP amounts come
    /// from the building's BalanceCalculator scaled by AppliedRewardRate, Diamond uses the rate
    /// itself as the amount, and any other type pays 0.
    /// </summary>
    protected virtual void clickEventNPC(EventNPC eventNPC)
    {
        if (eventNPC == null)
        {
            return;
        }

		EventNPCRewardInfo eventNPCRewardInfoData = dataTable.GetData(eventNPC.InfoTableID) as EventNPCRewardInfo;

		if (eventNPCRewardInfoData == null)
		{
			return;
		}

		if (showADWithMoneyCallback != null)
		{
			double amount = 0;
			switch((MoneyType)eventNPCRewardInfoData.Type)
			{
				case MoneyType.Money: amount = currentBuilding.BalanceCalculator.GetEventNPCMoney(eventNPCRewardInfoData.AppliedRewardRate); break;
				case MoneyType.POP: amount = currentBuilding.BalanceCalculator.GetEventNPCPOP(eventNPCRewardInfoData.AppliedRewardRate); break;
			    case MoneyType.Diamond: amount = eventNPCRewardInfoData.AppliedRewardRate; break;
			}
			showADWithMoneyCallback((MoneyType)eventNPCRewardInfoData.Type, amount, (NPCCategory)eventNPCRewardInfoData.Category);
		}
		
        // Hiding after the payout restarts this group's cooldown.
        hideEventNPC(eventNPC);
    }
    
    /// <summary>
    /// PET maps to ADKey.IdolGoods; any category not listed maps to ADKey.Max.
    /// </summary>
    protected ADKey GetADKey(NPCCategory category)
    {
        switch(category)
        {
            case NPCCategory.NPC : return ADKey.GlobalNPC;
            case NPCCategory.FOOD_TRUCK : return ADKey.FoodTruck;
            case NPCCategory.PET : return ADKey.IdolGoods;
            case NPCCategory.SPECIAL_FAN : return ADKey.SpecialFan;
            default : return ADKey.Max;
        }
    }
}

/// <summary>
/// A countdown paired with a weighted bag of reward IDs for one group; after it fires it stays idle
/// until Start is called again.
/// </summary>
public class EventNPCTimer
{
    public EventNPCTimer() {}

    /// <summary>
    /// While true, Update does not count down.
    /// </summary>
    protected bool NPCAppear = false;
    protected Action<int> timeToSpawn;
    /// <summary>
    /// Each ID appears Rate times, e.g. ID 5 with rate 3 and ID 7 with rate 1 give [5,5,5,7], so 5
    /// is drawn three times in four.
    /// </summary>
    protected List<int> randomBag = new List<int>();
    /// <summary>
    /// Stays InvalidTime until Start is first called.
    /// </summary>
    protected float remainTime = Constants.InvalidTime;
    protected int spawnCooltime = int.MaxValue;

    public int GroupID { get; protected set; }

    /// <summary>
    /// Stores settings only; the countdown does not begin until Start.
    /// </summary>
    public void Init(int groupID, int coolTime, Action<int> spawn)
    {
        GroupID = groupID;
        timeToSpawn = spawn;
        spawnCooltime = coolTime;
    }

    public void AddIDToRandomBag(EventNPCRewardInfo info)
    {
        if (info != null && info.RandomGroupID == GroupID)
        {
            // A Rate of zero or below adds nothing.
            for (int i = 0; i < info.Rate; i++)
            {
                randomBag.Add(info.ID);
            }
        }
    }
    
    protected int GetRandomNPCID()
    {
        // The int Range excludes Count, so the index stays between 0 and Count - 1; an empty bag
        // yields InvalidID.
        return randomBag.Count <= 0 ? Constants.InvalidID
            : randomBag[UnityEngine.Random.Range(0, randomBag.Count)];
    }

    public void Start()
    {
        SetNPCAppear(false);
        remainTime = spawnCooltime;
    }

    public void SetNPCAppear(bool b)
    {
        NPCAppear = b;
    }

    /// <summary>
    /// Any time left below zero is dropped, because both paths end in a full reset. The appear flag
    /// is set before the spawn callback runs, so a failed spawn that calls Start from inside the
    /// callback leaves the timer counting again.
    /// </summary>
    public void Update(float elpasedTime)
    {
        if (NPCAppear == false)
        {
            remainTime -= elpasedTime;
            if (remainTime <= 0 && timeToSpawn != null)
            {
                int randNPCID = GetRandomNPCID();
                if (randNPCID == Constants.InvalidID)
                {
                    // An empty bag restarts the full cooldown instead of spawning.
                    Start();
                }
                else
                {
                    SetNPCAppear(true);
                    timeToSpawn(randNPCID);
                }
            }
        }
    }
}

/// <summary>
/// A building floor with character anchors, a level, an open state and a MoneyGainer that produces
/// profit.
/// </summary>
public class Floor : MonoBehaviour
{
    public SpriteRenderer StoreBG;
    public Transform UIPositionLT;
    public Transform CharPos;
    public Transform CharPosLeft;
    public Transform CharPosRight; 
    public int MyFloor;

    public readonly MoneyGainer Gainer = new MoneyGainer();
    public int Level { get; private set; }
    public FloorState State { get; private set; }
    public double OpenCost { get; private set; } // 층 오픈 비용

    private Action<Floor> GainCallback;

    private FloorGradeInfo originalStat = new FloorGradeInfo();
    public FloorGradeInfo GetOriginalStat() { return originalStat; }

    public bool ShowUI { get; private set; }

    public void SetOpenCost(double newCost)
    {
        OpenCost = newCost;
    }

    /// <summary>
    /// Lighter setup than the other Init: it neither clears the gainer nor sets GainCallback, and
    /// it uses the given state rather than Closed.
    /// </summary>
    public void Init(int floor, FloorState state, bool showUI)
    {
        ShowUI = showUI;

        MyFloor = floor;
        State = state;

        Gainer.Init(0f, 0, ReadyToGain);
        Level = Constants.InvalidLevel;
        OpenCost = 0;
    }
  
    /// <summary>
    /// ClearInfo runs first, then the grade values overwrite its level. Without grade info the
    /// gainer gets zero cooldown and profit, and the level becomes InvalidLevel. The floor always
    /// ends up Closed.
    /// </summary>
    public virtual void Init(Action<Floor> gainCallback, int floor, FloorGradeInfo gradeInfo, Sprite building, Sprite store, bool showUI, bool showWindowMode)
    {
        ClearInfo();
        if (Gainer != null)
        {
            Gainer.Clear();
        }
        GainCallback = gainCallback;

        if (gradeInfo != null)
        {
            gradeInfo.CopyTo(originalStat);
            Gainer.Init(gradeInfo.CoolTime, gradeInfo.Profit, ReadyToGain);
            Level = gradeInfo.Level;
            OpenCost = gradeInfo.Cost;
        }
        else
        {
            Gainer.Init(0f, 0, ReadyToGain);
            Level = Constants.InvalidLevel;
            OpenCost = 0;
        }
        
        MyFloor = floor;
        State = FloorState.Closed;
        ShowUI = showUI;
        SetStoreBG(store);
    }

    /// <summary>
    /// The previous sprite is released through Resources.UnloadAsset before the new one is
    /// assigned.
    /// </summary>
    public void SetStoreBG(Sprite store)
    {
        if (StoreBG.sprite != null)
        {
            Resources.UnloadAsset(StoreBG.sprite);
        }
        StoreBG.sprite = store;
    }

    /// <summary>
    /// A null or empty name keeps the current sprite; a name that loads nothing leaves the sprite
    /// null.
    /// </summary>
    public void SetStoreBG(string spriteName)
    {
        if (string.IsNullOrEmpty(spriteName))
        {
            return;
        }

        SetStoreBG(Resources.Load<Sprite>(spriteName));
    }

    public virtual void ClearInfo()
    {
        if (Gainer != null)
        {
            Gainer.Clear();
        }
        Level = 1;
        State = FloorState.Closed;
    }

    /// <summary>
    /// The gainer only runs while Open, so a floor waiting in ReadyToGain holds until GainProfit
    /// collects.
    /// </summary>
    public virtual void UpdateLogic(float elapsedTime)
    {
        if (Gainer != null && State == FloorState.Open)
        {
            Gainer.UpdateLogic(elapsedTime);
        }
    }

    /// <summary>
    /// Passed to the gainer as its cooldown-complete callback in both Init overloads.
    /// </summary>
    public virtual void ReadyToGain()
    {
        ChangeState(FloorState.ReadyToGain);
    }

    /// <summary>
    /// Ignored unless the floor is Open or ReadyToGain; after paying through GainCallback,
    /// returning to Open restarts the cooldown.
    /// </summary>
    public virtual void GainProfit()
    {
        if (State != FloorState.Open && State != FloorState.ReadyToGain)
        {
            return;
        }

        if (GainCallback != null)
        {
            GainCallback(this);
        }

        ChangeState(FloorState.Open);
    }

    public void SetGainer(Action gainCallback)
    {
        Gainer.SetCoolTimeComplete(gainCallback);
    }

    /// <summary>
    /// Entering Open always restarts the gainer cooldown, even when the floor was already Open.
    /// </summary>
    public void ChangeState(FloorState newState)
    {
        State = newState;
        if (State == FloorState.Open && Gainer != null)
        {
            Gainer.StartCoolTime();
        }
    }

    /// <summary>
    /// A null grade is ignored; otherwise the gainer's cooldown and profit and the stored original
    /// stats take the new grade.
    /// </summary>
    public void LevelUp(FloorGradeInfo gradeInfo)
    {
        if (gradeInfo == null) { return; }
        Level = gradeInfo.Level;
        Gainer.SetInfo(gradeInfo.CoolTime, gradeInfo.Profit);
        gradeInfo.CopyTo(originalStat);
    }

    public void ApplyBoost(Dictionary<BoostAffectType, int> boosts)
    {
        if(boosts == null)
        {
            return;
        }

      	Dictionary<BoostAffectType, int>.Enumerator iter = boosts.GetEnumerator();
        while(iter.MoveNext())
        {
            KeyValuePair<BoostAffectType, int> b = iter.Current;
			switch (b.Key)
			{
				case BoostAffectType.AllProfitAmount:
				break;

				case BoostAffectType.AutoCollect:
				break;

				case BoostAffectType.DiscountOpenFloor:
				break;

				case BoostAffectType.ProfitAmount:
				break;

				case BoostAffectType.ProfitSpeed:
				break;

				case BoostAffectType.StartLevel:
				break;
			}
		}
    }
}
