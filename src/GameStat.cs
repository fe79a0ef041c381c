/*
 * Holds one player's saved state: currency balances keyed by MoneyType, the POP score, owned skin,
 * reward NPC, boost-shop and advisor IDs, per-owner boost levels, and settings. SetMoney and
 * AddMoney keep balances at zero or above. Adding a non-negative Money amount also grows
 * TotalRevenue and raises OnChangeTotalRevenue. Init seeds the Money, Diamond and TotalRevenue
 * balances and stores three callbacks that the Add*ID methods fire after recording an ID.
 * Clear(true) keeps balances and owned IDs but drops boosts, while Clear(false) also resets the
 * profile fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class GameStat
{
	private Dictionary<MoneyType, double> money = new Dictionary<MoneyType, double>();
	public UnityEvent OnChangeTotalRevenue = new UnityEvent();
	private int bizGrade;
	protected Action<int> callbackAddBuyRewardNPC;
	protected Action<int> callbackAddSkinID;
	protected Action<int> callbackAddBuyBoostShopInfoID;
	protected List<int> HaveSkinsID = new List<int>();
	protected List<int> BuyRewardNPCID = new List<int>();
	protected List<int> BuyBoostShopInfoID = new List<int>();
	protected Dictionary<int, int> AdvisorsID = new Dictionary<int, int>();
	public float TimeBoostAmountMulti = Constants.InvalidTime;
	public int LastWeekNum;
	public bool ReceivedReward = true;
	/// <summary>
	/// Boosts are grouped by owner, then by info table ID. SetBoost creates both levels on demand,
	/// and the RemoveBoost overloads empty or drop inner entries but keep the owner key.
	/// </summary>
	private readonly Dictionary<BoostOwner, Dictionary<int, BoostDetail>> boosts = new Dictionary<BoostOwner, Dictionary<int, BoostDetail>>();
	public string Nickname { get; set; }

	public double POP { get; set; }

	public int NowBuilding { get; set; }

	public int IdolID { get; set; }

	public int NowIdolSkinID { get; set; }

	/// <summary>
	/// Never reports or stores a value below 1, so assigning 0 (as Init and Clear do) stores 1.
	/// </summary>
	public int BizGrade
	{
		get
		{
			return Mathf.Max(1, bizGrade);
		}
		set
		{
			bizGrade = Mathf.Max(1, value);
		}
	}

	public double TotalRevenue
	{
		get
		{
			return money?.ContainsKey(MoneyType.TotalRevenue) != false ? money[MoneyType.TotalRevenue] : 0.0;
		}
	}

	public GameStat()
	{
		Clear(false);
	}

	public bool HasBoost(BoostOwner owner, int ownerTableID)
	{
		if (boosts == null)
		{
			return false;
		}
		if (!boosts.ContainsKey(owner))
		{
			return false;
		}
		if (!boosts[owner].ContainsKey(ownerTableID))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Scans every boost of the owner and returns the highest Level among entries whose TableID
	/// equals ownerTableID. It returns 0 when the owner has no map or nothing matches; for example,
	/// matching levels 2 and 5 give 5.
	/// </summary>
	public int GetNowLevel(BoostOwner owner, int ownerTableID)
	{
		Dictionary<int, BoostDetail> ownerBoosts = GetBoost(owner);
		if (ownerBoosts == null)
		{
			return 0;
		}
		Dictionary<int, BoostDetail>.Enumerator enumerator = ownerBoosts.GetEnumerator();
		int result = 0;
		while (enumerator.MoveNext())
		{
			if (enumerator.Current.Value.TableID == ownerTableID)
			{
				if (result < enumerator.Current.Value.Level)
				{
					result = enumerator.Current.Value.Level;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Returns the live inner map, so changes made by the caller alter this state; it returns null
	/// for an owner that was never set.
	/// </summary>
	public Dictionary<int, BoostDetail> GetBoost(BoostOwner type)
	{
		if (!boosts.ContainsKey(type))
		{
			return null;
		}
		return boosts[type];
	}

	public void RemoveBoost(BoostOwner ownerType)
	{
		if (boosts.ContainsKey(ownerType))
		{
			boosts[ownerType].Clear();
		}
	}

	public void RemoveBoost(BoostOwner ownerType, int infoTableID)
	{
		if (boosts.ContainsKey(ownerType) && boosts[ownerType].ContainsKey(infoTableID))
		{
			boosts[ownerType].Remove(infoTableID);
		}
	}

	/// <summary>
	/// The first use of an owner and ID adds a new BoostDetail; later calls update that same object
	/// in place through Set.
	/// </summary>
	public void SetBoost(BoostOwner ownerType, int infoTableID, int level, int targetFloor)
	{
		if (!boosts.ContainsKey(ownerType))
		{
			boosts.Add(ownerType, new Dictionary<int, BoostDetail>());
		}
		if (!boosts[ownerType].ContainsKey(infoTableID))
		{
			boosts[ownerType].Add(infoTableID, new BoostDetail(infoTableID, level, targetFloor));
		}
		else
		{
			boosts[ownerType][infoTableID].Set(infoTableID, level, targetFloor);
		}
	}

	public BoostDetail GetBoost(BoostOwner ownerType, int tableID)
	{
		if (!boosts.ContainsKey(ownerType))
		{
			return null;
		}
		if (!boosts[ownerType].ContainsKey(tableID))
		{
			return null;
		}
		return boosts[ownerType][tableID];
	}

	/// <summary>
	/// Seeds the three core balances with Add, which requires those keys to be absent. It then
	/// resets owned IDs and grade before storing the callbacks used by the Add*ID methods.
	/// </summary>
	public void Init(Action<int> addRewardCallback, Action<int> addSkinCallback, Action<int> addBoostShopCallback)
	{
		if (money == null)
		{
			money = new Dictionary<MoneyType, double>();
		}
		money.Add(MoneyType.Money, 0.0);
		money.Add(MoneyType.Diamond, 0.0);
		money.Add(MoneyType.TotalRevenue, 0.0);
		HaveSkinsID.Clear();
		BuyRewardNPCID.Clear();
		BuyBoostShopInfoID.Clear();
		AdvisorsID.Clear();
		TimeBoostAmountMulti = 0f;
		BizGrade = 0;
		Nickname = string.Empty;
		callbackAddBuyRewardNPC = addRewardCallback;
		callbackAddSkinID = addSkinCallback;
		callbackAddBuyBoostShopInfoID = addBoostShopCallback;
	}

	/// <summary>
	/// With prestage true, the loop leaves balances untouched and only boosts and NowBuilding (set
	/// to 1) are reset. With false, the profile fields below are reset as well.
	/// </summary>
	public void Clear(bool prestage)
	{
		// The keys are copied first because writing to the dictionary while enumerating its Keys
		// would invalidate the enumerator.
		List<MoneyType> moneyTypes = new List<MoneyType>(money.Keys);
		for (int i = 0; i < moneyTypes.Count; i++)
		{
			if (!prestage && i != 3)
			{
				money[moneyTypes[i]] = 0.0;
			}
		}
		if (!prestage)
		{
			Nickname = string.Empty;
			IdolID = Constants.InvalidID;
			HaveSkinsID.Clear();
			BuyRewardNPCID.Clear();
			BuyBoostShopInfoID.Clear();
			AdvisorsID.Clear();
			TimeBoostAmountMulti = 0f;
			LastWeekNum = 0;
			ReceivedReward = true;
			BizGrade = 0;
		}
		boosts.Clear();
		NowBuilding = 1;
	}

	/// <summary>
	/// An unknown type reads as 0 without creating an entry, whereas SetMoney and AddMoney add the
	/// key.
	/// </summary>
	public double GetMoney(MoneyType type)
	{
		if (!money.ContainsKey(type))
		{
			return 0.0;
		}
		return money[type];
	}

	/// <summary>
	/// Negative amounts are clamped to 0, so SetMoney(Diamond, -5) stores 0.
	/// </summary>
	public void SetMoney(MoneyType type, double amount)
	{
		if (!money.ContainsKey(type))
		{
			money.Add(type, 0.0);
		}
		try
		{
			money[type] = amount;
			if (money[type] < 0.0)
			{
				money[type] = 0.0;
			}
		}
		catch
		{
			if (money[type] < 0.0)
			{
				money[type] = 0.0;
			}
			else
			{
				money[type] = double.MaxValue;
			}
		}
	}

	/// <summary>
	/// Adds the amount and clamps the result at 0. For Money, TotalRevenue only ever grows: with
	/// Money at 10, AddMoney(Money, 50) gives 60 and adds 50 to TotalRevenue. AddMoney(Money, -30)
	/// from 10 gives 0 and leaves TotalRevenue alone; that recursive call stops because
	/// TotalRevenue is not Money.
	/// </summary>
	public void AddMoney(MoneyType type, double amount)
	{
		if (!money.ContainsKey(type))
		{
			money.Add(type, 0.0);
		}
		try
		{
			money[type] += amount;
			if (money[type] < 0.0)
			{
				money[type] = 0.0;
			}
		}
		catch
		{
			if (money[type] < 0.0)
			{
				money[type] = 0.0;
			}
			else
			{
				money[type] = double.MaxValue;
			}
		}
		if (type == MoneyType.Money && 0.0 <= amount)
		{
			AddMoney(MoneyType.TotalRevenue, amount);
			OnChangeTotalRevenue.Invoke();
		}
		// POP is kept both as a balance entry and as the POP property, and this moves both by the
		// same amount.
		if (type == MoneyType.POP)
		{
			AddPOP(amount);
		}
	}

	/// <summary>
	/// Changes only the POP property, clamped at 0, and leaves the POP balance entry alone.
	/// </summary>
	public void AddPOP(double amount)
	{
		try
		{
			POP += amount;
			if (POP < 0.0)
			{
				POP = 0.0;
			}
		}
		catch
		{
			if (POP < 0.0)
			{
				POP = 0.0;
			}
			else
			{
				POP = double.MaxValue;
			}
		}
	}

	public void ClearHaveSkinsID()
	{
		HaveSkinsID.Clear();
	}

	public void ClearBuyRewardNPCID()
	{
		BuyRewardNPCID.Clear();
	}

	public void ClearBuyBoostShopInfoID()
	{
		BuyBoostShopInfoID.Clear();
	}

	public void ClearAdvisorsID()
	{
		AdvisorsID.Clear();
	}

	/// <summary>
	/// Returns the live list rather than a copy, so edits made by the caller change the stored IDs.
	/// </summary>
	public List<int> GetHaveSkinsID()
	{
		return HaveSkinsID;
	}

	public List<int> GetBuyRewardNPCID()
	{
		return BuyRewardNPCID;
	}

	public List<int> GetBuyBoostShopInfoID()
	{
		return BuyBoostShopInfoID;
	}

	public Dictionary<int, int> GetAdvisorsID()
	{
		return AdvisorsID;
	}

	/// <summary>
	/// Keys here are floors; a floor with no advisor returns Constants.InvalidLevel.
	/// </summary>
	public int GetAdvisorLevel(int floor)
	{
		if (!AdvisorsID.ContainsKey(floor))
		{
			return Constants.InvalidLevel;
		}
		return AdvisorsID[floor];
	}

	public void CallbackAddBuyRewardNPC(int ID)
	{
		if (callbackAddBuyRewardNPC != null)
		{
			callbackAddBuyRewardNPC(ID);
		}
	}

	public void CallbackBuyBoostShopInfo(int ID)
	{
		if (callbackAddBuyBoostShopInfoID != null)
		{
			callbackAddBuyBoostShopInfoID(ID);
		}
	}

	public void CallbackAddSkinID(int ID)
	{
		if (callbackAddSkinID != null)
		{
			callbackAddSkinID(ID);
		}
	}

	/// <summary>
	/// Ignores InvalidID and records each ID once, but fires the callback even when the ID was
	/// already recorded.
	/// </summary>
	public void AddBuyRewardNPCID(int ID)
	{
		if (ID == Constants.InvalidID)
		{
			return;
		}
		if (!BuyRewardNPCID.Contains(ID))
		{
			BuyRewardNPCID.Add(ID);
		}
		if (callbackAddBuyRewardNPC != null)
		{
			callbackAddBuyRewardNPC(ID);
		}
	}

	public void AddHaveSkinsID(int ID)
	{
		if (ID == Constants.InvalidID)
		{
			return;
		}
		if (!HaveSkinsID.Contains(ID))
		{
			HaveSkinsID.Add(ID);
		}
		if (callbackAddSkinID != null)
		{
			callbackAddSkinID(ID);
		}
	}

	public void AddBuyBoostShopInfoID(int ID)
	{
		if (ID == Constants.InvalidID)
		{
			return;
		}
		// Appends without a duplicate check, so a repeated ID stays in the list as separate
		// entries.
		BuyBoostShopInfoID.Add(ID);
		if (callbackAddBuyBoostShopInfoID != null)
		{
			callbackAddBuyBoostShopInfoID(ID);
		}
	}

	/// <summary>
	/// Keeps the highest level seen per ID: with 3 stored, level 2 leaves 3 and level 5 raises it
	/// to 5.
	/// </summary>
	public void AddAdvisorsID(int ID, int level)
	{
		if (ID == Constants.InvalidID)
		{
			return;
		}
		if (!AdvisorsID.ContainsKey(ID))
		{
			AdvisorsID.Add(ID, level);
		}
		if (AdvisorsID[ID] < level)
		{
			AdvisorsID[ID] = level;
		}
	}

	public Dictionary<BoostOwner, Dictionary<int, BoostDetail>> GetBoostsForDebug()
	{
		return boosts;
	}

	public void SetReceivedReward(int weekNum, bool reward)
	{
		LastWeekNum = weekNum;
		ReceivedReward = reward;
	}

	public bool EnableSound { get; set; } = true;

	public LanguageType Language { get; set; }

	public long StarterPackEndTicks { get; set; }

	public bool WriteReview { get; set; }
}
