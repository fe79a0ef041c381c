/*
 * Loads two read-only data tables from JSON TextAssets through Resources and Newtonsoft.Json.
 * VipGradeInfoTable also keeps a copy of its entries sorted by cost, and VipInfoTable can look an
 * entry up by FloorNum. Each constructor calls Load. A failed load logs an error and leaves the
 * data null, after which the lookups return null and GetCount returns 0.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;


//관리컨텐츠 관련함수
public class VipGradeInfoTable : IInfoTable
{
	/// <summary>
	/// Datas is keyed by the JSON property names. SortedDatas holds the same objects ordered by
	/// ascending Cost.
	/// </summary>
	private Dictionary<int, VipGradeInfo> Datas;
	private List<VipGradeInfo> SortedDatas;

	public VipGradeInfoTable(string fileName)
	{
		Load(fileName);
	}

	public bool Load(string fileName)
	{
		TextAsset txt = Resources.Load(fileName) as TextAsset;
		if (txt == null)
		{
			Debug.LogErrorFormat("error to load: cannot find {0}", fileName);
			return false;
		}

		// The JSON must be an object whose property names parse as integers.
		Datas = JsonConvert.DeserializeObject<Dictionary<int, VipGradeInfo>>(txt.text);
		if (Datas == null)
		{
			Debug.LogErrorFormat("error to load {0}", fileName);
		}		
		SortedDatas = Datas != null ? Datas.Values.ToList() : null;
		if (SortedDatas != null)
		{
			// List.Sort is not stable, so grades with equal cost can appear in any order.
			SortedDatas.Sort((a, b) => a.Cost.CompareTo(b.Cost));
		}

		return (Datas == null ? false : true);
	}

	public List<VipGradeInfo> GetSortedList()
	{
		return SortedDatas;
	}

	/// <summary>
	/// Scans every entry for one whose VIPID and Level both match and returns the first found in
	/// dictionary enumeration order. Returns null if none matches.
	/// </summary>
	public baseInfo GetData(int VipID, int nextLevel)
	{
		if (Datas == null)
			return null;

		var enumer = Datas.GetEnumerator();
		while (enumer.MoveNext())
		{
			if (enumer.Current.Value.VIPID == VipID)
				if (enumer.Current.Value.Level == nextLevel)
					return enumer.Current.Value;
		}

		return null;
	}

	public int GetCount()
	{
		return Datas != null ? Datas.Count : 0;
	}

	public baseInfo GetData(int key)
	{
		if (Datas == null)
			return null;

		// A missing key returns null rather than throwing.
		return Datas.ContainsKey(key) ? Datas[key] : null;
	}

	public void Clear()
	{
		if (Datas != null)
			Datas.Clear();
	}

	public void DebugPrint()
	{
		if (Datas != null)
		{
			var enumer = Datas.GetEnumerator();
			while (enumer.MoveNext())
			{
				Debug.LogFormat("VipGradeInfo {0}: {1}. {2}, {3}, {4}", enumer.Current.Key,
					enumer.Current.Value.VIPID,
					enumer.Current.Value.Level,
					enumer.Current.Value.Cost,
					enumer.Current.Value.BoostID);
			}
		}
	}
}


public class VipInfo : baseInfo
{
	public int ID;			//VIP명칭ID
	public string Name;		//VIP이름 (ex_ 일반, 실버 .... )
	public int NameStringKey;	//VIP 이름 번역된 스트링
	public string ResName;		//vip 슬롯 리소스 이름
	public int FloorNum;		//UI에서  VIP 카드 보유 개수 ( VIP ID = -1)
	public int MaxLevel;		//VIP별 카드의 최대 레벨
	public string UIIconName;	//VIP카드의 UI에 표시될 아이콘 이름 
}

public class VipInfoTable : IInfoTable
{
	private Dictionary<int, VipInfo> Datas;

	public VipInfoTable(string fileName)
	{
		Load(fileName);
	}

	/// <summary>
	/// Follows the same load rules as VipGradeInfoTable but keeps no sorted copy.
	/// </summary>
	public bool Load(string fileName)
	{
		TextAsset txt = Resources.Load(fileName) as TextAsset;
		if(txt == null)
		{
			Debug.LogErrorFormat("error to load: cannot find {0}", fileName);
			return false;
		}

		Datas = JsonConvert.DeserializeObject< Dictionary<int, VipInfo>>(txt.text);
		if (Datas == null)
		{
			Debug.LogErrorFormat("error to load {0}", fileName);
		}

		return (Datas == null ? false : true);
	}

	public int GetCount()
	{
		return Datas != null ? Datas.Count : 0;
	}

	public baseInfo GetData(int key)
	{
		if (Datas == null)
			return null;

		return Datas.ContainsKey(key) ? Datas[key] : null;
	}

	/// <summary>
	/// Returns the first VipInfo whose FloorNum equals floor, or null if none does. When several
	/// entries match, dictionary enumeration order decides which one is returned.
	/// </summary>
	public baseInfo GetDataByFloor(int floor)
	{
		if (Datas == null)
			return null;

		var enumer = Datas.GetEnumerator();
		while (enumer.MoveNext())
		{
			if (enumer.Current.Value.FloorNum == floor)
				return enumer.Current.Value;
		}

		return null;
	}

	public void Clear()
	{
		if (Datas != null)
			Datas.Clear();
	}
	public void DebugPrint()
	{
		if (Datas != null)
		{
			var enumer = Datas.GetEnumerator();
			while (enumer.MoveNext())
			{
				Debug.LogFormat("VipInfo{0}: {1}. {2}, {3}", enumer.Current.Key, 
					enumer.Current.Value.ResName, 
					enumer.Current.Value.FloorNum, 
					enumer.Current.Value.MaxLevel);
			}
		}
	}
}
