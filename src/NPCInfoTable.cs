/*
 * Loads NPC rows from a JSON text asset in Resources and finds them either by JSON key or by floor
 * position. The constructor runs Load and ignores its result. A failed load leaves Datas null,
 * which each lookup below checks before use.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class NPCInfo : baseInfo {
	public int ID;
	public string Name;
	public string ResName;
	public int FloorNum;
    public int FloorLevelNum;
}

public class NPCInfoTable : IInfoTable 
{
	Dictionary<int , NPCInfo> Datas;
	public NPCInfoTable(string fileName)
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
		
		Datas = JsonConvert.DeserializeObject<Dictionary<int, NPCInfo>> (textAsset.text);

		if(Datas == null){
			Debug.LogErrorFormat ("error to load {0}",fileName );
		}

		return Datas != null;

	}

	/// <summary>
	/// This overload looks up by position. It scans all rows and returns the first, in enumeration
	/// order, whose FloorNum and FloorLevelNum both match, or null when none matches or Datas is
	/// null.
	/// </summary>
	public baseInfo GetData(int floor, int floorLevel)
	{
		if(null == Datas)
			return null;

		foreach(KeyValuePair<int, NPCInfo> pair in Datas)
		{
			if (pair.Value.FloorNum == floor && pair.Value.FloorLevelNum == floorLevel)
				return pair.Value;
		}
		return null;
	}

	public int GetCount()
	{
		return null == Datas ? 0 : Datas.Count;
	}
	public baseInfo GetData(int key)
	{
		if(null == Datas)
			return null;

		return Datas.ContainsKey (key) ? Datas [key] : null;

	}

	public void Clear()
	{
		if(null != Datas)
			Datas.Clear ();
	}
	public void DebugPrint()
	{
		if(null != Datas){
			foreach(KeyValuePair<int,NPCInfo> pair in Datas){
				Debug.LogFormat ("VipGradeInfo {0}: {1}. {2}, {3}, {4}, {5} ", pair.Key, pair.Value.ID,pair.Value.Name, pair.Value.ResName, pair.Value.FloorNum, pair.Value.FloorLevelNum);
			}
		}		
	}
}
