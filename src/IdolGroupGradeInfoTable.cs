/*
 * Loads a JSON text asset from Resources into a map of grade resource rows, keyed by the JSON
 * object's integer property names, and answers lookups on that map. The constructor runs Load at
 * once and drops its result. A missing asset or a null document therefore leaves Datas null, so
 * GetCount then reports 0 and GetData returns null.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// One row holds the ID of its owning group plus five resource names, one for each grade slot.
/// </summary>
public class IdolGroupGradeInfo : baseInfo{
    public int ID;
    public int IdolGroupInfoID;
    public string Grade1ResName;
    public string Grade2ResName;
    public string Grade3ResName;
    public string Grade4ResName;
    public string Grade5ResName;
}

public class IdolGroupGradeInfoTable : IInfoTable 
{
    Dictionary<int , IdolGroupGradeInfo> Datas;
    public IdolGroupGradeInfoTable(string fileName)
    {
        Load(fileName);
    }
    public bool Load(string fileName)
    {       
        TextAsset textAsset = Resources.Load(fileName) as TextAsset;

        if(textAsset == null){
            Debug.LogErrorFormat("error to load: cannot find {0}",fileName);
            return false;
        }
        
        Datas = JsonConvert.DeserializeObject<Dictionary<int, IdolGroupGradeInfo>>(textAsset.text);

        if(Datas == null){
            Debug.LogErrorFormat("error to load {0}", fileName );
        }

        return Datas != null;

    }

    public int GetCount()
    {
        return null == Datas ? 0 : Datas.Count;
    }
    /// <summary>
    /// A linear scan that returns the first row whose IdolGroupInfoID matches, in dictionary
    /// enumeration order, or null if none matches. It needs a successful Load, because it reads
    /// Datas without a null check.
    /// </summary>
    public IdolGroupGradeInfo GetIdolGroupInfo(int IdolGroupInfoID)
    {
        foreach(KeyValuePair<int, IdolGroupGradeInfo> pair in Datas)
        {
            if (pair.Value.IdolGroupInfoID == IdolGroupInfoID)
                return pair.Value;
        }

        return null;
    }
    /// <summary>
    /// Looks up by the JSON property key, not by the row's ID field.
    /// </summary>
    public baseInfo GetData(int key)
    {
        if(null == Datas)
            return null;

        return Datas.ContainsKey(key) ? Datas[key] : null;
        
        }

    public void Clear()
    {
        if(null != Datas)
            Datas.Clear();
    }
    public void DebugPrint()
    {
        if(null != Datas){
            foreach(KeyValuePair<int, IdolGroupGradeInfo> pair in Datas){
                Debug.LogFormat("IdolGroupGradeInfoTable {0}: {1}, {2}, {3} , {4}, {5}, {6}, {7} ", pair.Key, pair.Value.ID, pair.Value.IdolGroupInfoID, pair.Value.Grade1ResName, pair.Value.Grade2ResName, pair.Value.Grade3ResName, pair.Value.Grade4ResName, pair.Value.Grade5ResName);
            }
        }
    }
}
