/*
 * Loads localized strings from a JSON text asset in Resources, one row per key with a text for
 * each of four languages, and resolves a key plus a LanguageType to its text. The constructor runs
 * Load and drops its result, so a failed load leaves Datas null.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class StringInfo : baseInfo {
	public int ID;
	public string KO;
	public string EN;
	public string CH;
    public string JP;
}

public class StringInfoTable : IInfoTable 
{
	Dictionary<int , StringInfo> Datas;
	public StringInfoTable(string fileName)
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

		Datas = JsonConvert.DeserializeObject<Dictionary<int, StringInfo>> (textAsset.text);

		if(Datas == null){
			Debug.LogErrorFormat ("error to load {0}",fileName );
		}

		return Datas != null;

	}

	public int GetCount()
	{
		return null == Datas ? 0 : Datas.Count;
	}
    /// <summary>
    /// Returns string.Empty for a missing key, a failed load, or a LanguageType outside the four
    /// cases. A row whose language field is absent from the JSON yields null instead, since that
    /// field keeps its default value.
    /// </summary>
    public string GetData(int key, LanguageType type)
    {
        var data = GetData(key) as StringInfo;

        if (data == null)
            return string.Empty;

        switch (type)
        {
            case LanguageType.Kor:
                return data.KO;
            case LanguageType.Eng:
                return data.EN;
            case LanguageType.Chn:
                return data.CH;
            case LanguageType.Jpn:
                return data.JP;
        }

        return string.Empty;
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
			foreach(KeyValuePair<int,StringInfo> pair in Datas){
				Debug.LogFormat ("FloorInfo {0}: {1}, {2}, {3}, {4}", pair.Key, pair.Value.KO, pair.Value.EN, pair.Value.CH, pair.Value.JP);
			}
		}		
	}
}
