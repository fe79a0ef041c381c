/*
 * Defines the BoostInfo row and a table that deserializes a Resources JSON asset straight into an
 * int-keyed dictionary, using the JSON object's keys as lookup keys. GetData returns null for
 * unknown keys or when loading failed.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class BoostInfo : baseInfo
{
    public int ID;
    public int AffectType;
    public int Rate;
    public string Desc;
    public int NameStringKey;
    public string IconResName;

    public BoostInfo()
    {
    }
}

public class BoostInfoTable : IInfoTable
{
    /// <summary>
    /// Null until Load succeeds, and each successful Load replaces the whole dictionary, so nothing
    /// from an earlier load survives.
    /// </summary>
    Dictionary<int, BoostInfo> Datas;

    public BoostInfoTable(string fileName)
    {
        Load(fileName);
    }

    public bool Load(string fileName)
    {
        TextAsset jsonAsset = Resources.Load(fileName) as TextAsset;
        if (jsonAsset == null)
        {
            Debug.LogErrorFormat("error to load: cannot find {0}", fileName);
            // A missing asset leaves Datas as it was and returns false.
            return false;
        }

        Datas = JsonConvert.DeserializeObject<Dictionary<int, BoostInfo>>(jsonAsset.text);
        if (Datas == null)
        {
            Debug.LogErrorFormat("error to load {0}", fileName);
        }

        return Datas != null ? true : false;
    }

    public int GetCount()
    {
        return Datas != null ? Datas.Count : 0;
    }

    public baseInfo GetData(int key)
    {
        if (Datas == null) return null;

        return Datas.ContainsKey(key) ? Datas[key] : null;
    }

    public void Clear()
    {
        // Empties the dictionary but keeps it, so later lookups miss on every key rather than
        // hitting the null guard.
        if (Datas != null) Datas.Clear();
    }

    public void DebugPrint()
    {
        if (Datas == null) return;

        Dictionary<int, BoostInfo>.Enumerator iter = Datas.GetEnumerator();
        while (iter.MoveNext())
        {
            Debug.LogFormat("BoostInfo{0}: {1}. {2} ", iter.Current.Key, iter.Current.Value.AffectType, iter.Current.Value.Rate);
        }
        return;
    }
}
