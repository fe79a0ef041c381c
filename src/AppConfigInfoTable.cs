/*
 * Loads a JSON text asset from Resources into a string-to-int lookup and answers key queries with
 * a fallback constant. The constructor runs Load, which deserializes rows stored under integer
 * keys, then re-keys each row by its own ID field and keeps only its Value. GetData(string) reads
 * the result.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class AppConfigInfoTable : IInfoTable
{
    /// <summary>
    /// Created at construction and never reassigned, so it is never null, and a second Load adds
    /// into it rather than replacing it.
    /// </summary>
    Dictionary<string, int> Datas = new Dictionary<string, int>();


    public AppConfigInfoTable(string fileName)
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

        // The integer JSON keys are discarded; only each row's ID and Value are kept.
        var infoDict = JsonConvert.DeserializeObject<Dictionary<int, AppConfigInfo>>(jsonAsset.text);
        if (infoDict == null)
        {
            Debug.LogErrorFormat("error to load {0}", fileName);
        }
        else
        {
            foreach (var pair in infoDict)
            {
                // When two rows share an ID, the first one read is kept and later ones are only
                // logged, so IDs a, b, a leave two entries.
                if (!Datas.ContainsKey(pair.Value.ID))
                {
                    Datas.Add(pair.Value.ID, pair.Value.Value);
                }
                else
                    Debug.LogFormat("key collision in ConfigInfoTable {0}", pair.Value.ID);
            }
        }

        // Datas is never null here, so the result is true whenever the asset was found.
        return Datas != null ? true : false;

    }

    public int GetCount()
    {
        return Datas != null ? Datas.Count : 0;
    }

    public baseInfo GetData(int key)
    {
        // Integer keys are not supported by this table and yield null; use the string overload.
        return null;
    }

    public int GetData(string key)
    {
        if (Datas == null) return Constants.InvalidAppConfig;

        // A missing key returns Constants.InvalidAppConfig rather than throwing.
        return Datas.ContainsKey(key) ? Datas[key] : Constants.InvalidAppConfig;
    }

    public void Clear()
    {
        if (Datas != null) Datas.Clear();
    }

    public void DebugPrint()
    {
        if (Datas == null) return;

        Dictionary<string, int>.Enumerator iter = Datas.GetEnumerator();
        while (iter.MoveNext())
        {
            Debug.LogFormat("ConfigInfo {0}: {1}", iter.Current.Key, iter.Current.Value);
        }
        return;
    }
}
