/*
 * Loads store level rows from a JSON text asset in Resources and re-keys them by Grade instead of
 * by the JSON property names. GetMatchedInfo then walks the rows to find the last one a given
 * level has reached. Its early return treats the rows as ordered by rising RequiredLevel.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class StoreLevelInfo : baseInfo {
	public int Grade;
    public double RequiredLevel;
	public string StoreLevelIconName;
}

public class StoreLevelInfoTable : IInfoTable 
{
	/// <summary>
	/// Datas is created here, so it is never null, and Load adds to it rather than replacing it.
	/// </summary>
	Dictionary<int , StoreLevelInfo> Datas = new Dictionary<int, StoreLevelInfo>();
	public StoreLevelInfoTable(string fileName)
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

		var dataTemp = JsonConvert.DeserializeObject<Dictionary<int, StoreLevelInfo>> (textAsset.text);

        if (dataTemp == null){
			Debug.LogErrorFormat ("error to load {0}",fileName );
            return false;
        }
        foreach(var data in dataTemp)
        {
            // A row whose Grade is already present is logged and skipped, so the first row seen
            // for each Grade is kept.
            if (!Datas.ContainsKey(data.Value.Grade))
            {
                Datas.Add(data.Value.Grade, data.Value);
            }
            else
            {
                Debug.LogFormat("key collision in StoreLevelInfog {0}", data.Value.Grade);
            }
        }

        return Datas != null;
	}

    /// <summary>
    /// Walks the rows in enumeration order, remembering the last one whose RequiredLevel is at or
    /// below level, and stops at the first one above it. For example, with RequiredLevel values 0,
    /// 10 and 20, level 15 returns the row at 10. A level below the first row returns null.
    /// </summary>
    public StoreLevelInfo GetMatchedInfo(int level)
    {
        var order = Datas.GetEnumerator();
        StoreLevelInfo ret = null;
        while (order.MoveNext())
        {
            if(order.Current.Value.RequiredLevel <= level)
            {
                ret = order.Current.Value;
            }
            else
            {
                return ret;
            }
        }
        return ret;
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
			foreach(KeyValuePair<int, StoreLevelInfo> pair in Datas){
				Debug.LogFormat ("supportnpcrewardinfo{0}: {1}. {2}, {3}", pair.Key, pair.Value.Grade, pair.Value.RequiredLevel, pair.Value.StoreLevelIconName);
			}
		}		
	}
}
