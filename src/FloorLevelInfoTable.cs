/*
 * Defines FloorGradeInfo, a floor's per-level cost, cool time and profit, and a table of those
 * rows loaded from a Resources JSON asset and keyed by the JSON object's keys. DataManager creates
 * one table per floor and reaches a level through GetData. GetLevelData offers the same lookup
 * typed as FloorGradeInfo. A row can copy itself into another row or reset itself to placeholder
 * values.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class FloorGradeInfo : baseInfo
{
    public int Level;
    public double Cost;
    public float CoolTime;
    public double Profit;
    public double TapRewardF;

    public FloorGradeInfo()
    {
    }

    /// <summary>
    /// Copies Level, Cost, CoolTime and Profit, while TapRewardF on the target keeps its old value.
    /// A null target is ignored.
    /// </summary>
    public void CopyTo(FloorGradeInfo target)
    {
        if (target == null) return;

        target.Level = this.Level;
        target.Cost = this.Cost;
        target.CoolTime = this.CoolTime;
        target.Profit = this.Profit;
    }

    /// <summary>
    /// Resets the row in place to an invalid level, zero cost and profit, and the largest float as
    /// CoolTime; TapRewardF is left as it was.
    /// </summary>
    public void DummyFloor()
    {
        this.Level = Constants.InvalidLevel;
        this.Cost = 0;
        this.CoolTime = float.MaxValue;
        this.Profit = 0;
    }
}

public class FloorGradeInfoTable : IInfoTable
{
    Dictionary<int, FloorGradeInfo> Datas;

    public FloorGradeInfoTable(string fileName)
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

        Datas = JsonConvert.DeserializeObject<Dictionary<int, FloorGradeInfo>>(jsonAsset.text);
        if (Datas == null)
        {
            Debug.LogErrorFormat("error to load {0}", fileName);
        }
     
        return Datas != null ? true : false;
    }

    /// <summary>
    /// Gives the same result as GetData but typed as FloorGradeInfo, and null when the table is
    /// unloaded or the level has no row.
    /// </summary>
    public FloorGradeInfo GetLevelData(int level)
    {
        if (Datas == null || !Datas.ContainsKey(level)) return null;

        return Datas[level];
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

        Dictionary<int, FloorGradeInfo>.Enumerator iter = Datas.GetEnumerator();
        while (iter.MoveNext())
        {
            Debug.LogFormat("FloorGradeInfo {0}: {1}. {2}, {3}, {4}", iter.Current.Key, iter.Current.Value.Level, iter.Current.Value.Cost, iter.Current.Value.CoolTime, iter.Current.Value.Profit);
        }
        return;
    }
}
