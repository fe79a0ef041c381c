/*
 * Persists game progress as one binary file in Unity's persistent data path. Save copies values
 * from a Building's stats, its NPC manager's VIPs and its floors into the shared static SaveData
 * record, then writes it with BinaryFormatter. Load reads the file back through a binder that
 * admits only SaveData and a few generic collection types, replaces data with the result and fills
 * in null collections. ClearSaveData deletes the file but leaves data in memory untouched. Save,
 * Load and ClearSaveData each build the path from the same file name, so a rename must reach all
 * three.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using System.IO;

/// <summary>
/// BinaryFormatter creates this object without running the constructor or field initializers, so
/// the defaults here apply only to a SaveData made with new, not to one read from a file.
/// </summary>
[Serializable]
public class SaveData
{
    public string NickName = string.Empty;
    public int    NowBuilding = 1;
    public double POP;
    public Dictionary<int, int>      Advisors = new Dictionary<int, int>();
    /// <summary>
    /// Floor key to that floor's level.
    /// </summary>
    public Dictionary<int, int>      Floors = new Dictionary<int, int>();
    /// <summary>
    /// Keyed by VIP ID, not by floor, with the VIP's level as the value.
    /// </summary>
    public Dictionary<int, int>      Vips = new Dictionary<int, int>();
    /// <summary>
    /// Floor key to its gainer's remaining time, or Constants.CloseGainerTime for a floor that is
    /// neither Open nor ReadyToGain.
    /// </summary>
    public Dictionary<int, float>    FloorsRemainTime = new Dictionary<int, float>();
    public List<int>                 HaveSkinID = new List<int>();
    public List<int>                 BuyRewardNPCID = new List<int>();
    public List<int>                 BuyBoostShopInfoID = new List<int>();
    public int    IdolID = Constants.InvalidID;
    public int    NowIdolSkinID = Constants.InvalidID;
    public int    BizGrade = 1; // 창업 등급
    public double Money;
    public double TotalRevenue;
    public double Diamond;

    public int    Language = 0;
    public bool   Sound = true;
    /// <summary>
    /// DateTime ticks in UTC. Save stamps it again just before writing, so a loaded file holds the
    /// time of its last save.
    /// </summary>
    public long   LastPlayedTime = DateTime.UtcNow.Ticks;
    public float  TimeBoostAmountMulti = 0.0f;
    public int    LastWeekNum = 0;
    public bool ReceivedReward = true;
    public long StarterPackEndTicks;
    public bool WriteReview = false;

    public long LastLoginTicks;  //출석
    public int LoginCount;
    


    public SaveData() { }
    /// <summary>
    /// LastLoginTicks and LoginCount are kept.
    /// </summary>
    public void Clear()
    {
        this.NickName = string.Empty;
        this.POP = 0;
        this.Advisors.Clear();
        this.Floors.Clear();
        this.Vips.Clear();
        this.FloorsRemainTime.Clear();
        this.BuyBoostShopInfoID.Clear();
        this.NowBuilding = 1;
        this.BizGrade = 1;

        this.Money = 0;
        this.TotalRevenue = 0;
        this.Diamond = 0;
        this.IdolID = Constants.InvalidID;
        this.NowIdolSkinID = Constants.InvalidID;
        this.Language = 0;
        this.Sound = true;
        this.HaveSkinID.Clear();
        this.BuyRewardNPCID.Clear();
        // Restamped with the current time rather than zeroed.
        this.LastPlayedTime = DateTime.UtcNow.Ticks;
        this.TimeBoostAmountMulti = 0.0f;
        this.LastWeekNum = 0;
        this.ReceivedReward = true;
        this.StarterPackEndTicks = 0;
        this.WriteReview = false;
    }
}
public static class SaveGameData
{
    /// <summary>
    /// Save fills this object in place, while Load assigns a new one, so a reference taken before
    /// Load does not see the loaded values.
    /// </summary>
    public  static SaveData data = new SaveData();

    /// <summary>
    /// Used only by Load; Save writes with a formatter that has no binder.
    /// </summary>
    private sealed class SaveDataBinder : SerializationBinder
    {
        /// <summary>
        /// KeyValuePair and the comparer types are listed because a serialized Dictionary stores
        /// its entries as key-value pairs together with its equality comparer.
        /// </summary>
        private static readonly string[] AllowedGenericTypes =
        {
            "System.Collections.Generic.Dictionary`2",
            "System.Collections.Generic.List`1",
            "System.Collections.Generic.KeyValuePair`2",
            "System.Collections.Generic.GenericEqualityComparer`1",
            "System.Collections.Generic.ObjectEqualityComparer`1",
            "System.Collections.Generic.EqualityComparer`1",
        };

        /// <summary>
        /// Returns SaveData for its exact full name. For an mscorlib type starting with a listed
        /// generic name it returns null, which leaves the formatter to resolve that type itself;
        /// any other type stops deserialization with SerializationException. The test is by prefix,
        /// so a closed name such as Dictionary`2[[System.Int32,...],[System.Int32,...]] matches the
        /// Dictionary`2 entry.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(SaveData).FullName)
            {
                return typeof(SaveData);
            }
            if (assemblyName != null && assemblyName.StartsWith("mscorlib", StringComparison.Ordinal) && typeName != null)
            {
                for (int i = 0; i < AllowedGenericTypes.Length; i++)
                {
                    if (typeName.StartsWith(AllowedGenericTypes[i], StringComparison.Ordinal))
                    {
                        return null;
                    }
                }
            }
            throw new SerializationException("unexpected type in save data: " + typeName);
        }
    }

    /// <summary>
    /// Writes nothing without a building or with an empty nickname. Otherwise data is cleared and
    /// rebuilt from the building, so of its old contents only LastLoginTicks and LoginCount carry
    /// over.
    /// </summary>
    public static void Save(Building building)
    {
        if (building == null)
        {
            UnityEngine.Debug.Log("building is null");
            return ;
        }
        
        if (String.IsNullOrEmpty(building.Stat.Nickname))
        {
            UnityEngine.Debug.Log("invalid nick name name");
            return;
        }

        data.Clear();
        data.Money = building.Stat.GetMoney(MoneyType.Money);
        data.Diamond = building.Stat.GetMoney(MoneyType.Diamond);
        data.IdolID = building.Stat.IdolID;
        data.NowIdolSkinID = building.Stat.NowIdolSkinID;
        data.BizGrade = building.Stat.BizGrade;
        data.TotalRevenue = building.Stat.GetMoney(MoneyType.TotalRevenue);
        data.NowBuilding = building.Stat.NowBuilding;
        data.NickName = building.Stat.Nickname;
        data.POP = building.Stat.POP;
        data.Language = (int)building.Stat.Language;
        data.Sound = building.Stat.EnableSound;
        data.TimeBoostAmountMulti = building.Stat.TimeBoostAmountMulti;
        data.LastWeekNum = building.Stat.LastWeekNum;
        data.ReceivedReward = building.Stat.ReceivedReward;
        data.StarterPackEndTicks = building.Stat.StarterPackEndTicks;
        data.WriteReview = building.Stat.WriteReview;

        if (data.HaveSkinID == null)
        {
            data.HaveSkinID = new List<int>();
        }
        if (data.BuyRewardNPCID == null)
        {
            data.BuyRewardNPCID = new List<int>();
        }

        // Each list is appended to one that Clear emptied, so the saved list equals the stat's
        // list; a null or empty list saves no entries.
        List<int> idList = building.Stat.GetHaveSkinsID();
        if (idList != null && idList.Count > 0)
        {
            for (int i = 0; i < idList.Count; i++)
            {
                data.HaveSkinID.Add(idList[i]);
            }
        }
        List<int> rewardList = building.Stat.GetBuyRewardNPCID();
        if (rewardList != null && rewardList.Count > 0)
        {
            for (int i = 0; i < rewardList.Count; i++)
            {
                data.BuyRewardNPCID.Add(rewardList[i]);
            }
        }
        List<int> boostShopInfoList = building.Stat.GetBuyBoostShopInfoID();
        if (boostShopInfoList != null && boostShopInfoList.Count > 0)
        {
            for (int i = 0; i < boostShopInfoList.Count; i++)
            {
                data.BuyBoostShopInfoID.Add(boostShopInfoList[i]);
            }
        }
        
        Dictionary<int, int> advisorIDs = building.Stat.GetAdvisorsID();
        if (advisorIDs != null && advisorIDs.Count > 0)
        {
            foreach (var item in advisorIDs)
            {
                if (!data.Advisors.ContainsKey(item.Key))
                {
                    data.Advisors.Add(item.Key, item.Value);
                }
                else
                {
                    data.Advisors[item.Key] = item.Value;
                }
            }
        }
        

        // VIPs come from the live NPC manager. When two floors hold VIPs with the same ID, the one
        // enumerated last sets the saved level.
        Dictionary<int, VIP> vips = building.NPCsManager.GetAllVIPs();
        if (vips != null && vips.Count > 0)
        {
            
            foreach (var item in vips)
            {
                if (!data.Vips.ContainsKey(item.Value.ID))
                {
                    data.Vips.Add(item.Value.ID, item.Value.Level);
                }
                else
                {
                    data.Vips[item.Value.ID] = item.Value.Level;
                }
            }
            
        }

        // floor data save
        var floorEnumerator = building.GetFloorEnumerator();
        while (floorEnumerator.MoveNext())
        {
            var item = floorEnumerator.Current;
            if (!data.Floors.ContainsKey(item.Key))
            {
                data.Floors.Add(item.Key, item.Value.Level);
            }
            else
            {
                data.Floors[item.Key] = item.Value.Level;
            }

            // Floors that are neither Open nor ReadyToGain save Constants.CloseGainerTime, and
            // their Gainer is not read.
            float remainTime = Constants.CloseGainerTime;
            if (item.Value.State == FloorState.Open || item.Value.State == FloorState.ReadyToGain)
            {
                remainTime = item.Value.Gainer.RemainTime;
            }

            if (!data.FloorsRemainTime.ContainsKey(item.Key))
            {
                data.FloorsRemainTime.Add(item.Key, remainTime);
            }
            else
            {
                data.FloorsRemainTime[item.Key] = remainTime;
            }
        }

        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = null; ;
        try
        {
            // File.Create truncates an existing file. Only IOException is caught, so a
            // serialization error propagates to the caller after finally closes the file.
            file = File.Create(System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "gri.dat"));
            data.LastPlayedTime = DateTime.UtcNow.Ticks;
            bf.Serialize(file, data);
        }
        catch (IOException e)
        {
            UnityEngine.Debug.LogWarningFormat("{0}: {1}", e.Message, e.StackTrace);
        }
        finally
        {
            if (file != null)
                file.Close();
        }
        UnityEngine.Debug.Log("save finish--");
    }


    /// <summary>
    /// Returns true when the file exists and was read. If reading it failed with an IOException,
    /// false is returned and data keeps its earlier contents.
    /// </summary>
    public static bool Load()
    {
        if (File.Exists(System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "gri.dat")))
        {
            // File.Open sits outside the try, so an IOException while opening reaches the caller
            // instead of the catch below.
            FileStream file = File.Open(System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "gri.dat"), FileMode.Open);
            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                // A file naming any type the binder refuses fails with SerializationException,
                // which the IOException catch doesn't handle, so it propagates after finally
                // closes the file. The cast below throws InvalidCastException if the root object
                // isn't a SaveData.
                bf.Binder = new SaveDataBinder();
                data = (SaveData)bf.Deserialize(file);
            }
            catch (IOException e)
            {
                UnityEngine.Debug.LogWarningFormat("{0}: {1}", e.Message, e.StackTrace);
                return false;
            }
            finally
            {
                file.Close();
            }
            UnityEngine.Debug.Log("load finish--");

            // Collections missing from older or partial files are replaced with empty ones so
            // callers can use them without null checks.
            if (data.Advisors == null)
            {
                data.Advisors = new Dictionary<int, int>();
            }
            if (data.Floors == null)
            {
                data.Floors = new Dictionary<int, int>();
            }
            if (data.Vips == null)
            {
                data.Vips = new Dictionary<int, int>();
            }
            if (data.FloorsRemainTime == null)
            {
                data.FloorsRemainTime = new Dictionary<int, float>();
            }
            if (data.HaveSkinID == null)
            {
                data.HaveSkinID = new List<int>();
            }
            if (data.BuyBoostShopInfoID == null)
            {
                data.BuyBoostShopInfoID = new List<int>();
            }
            if (data.BuyRewardNPCID == null)
            {
                data.BuyRewardNPCID = new List<int>();
            }
            return true;
        }
        UnityEngine.Debug.Log("load finish-- failed");
        return false;
    }


    /// <summary>
    /// Only the file is removed; data keeps its in-memory values.
    /// </summary>
    public static void ClearSaveData()
    {
        if (File.Exists(System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "gri.dat")))
        {
            File.Delete(System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "gri.dat"));
            UnityEngine.Debug.Log("clear savedata finish--");
        }
    }

    /// <summary>
    /// Returns -1 when data has been set to null, since data is a public field any code can
    /// reassign.
    /// </summary>
    public static long GetLastPlayUTCTime()
    {
        if (data == null)
            return -1;
        return data.LastPlayedTime;
    }

}
