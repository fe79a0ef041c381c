/*
 * Loads ranking reward rows, each with RankingMIN and RankingMAX bounds, from a JSON text asset in
 * Resources, keyed by the JSON object's integer property names. Datas is public. The constructor
 * runs Load and ignores its result, so a failed load leaves Datas null and both lookups return
 * null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class RankingRewardInfo : baseInfo
{
	public int ID;
	public int RankingMIN;
	public int RankingMAX;
	public int TitleStringKey;
	public int RewardAmount;
}

public class RankingRewardInfoTable : IInfoTable
{
	public Dictionary<int, RankingRewardInfo> Datas;

	public RankingRewardInfoTable(string fileName)
	{
		Load (fileName);
	}

	public bool Load(string fileName)
	{
		TextAsset textAsset = Resources.Load (fileName) as TextAsset;

		if(textAsset == null){
			Debug.LogErrorFormat ("error to load: cannot find {0}",fileName);
			return false;
		}

		Datas = JsonConvert.DeserializeObject<Dictionary<int, RankingRewardInfo>> (textAsset.text);

		if(Datas == null){
			Debug.LogErrorFormat ("error to load {0}",fileName );
		}

		return Datas != null;
	}

	public void Clear()
	{
		if (null == Datas)
			return;

		Datas.Clear ();
	}

	public int GetCount()
	{
		return null == Datas ? 0 : Datas.Count;
	}

	public baseInfo GetData(int key)
	{
		if(null == Datas)
			return null;

		return Datas.ContainsKey (key) ? Datas[key] : null;
	}

	/// <summary>
	/// A typed copy of GetData that looks up by key only and does not search the ranking bounds.
	/// </summary>
	public RankingRewardInfo GetRewardInfo(int key)
	{
		if(null == Datas)
			return null;

		return Datas.ContainsKey (key) ? Datas[key] : null;

	}
	public void DebugPrint()
	{
		
	}
}
