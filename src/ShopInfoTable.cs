/*
 * Loads shop item rows from a JSON text asset in Resources into a public map keyed by the JSON
 * object's integer property names. The constructor calls Load and discards its result. On a
 * missing asset or a null document Datas stays null, so GetCount gives 0 and both lookups give
 * null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class ShopInfo : baseInfo
{
	public int ID;
	public int Category;
	public int ItemType;
	public string ItemName;
	public int ItemNameStringKey;
	public int ItemDescStringKey;
	public int ItemAmount;
	public int ItemValue;
	public string ItemIconName;
	public int PaymentType;
	public double Price;
	public int PriceTier;
	public string IOS_ProductID;
	public string AOS_ProductID;
}

public class ShopInfoTable : IInfoTable
{
	public Dictionary<int, ShopInfo> Datas;

	public ShopInfoTable(string fileName)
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

		Datas = JsonConvert.DeserializeObject<Dictionary<int, ShopInfo>> (textAsset.text);

		if(Datas == null){
			Debug.LogErrorFormat ("error to load {0}",fileName );
		}

		return Datas != null;
	}

	public void Clear()
	{
		if (null == Datas)
			return;

		Datas.Clear ();
	}

	public int GetCount()
	{
		return null == Datas ? 0 : Datas.Count;
	}

	public baseInfo GetData(int key)
	{
		if(null == Datas)
			return null;

		return Datas.ContainsKey (key) ? Datas[key] : null;
	}

	/// <summary>
	/// A typed version of GetData that spares callers a cast from baseInfo, with the same null
	/// results.
	/// </summary>
	public ShopInfo GetShopInfo(int key)
	{
		if(null == Datas)
			return null;

		return Datas.ContainsKey (key) ? Datas[key] : null;

	}

	public void DebugPrint()
	{
		
	}
}
