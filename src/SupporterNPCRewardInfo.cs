/*
 * Loads supporter NPC reward rows from a JSON text asset in Resources into a map keyed by the JSON
 * object's integer property names. Unlike the pet reward rows, each of these rows also carries a
 * Category. The constructor calls Load and ignores the result. A missing asset or a null document
 * leaves Datas null, after which GetCount returns 0, GetData returns null, and Clear and
 * DebugPrint do nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;

public class SupporterNPCRewardInfo : baseInfo {
    public int ID;
    public int Type;
    public int Category;
    public string ResName;
    public int AppliedRewardRate;
    public int Rate;
    public int PaymentType;
    public int Price;
}

public class SupporterNPCRewardInfoTable : IInfoTable
{
    Dictionary<int, SupporterNPCRewardInfo> Datas;
    public SupporterNPCRewardInfoTable(string fileName)
    {
        Load(fileName);
    }
    public bool Load(string fileName)
    {
        TextAsset textAsset = Resources.Load(fileName) as TextAsset;

        if (textAsset == null)
        {
            Debug.LogErrorFormat("error to load: cannot find {0}", fileName);
            return false;
        }

        Datas = JsonConvert.DeserializeObject<Dictionary<int, SupporterNPCRewardInfo>>(textAsset.text);

        if (Datas == null)
        {
            Debug.LogErrorFormat("error to load {0}", fileName);
        }

        return Datas != null;

    }

    public int GetCount()
    {
        return null == Datas ? 0 : Datas.Count;
    }
    /// <summary>
    /// Looks up by the JSON property name, not by the ID field. Callers cast the result to
    /// SupporterNPCRewardInfo.
    /// </summary>
    public baseInfo GetData(int key)
    {
        if (null == Datas)
            return null;

        return Datas.ContainsKey(key) ? Datas[key] : null;

    }

    public void Clear()
    {
        if (null != Datas)
            Datas.Clear();
    }
    public void DebugPrint()
    {
        if (null != Datas)
        {
            foreach (KeyValuePair<int, SupporterNPCRewardInfo> pair in Datas)
            {
                Debug.LogFormat("supportnpcrewardinfo{0}: {1}. {2}, {3}, {4}, {5}, {6}, {7}, {8}", pair.Key, pair.Value.ID, pair.Value.Type, pair.Value.Category, pair.Value.ResName, pair.Value.AppliedRewardRate, pair.Value.Rate, pair.Value.PaymentType, pair.Value.Price);
            }
        }
    }
}
