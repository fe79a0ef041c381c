/*
 * Defines the BalanceFactorInfo row and a table that loads a Resources JSON asset into a
 * string-to-float lookup. Load deserializes rows under integer keys, then re-keys each by its ID
 * and keeps only Value. GetData(string) reads the result, falling back to
 * Constants.InvalidBalanceFactor.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Row shape used for deserialization: ID becomes the lookup key and Value becomes the stored
/// factor.
/// </summary>
public class BalanceFactorInfo : baseInfo
{
    public string ID;
    public float Value;
    public BalanceFactorInfo()
    {
    }
}

public class BalanceFactorInfoTable : IInfoTable
{
    /// <summary>
    /// Initialized here and never reassigned, so Load appends to it, and a repeated Load reports
    /// every existing ID as a collision.
    /// </summary>
    Dictionary<string, float> Datas = new Dictionary<string, float>();


    public BalanceFactorInfoTable(string fileName)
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

        var infoDict = JsonConvert.DeserializeObject<Dictionary<int, BalanceFactorInfo>>(jsonAsset.text);
        if (infoDict == null)
        {
            Debug.LogErrorFormat("error to load {0}", fileName);
        }
        else
        {
            foreach (var pair in infoDict)
            {
                // For a duplicate ID, the first row read is kept; later rows are logged and not
                // stored.
                if (!Datas.ContainsKey(pair.Value.ID))
                {
                    Datas.Add(pair.Value.ID, pair.Value.Value);
                }
                else
                    Debug.LogFormat("key collision in balanceFactorInfo {0}", pair.Value.ID);
            }
        }

        // True whenever the asset was found, since Datas is never null.
        return Datas != null ? true : false;

    }

    public int GetCount()
    {
        return Datas != null ? Datas.Count : 0;
    }

    public baseInfo GetData(int key)
    {
        // This table is keyed by string only, so integer lookups return null.
        return null;
    }

    public float GetData(string key)
    {
        if (Datas == null) return Constants.InvalidBalanceFactor;

        // A missing key gives Constants.InvalidBalanceFactor, while
        // DataManager.GetBalanceFactorInfo returns 0f when the table itself is absent.
        return Datas.ContainsKey(key) ? Datas[key] : Constants.InvalidBalanceFactor;
    }

    public void Clear()
    {
        if (Datas != null) Datas.Clear();
    }

    public void DebugPrint()
    {
        if (Datas == null) return;

        Dictionary<string, float>.Enumerator iter = Datas.GetEnumerator();
        while (iter.MoveNext())
        {
            Debug.LogFormat("BalanceFactorInfo {0}: {1}", iter.Current.Key, iter.Current.Value);
        }
        return;
    }
}
