/*
 * Defines the BizGradeInfo row and a table of grades keyed by each row's Level, loaded from a
 * Resources JSON asset. Load re-keys the deserialized rows by Level and keeps the first row for
 * each level. GetGradeByMoney walks the grades to find the last one whose RequiredTotalRevenue the
 * given money reaches. GetData fetches a row by level.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class BizGradeInfo : baseInfo
{
    public int Level;
    public double RequiredTotalRevenue;
    public int PermanentBoostID;
    public string GradeIconName;
    public BizGradeInfo()
    {
    }
}

public class BizGradeInfoTable : IInfoTable
{
    /// <summary>
    /// Created at construction and never reassigned, so the null checks below never trigger and
    /// repeated loads append.
    /// </summary>
    Dictionary<int, BizGradeInfo> Datas = new Dictionary<int, BizGradeInfo>();


    public BizGradeInfoTable(string fileName)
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

        var infoDict = JsonConvert.DeserializeObject<Dictionary<int, BizGradeInfo>>(jsonAsset.text);
        if (infoDict == null)
        {
            Debug.LogErrorFormat("error to load {0}", fileName);
        }
        else
        {
            foreach (var pair in infoDict)
            {
                // Rows are re-keyed by Level; a second row with the same Level is logged and
                // dropped.
                if (!Datas.ContainsKey(pair.Value.Level))
                {
                    Datas.Add(pair.Value.Level, pair.Value);
                }
                else
                    Debug.LogFormat("key collision in BizGradeInfo {0}", pair.Value.Level);
            }
        }

        return Datas != null ? true : false;

    }

    /// <summary>
    /// Walks grades in the dictionary's enumeration order and stops at the first threshold that
    /// money falls below, returning the key of the grade before it. With levels 1, 2 and 3
    /// requiring 0, 1000 and 5000, money 2500 passes levels 1 and 2, fails at 3, and returns 2.
    /// Money below the first threshold, or an empty table, returns 0. Money at or above every
    /// threshold returns the last key. The result is only meaningful if entries enumerate in
    /// ascending threshold order.
    /// </summary>
    public int GetGradeByMoney(double money)
    {
        var iter = Datas.GetEnumerator();
        var index = 0;
        while (iter.MoveNext())
        {
            if (money < iter.Current.Value.RequiredTotalRevenue)
                return index;
            else
                index = iter.Current.Key;
        }

        return index;
    }

    public int GetCount()
    {
        return Datas != null ? Datas.Count : 0;
    }

    public baseInfo GetData(int key)
    {
        if (Datas == null) return null;

        // Returns null for a level that has no row.
        return Datas.ContainsKey(key) ? Datas[key] : null;
    }

    public void Clear()
    {
        if (Datas != null) Datas.Clear();
    }

    public void DebugPrint()
    {
        if (Datas == null) return;

        Dictionary<int, BizGradeInfo>.Enumerator iter = Datas.GetEnumerator();
        while (iter.MoveNext())
        {
            Debug.LogFormat("supportnpcrewardinfo{0}: {1}. {2}, {3}, {4}", iter.Current.Key, iter.Current.Value.Level, iter.Current.Value.RequiredTotalRevenue,
                iter.Current.Value.PermanentBoostID, iter.Current.Value.GradeIconName);
        }
        return;
    }
}
