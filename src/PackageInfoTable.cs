/*
 * Loads purchasable package rows from a JSON text asset in Resources, keyed by the JSON object's
 * integer property names. Datas is public, so callers may read or change it directly. The
 * constructor runs Load and ignores its result, which leaves Datas null on a failed load.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class PackageInfo : baseInfo
{
	public int ID;
	public string PackageName;
	public int PackageNameStringKey;
	public int PackageDescStringKey;
	public int PackageItem01_ID;
	public int PackageItem02_ID;
	public int PackageItem03_ID;
	public string PackageUIResName;
	public string PackageBannerName;
	public int PriceTier;
	public string IOS_ProductID;
	public string AOS_ProductID;
}

public class PackageInfoTable : IInfoTable
{
	public Dictionary<int, PackageInfo> Datas;

	public PackageInfoTable(string fileName)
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

		Datas = JsonConvert.DeserializeObject<Dictionary<int, PackageInfo>> (textAsset.text);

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
	/// Does the same lookup as GetData but is typed as PackageInfo, so callers need no cast.
	/// Returns null when the key is absent or nothing was loaded.
	/// </summary>
	public PackageInfo GetPackageInfo(int key)
	{
		if(null == Datas)
			return null;

		return Datas.ContainsKey (key) ? Datas[key] : null;

	}

	public void DebugPrint()
	{
		
	}
}
