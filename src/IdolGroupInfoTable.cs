/*
 * Loads idol group rows from a JSON text asset in Resources, keyed by the JSON object's integer
 * property names, and serves lookups by key or by member count. The constructor runs Load and
 * discards its result. On a missing asset or a null document Datas stays null, so GetCount gives 0
 * and GetData gives null.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class IdolGroupInfo : baseInfo {
    public int ID;
    public string Name;
    public int MemberNum;
    public int Gender;
    public string ResIconName;
    public string DefAnimName;
    public string InteractionAnimName;
    public int MaxInteractionAnimNum;
    public string ResUISnapShot;

}

public class IdolGroupInfoTable : IInfoTable 
{
    Dictionary<int , IdolGroupInfo> Datas;
    public IdolGroupInfoTable(string fileName)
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
        
        Datas = JsonConvert.DeserializeObject<Dictionary<int, IdolGroupInfo>>(textAsset.text);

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
    /// Finds a group by MemberNum, not by key, through a linear scan that returns the first match
    /// in enumeration order. When two groups share a member count, only one of them is reachable
    /// here. Returns null when nothing matches, and Datas must already be loaded because it is not
    /// null-checked.
    /// </summary>
    public IdolGroupInfo GetIdolGroupInfo(int memberNum)
    {

        foreach(KeyValuePair<int, IdolGroupInfo> pair in Datas)
        {
            if (pair.Value.MemberNum == memberNum)
                return pair.Value;
        }

        return null;
    }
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
            foreach(KeyValuePair<int, IdolGroupInfo> pair in Datas){
                Debug.LogFormat("IdolGroupInfo {0}: {1}, {2}, {3} , {4}, {5}, {6}, {7} {8} {9}", pair.Key, pair.Value.ID, pair.Value.Name, pair.Value.MemberNum, pair.Value.Gender, pair.Value.ResIconName, pair.Value.DefAnimName, pair.Value.InteractionAnimName, pair.Value.MaxInteractionAnimNum, pair.Value.ResUISnapShot);
            }
        }
    }
}
