/*
 * Loads price tier rows, each an ID with a USD text, from a JSON text asset in Resources into a
 * map keyed by the JSON object's integer property names. The constructor runs Load and discards
 * its result, so a failed load leaves Datas null and both lookups return null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class TierInfo : baseInfo
{
	public int ID;
	/// <summary>
	/// USD is kept as a string, so callers must parse it if they need a number.
	/// </summary>
	public string USD;
}

public class TierInfoTable : IInfoTable
{
	Dictionary<int, TierInfo> Datas;

	public TierInfoTable(string fileName)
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

		Datas = JsonConvert.DeserializeObject<Dictionary<int, TierInfo>> (textAsset.text);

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

	public TierInfo GetTierInfo(int key)
	{
		if(null == Datas)
			return null;

		return Datas.ContainsKey (key) ? Datas[key] : null;

	}

	public void DebugPrint()
	{
		
	}
}
