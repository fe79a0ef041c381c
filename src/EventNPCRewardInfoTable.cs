/*
 * Defines the EventNPCRewardInfo row and a table that loads a Resources JSON asset into an
 * int-keyed dictionary, using the JSON object's keys. Besides keyed lookup through GetData,
 * GetCategory filters all rows by their Category field.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;


public class EventNPCRewardInfo : baseInfo
{
    public int ID;
    public int Type;
    public int RandomGroupID;
    public int Category;
    public string NpcName;
    public int NpcNameStringKey;
    public string ResName;
    public string UIIconName;
    public int AppliedRewardRate;
    public int Rate;
    public int PaymentType;
    public int Price;
    public int FloorNum;

    public EventNPCRewardInfo()
    {
    }
}

public class EventNPCRewardInfoTable : IInfoTable
{
    /// <summary>
    /// Null until Load succeeds, and replaced on each successful Load.
    /// </summary>
    Dictionary<int, EventNPCRewardInfo> Datas;

    public EventNPCRewardInfoTable(string fileName)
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

        Datas = JsonConvert.DeserializeObject<Dictionary<int, EventNPCRewardInfo>>(jsonAsset.text);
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

    /// <summary>
    /// Builds a new list on each call, in dictionary enumeration order, and the list is empty when
    /// no row matches. Requires a loaded table: Values is read from Datas with no null check, so a
    /// null Datas throws.
    /// </summary>
    public List<EventNPCRewardInfo> GetCategory(int category)
    {
        return Datas.Values
            .Where(v => v.Category == category)
            .ToList();
    }

    public void Clear()
    {
        if (Datas != null) Datas.Clear();
    }

    public void DebugPrint()
    {
    }
}
