/*
 * Defines the BuildingInfo row and a table that loads a Resources JSON asset directly into an
 * int-keyed dictionary. The JSON object's keys become the lookup keys, not each row's ID. GetData
 * returns the row for a key, or null when the key is absent or loading failed, and DebugPrint logs
 * each row's fields.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class BuildingInfo : baseInfo
{
    public int ID;
    public string Name;
    public string Path;
    public string UIFloorResName;
    public double OpenMoney;

    public BuildingInfo()
    {
    }
}

public class BuildingInfoTable : IInfoTable
{
    /// <summary>
    /// Null until a successful Load and wholly replaced by each later one; every accessor guards
    /// against null.
    /// </summary>
    Dictionary<int, BuildingInfo> Datas;

    public BuildingInfoTable(string fileName)
    {
        Load(fileName);
    }

    public bool Load(string fileName)
    {
        TextAsset jsonAsset = Resources.Load(fileName) as TextAsset;
        if (jsonAsset == null)
        {
            Debug.LogErrorFormat("error to load: cannot find {0}", fileName);
            // Returns without touching Datas, so rows from an earlier load stay available.
            return false;
        }

        // Lookups use the JSON object's keys; each row's ID field is stored but not consulted.
        Datas = JsonConvert.DeserializeObject<Dictionary<int, BuildingInfo>>(jsonAsset.text);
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

        Dictionary<int, BuildingInfo>.Enumerator iter = Datas.GetEnumerator();
        while (iter.MoveNext())
        {
            Debug.LogFormat("BuildingInfoTblae {0}: {1}. {2}, {3}, {4}", iter.Current.Key, iter.Current.Value.Name, iter.Current.Value.Path, iter.Current.Value.UIFloorResName, iter.Current.Value.OpenMoney);
        }
        return;
    }
}
