/*
 * Loads advisor rows from a JSON text asset in Resources and indexes them by floor number and then
 * by level, so GetData(floor, level) can find one row. The JSON's own top-level keys are used only
 * to deserialize the rows and play no part in the lookup. When rows share a floor and level, the
 * first is kept and the rest are logged.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class AdvisorInfo : baseInfo
{
    public int FloorNum;
    public string ResName;
    public int Level;
    public double Cost;
    public int BoostID;
}
public class AdvisorInfoTable : IInfoTable
{
    /// <summary>
    /// The outer key is FloorNum and the inner key is Level.
    /// </summary>
    private Dictionary<int, Dictionary<int, AdvisorInfo>> Datas = new Dictionary<int, Dictionary<int, AdvisorInfo>>();

    public AdvisorInfoTable(string fileName)
    {
        Load(fileName);
    }
    public bool Load(string fileName)
    {
        var res = Resources.Load(fileName) as TextAsset;
        if (res == null)
        {
            Debug.LogErrorFormat("error to load: cannot find {0}", fileName);
            return false;
        }

        Dictionary<int, AdvisorInfo> infoDict = JsonConvert.DeserializeObject<Dictionary<int, AdvisorInfo>>(res.text);
        if (infoDict == null)
        {
            Debug.LogErrorFormat("error to load {0}", fileName);
        }
        else
        {
            // A later Load call merges into the existing index instead of replacing it, so rows
            // already loaded stay and new duplicates are skipped.
            foreach (var pair in infoDict)
            {
                if (Datas.ContainsKey(pair.Value.FloorNum) == false)
                {
                    Datas.Add(pair.Value.FloorNum, new Dictionary<int, AdvisorInfo>());
                }

                if (Datas[pair.Value.FloorNum].ContainsKey(pair.Value.Level) == false)
                {
                    Datas[pair.Value.FloorNum].Add(pair.Value.Level, pair.Value);
                }
                else
                {
                    // For example, with two rows that are both floor 2, level 5, the first is
                    // stored and the second is only logged.
                    Debug.LogFormat("key collision in AdvisorInfoTable {0}/{1}", pair.Value.FloorNum, pair.Value.Level);
                }
            }
        }

        return Datas == null ? false : true;
    }
    public int GetCount()
    {
        if (Datas == null) return 0;
        // This counts floors, not advisors: floors 1 and 2 with three levels each give 2.
        return Datas.Count;
    }
    public baseInfo GetData(int floor, int level)
    {
        // A missing floor or level returns null instead of throwing.
        if (Datas.ContainsKey(floor) == false)
            return null;

        if (Datas[floor].ContainsKey(level) == false)
            return null;

        return Datas[floor][level];
    }
    public baseInfo GetData(int key)
    {
        return null;
    }
    public void Clear()
    {
        if (Datas != null)
        {
            Datas.Clear();
        }
    }
    public void DebugPrint()
    {
    }
}
