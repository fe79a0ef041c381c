/*
 * Defines the FameGradeInfo row and a table loaded from a Resources JSON asset. The rows are kept
 * both as an int-keyed dictionary and as a list sorted by Cost. Load fills both and Clear empties
 * both. GetSortedList hands out the list itself, and GetData(fameID, level) scans the dictionary
 * for a matching row.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public class FameGradeInfo : baseInfo
{
    public int ID;
    public int FameID;
    public int Level;
    public double Cost;
    public int BoostID;

    public FameGradeInfo()
    {
    }
}

public class FameGradeInfoTable : IInfoTable
{
    Dictionary<int, FameGradeInfo> Datas;
    /// <summary>
    /// Holds the same row objects as Datas, ordered by ascending Cost; null when deserialization
    /// failed.
    /// </summary>
    List<FameGradeInfo> SortedDatas;

    public FameGradeInfoTable(string fileName)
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

        Datas = JsonConvert.DeserializeObject<Dictionary<int, FameGradeInfo>>(jsonAsset.text);
        if (Datas == null)
        {
            Debug.LogErrorFormat("error to load {0}", fileName);
        }

        // Rebuilt from Datas after deserialization, so it matches whatever the load produced, null
        // included.
        SortedDatas = Datas != null ? Datas.Values.ToList() : null;

        if (SortedDatas != null)
        {
            // List.Sort is not stable, so rows with equal Cost may come out in either order; costs
            // 300, 100 and 200 sort to 100, 200, 300.
            SortedDatas.Sort(delegate(FameGradeInfo a, FameGradeInfo b)
            {
                return a.Cost.CompareTo(b.Cost);
            });
        }


        return Datas != null ? true : false;
    }

    public List<FameGradeInfo> GetSortedList()
    {
        // Returns the internal list, not a copy: changes a caller makes affect the table, and
        // Clear empties a list that was handed out earlier.
        return SortedDatas;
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
    /// Linear scan returning the first row whose FameID and Level both match, or null; among
    /// duplicates, the one returned depends on dictionary enumeration order.
    /// </summary>
    public baseInfo GetData(int fameID, int level)
    {
        if (Datas == null)
        {
            return null;
        }

        Dictionary<int, FameGradeInfo>.Enumerator iter = Datas.GetEnumerator();
        while (iter.MoveNext())
        {
            if (iter.Current.Value.FameID == fameID &&
                iter.Current.Value.Level == level)
                return iter.Current.Value;
        }
        return null;
    }

    public void Clear()
    {
        if (Datas != null) Datas.Clear();
        if (SortedDatas != null) SortedDatas.Clear();
    }

    public void DebugPrint()
    {
        if (Datas == null) return;

        Dictionary<int, FameGradeInfo>.Enumerator iter = Datas.GetEnumerator();
        while (iter.MoveNext())
        {
            Debug.LogFormat("FameGradeInfo {0}: {1}. {2}, {3}, {4}", iter.Current.Key, iter.Current.Value.FameID
                , iter.Current.Value.Level, iter.Current.Value.Cost, iter.Current.Value.BoostID);
        }
        return;
    }
}
