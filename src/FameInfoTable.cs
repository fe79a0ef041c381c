/*
 * Defines the FameInfo row and a table that loads a Resources JSON asset directly into an
 * int-keyed dictionary, keyed by the JSON object's keys. GetData returns a row or null, GetCount
 * reports 0 before a successful load, and DebugPrint logs each row's name and icon name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class FameInfo : baseInfo
{
    public int ID;
    public string Name;
    public string ResIconName;
    public int MaxLevel;
    public int FloorNum;

    public FameInfo()
    {
    }
}

public class FameInfoTable : IInfoTable
{
    /// <summary>
    /// Null until Load succeeds; a missing key and an unloaded table both make GetData return null.
    /// </summary>
    Dictionary<int, FameInfo> Datas;

    public FameInfoTable(string fileName)
    {
        Load(fileName);
    }

    public bool Load(string fileName)
    {
        TextAsset jsonAsset = Resources.Load(fileName) as TextAsset;
        if (jsonAsset == null)
        {
            Debug.LogErrorFormat("error to load: cannot find {0}", fileName);
            return false;
        }

        // Replaces any previously loaded rows wholesale; a null result leaves the table unloaded.
        Datas = JsonConvert.DeserializeObject<Dictionary<int, FameInfo>>(jsonAsset.text);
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
        if (Datas != null) Datas.Clear();
    }

    public void DebugPrint()
    {
        if (Datas == null) return;

        Dictionary<int, FameInfo>.Enumerator iter = Datas.GetEnumerator();
        while (iter.MoveNext())
        {
            Debug.LogFormat("FameInfo{0}: {1}. {2} ", iter.Current.Key, iter.Current.Value.Name, iter.Current.Value.ResIconName);
        }
        return;
    }
}
