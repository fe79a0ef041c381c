/*
 * Reads a single project settings object from a JSON text asset in Resources, rather than a keyed
 * table, and exposes it as Setting.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;


public class ProjectSettingInfo
{
	public string Version { get; set; }
	public int VersionCode { get; set; }
	public string ReviewURL { get; set; }
}

public class ProjectSetting : IInfoTable
{
	public ProjectSettingInfo Setting { get; set; }

	public ProjectSetting(string fileName)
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

		Setting = JsonConvert.DeserializeObject<ProjectSettingInfo> (textAsset.text);

		return true;
	}

	public void Clear()
	{
	}

	public void DebugPrint()
	{
	}

	/// <summary>
	/// The table queries do not apply to this class: the count is always 0 and GetData always
	/// returns null, so callers read Setting instead.
	/// </summary>
	public int GetCount()
	{
		return 0;
	}

	public baseInfo GetData(int key)
	{
		return null;
	}
}
