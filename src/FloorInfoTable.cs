/*
 * Defines the FloorInfo row and a table that loads a Resources JSON asset into an int-keyed
 * dictionary. Rows can be reached in two ways: GetData uses the JSON object's keys, while GetFloor
 * scans for the row whose FloorNum field matches. The two lookups give different rows whenever the
 * keys are not the floor numbers.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class FloorInfo : baseInfo
{
    public int ID;
    public string Name;
    public int NameStringKey;
    public int FloorNum;
    public int UIType;
    public int MaxLevel;
    public string UIIconName;
    public string ResNameLev1;
    /// <summary>
    /// One resource name field for each level from 1 to 10, each selected by its field name.
    /// </summary>
    public string ResNameLev2;
    public string ResNameLev3;
    public string ResNameLev4;
    public string ResNameLev5;
    public string ResNameLev6;
    public string ResNameLev7;
    public string ResNameLev8;
    public string ResNameLev9;
    public string ResNameLev10;

    public FloorInfo()
    {
    }
}

public class FloorInfoTable : IInfoTable
{
    /// <summary>
    /// Null until a successful Load, and replaced by each Load.
    /// </summary>
    Dictionary<int, FloorInfo> Datas;

    public FloorInfoTable(string fileName)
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

        Datas = JsonConvert.DeserializeObject<Dictionary<int, FloorInfo>>(jsonAsset.text);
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

    /// <summary>
    /// Linear scan over the rows that returns the first with a matching FloorNum in enumeration
    /// order. Returns null if none matches or the table is unloaded. The cost grows with the row
    /// count on each call.
    /// </summary>
    public baseInfo GetFloor(int floor)
    {
        if (Datas == null) return null;

        Dictionary<int, FloorInfo>.Enumerator iter = Datas.GetEnumerator();
        while (iter.MoveNext())
        {
            if (iter.Current.Value.FloorNum == floor) return iter.Current.Value;
        }

        return null;
    }

    public baseInfo GetData(int key)
    {
        if (Datas == null) return null;

        // Key lookup against the JSON keys, not against FloorNum.
        return Datas.ContainsKey(key) ? Datas[key] : null;
    }

    public void Clear()
    {
        if (Datas != null) Datas.Clear();
    }

    public void DebugPrint()
    {
        if (Datas == null) return;

        Dictionary<int, FloorInfo>.Enumerator iter = Datas.GetEnumerator();
        while (iter.MoveNext())
        {
            Debug.LogFormat("FloorInfo {0}: {1}", iter.Current.Key, iter.Current.Value.FloorNum);
        }
        return;
    }
}
