/*
 * Loads idol shape rows from a JSON text asset and splits them per GroupID into one default shape
 * and a list of the other shapes. A row counts as the default when its Price equals
 * Constants.DefaultIdolShapePrice, and GetShape returns that default first, followed by the
 * others. Datas keeps every row by JSON key for GetData and GetCount, while the two group indexes
 * serve the shape queries. Clear empties all three maps.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class IdolShapeInfo : baseInfo {
    public int ID;
    public int GroupID;
    public string SkinName;
    public int SkinNameStringKey;
    public string ResIconName;
    public string ResName;
    public string ResRoomName;
    public string BoardResName;
    public string BannerResName;
    public int BoostID;
    public string SkinAnimName;
    public string Desc;
    public int PaymentType;
    public int Price;
}

public class IdolShapeInfoTable : IInfoTable 
{
	Dictionary<int , IdolShapeInfo> Datas;
    /// <summary>
    /// These indexes are built by Load and emptied by Clear.
    /// </summary>
    Dictionary<int, List<IdolShapeInfo>> SortedData = new Dictionary<int, List<IdolShapeInfo>>();
    /// <summary>
    /// Maps a GroupID to the single default-priced shape of that group.
    /// </summary>
    Dictionary<int, IdolShapeInfo> DefaultShape = new Dictionary<int, IdolShapeInfo>();

    public IdolShapeInfoTable(string fileName)
	{
		Load (fileName);
	}
	public bool Load(string fileName)
	{		
		TextAsset textAsset = Resources.Load (fileName) as TextAsset;

		if(textAsset == null){
			Debug.LogErrorFormat ("error to load: cannot find {0}",fileName);
			return false;
		}
		
		Datas = JsonConvert.DeserializeObject<Dictionary<int, IdolShapeInfo>> (textAsset.text);

        if (Datas == null){
			Debug.LogErrorFormat ("error to load {0}",fileName );
            // Returning here skips building the indexes, so they keep whatever they held before.
            return false;
        }

        foreach (KeyValuePair<int, IdolShapeInfo> pair in Datas)
        {
            if(pair.Value.Price == Constants.DefaultIdolShapePrice)
            {
                // Dictionary.Add throws on a repeated key, so the data may hold at most one
                // default-priced row per GroupID. A second Load without Clear in between throws
                // here as well.
                DefaultShape.Add(pair.Value.GroupID, pair.Value);
                continue;
            }

            // Non-default rows are appended to their group's list in enumeration order, and the
            // list is created the first time a group is seen.
            if (!SortedData.ContainsKey(pair.Value.GroupID))
            {
                SortedData.Add(pair.Value.GroupID, new List<IdolShapeInfo>());
                SortedData[pair.Value.GroupID].Add(pair.Value);
            }
            else
            {
                SortedData[pair.Value.GroupID].Add(pair.Value);
            }
        }
        return Datas != null;

	}

    public IdolShapeInfo getShapeDefault(int groupID)
    {
        return DefaultShape.ContainsKey(groupID) ? DefaultShape[groupID] : null;
    }

    public int getShapeDefaultID(int groupID)
    {
        // Gives Constants.InvalidID when the group has no default shape.
        return DefaultShape.ContainsKey(groupID) ? DefaultShape[groupID].ID : Constants.InvalidID;
    }
	
	public int GetCount()
	{
		return null == Datas ? 0 : Datas.Count;
	}

	/// <summary>
	/// Builds a new list on each call: the default shape, if any, then the group's other shapes.
	/// For example, group 3 with default A and others B and C gives [A, B, C]. An unknown group
	/// gives an empty list, never null.
	/// </summary>
	public List<IdolShapeInfo> GetShape(int groupID)
	{
        List<IdolShapeInfo> returnData = new List<IdolShapeInfo>();

        IdolShapeInfo defData = getShapeDefault(groupID);
        if (defData != null)
            returnData.Add(defData);

        if (SortedData.ContainsKey(groupID) && SortedData[groupID] != null && SortedData[groupID].Count > 0)
        {
            for (int i = 0; i < SortedData[groupID].Count; ++i)
            {
                returnData.Add(SortedData[groupID][i]);
            }
        }
        return returnData;
	}
	public baseInfo GetData(int key)
	{
		if(null == Datas)
			return null;

		return Datas.ContainsKey (key) ? Datas [key] : null;
        
        }

	public void Clear()
	{
		if(null != Datas)
			Datas.Clear ();
		SortedData.Clear ();
		DefaultShape.Clear ();
	}
	public void DebugPrint()
	{
		if(null != Datas){
			foreach(KeyValuePair<int,IdolShapeInfo> pair in Datas){
				Debug.LogFormat ("IdolSkinInfo {0}: {1}, {2}, {3} , {4}, {5}, {6}, {7}, {8}, {9}, {10}, {11} {12}", pair.Key, pair.Value.ID, pair.Value.GroupID, pair.Value.ResIconName, pair.Value.ResName, pair.Value.ResRoomName, pair.Value.BoardResName, pair.Value.BannerResName, pair.Value.BoostID, pair.Value.SkinAnimName, pair.Value.Desc, pair.Value.PaymentType, pair.Value.Price);
			}
		}		
	}
}
