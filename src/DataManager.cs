/*
 * Builds and holds the static data tables, each under a TableDataID, and exposes typed lookups
 * over them. Init must run before any lookup: it constructs each table, and each constructor loads
 * its Resources JSON at once. Accessors fetch a table through GetTable, cast it to its concrete
 * type and forward the query. When the table is absent they return null, an empty string, 0 or a
 * fallback constant. Floor level tables are reached by first mapping a floor number to its
 * TableDataID.
 */
using System.Collections.Generic;

/// <summary>
/// Manager that holds the static datas are loaded from the resource granades.
/// </summary>
public class DataManager
{
    /// <summary>
    /// Filled only by Init; for IDs that Init does not add, each accessor takes its not-found path.
    /// </summary>
    Dictionary<TableDataID, IInfoTable> TableDatas = new Dictionary<TableDataID, IInfoTable>();

    public DataManager()
    {

    }

    /// <summary>
    /// Dictionary.Add throws on a key already present, so a second Init call fails at the first
    /// table. A table whose asset fails to load is still registered and answers lookups with its
    /// own fallbacks.
    /// </summary>
    public void Init()
    {
        TableDatas.Add(TableDataID.VipInfo, new VipInfoTable("Tables/VIPInfoTable"));
        TableDatas.Add(TableDataID.VipGradeInfo, new VipGradeInfoTable("Tables/VIPGradeInfoTable"));
        TableDatas.Add(TableDataID.FloorInfo, new FloorInfoTable("Tables/FloorInfoTable"));
        TableDatas.Add(TableDataID.AdvisorInfo, new AdvisorInfoTable("Tables/AdvisorInfoTable"));
        TableDatas.Add(TableDataID.BoostInfo, new BoostInfoTable("Tables/BoostInfoTable"));
        TableDatas.Add(TableDataID.NPCInfo, new NPCInfoTable("Tables/NpcInfoTable"));
        TableDatas.Add(TableDataID.BuildingInfo, new BuildingInfoTable("Tables/BuildingInfoTable"));
        TableDatas.Add(TableDataID.EventNPCRewardInfo, new EventNPCRewardInfoTable("Tables/EventNPCRewardInfoTable"));
        TableDatas.Add(TableDataID.BizGradeInfo, new BizGradeInfoTable("Tables/BizGradeInfoTable"));
        TableDatas.Add(TableDataID.StoreGradeInfo, new StoreLevelInfoTable("Tables/StoreGradeInfoTable"));
        TableDatas.Add(TableDataID.IdolGroupInfo, new IdolGroupInfoTable("Tables/IdolGroupInfoTable"));
        TableDatas.Add(TableDataID.IdolShapeInfo, new IdolShapeInfoTable("Tables/IdolShapeInfoTable"));
        TableDatas.Add(TableDataID.ShopInfo, new ShopInfoTable("Tables/ShopTable"));
        TableDatas.Add(TableDataID.PackageInfo, new PackageInfoTable("Tables/PackageTable"));
        TableDatas.Add(TableDataID.TierInfo, new TierInfoTable("Tables/TierInfoTable"));
        TableDatas.Add(TableDataID.AppConfigInfo, new AppConfigInfoTable("Tables/AppConfigInfoTable"));
        TableDatas.Add(TableDataID.BalanceFactorInfo, new BalanceFactorInfoTable("Tables/BalanceFactorInfoTable"));
        TableDatas.Add(TableDataID.StringInfo, new StringInfoTable("Tables/StringTable"));
        TableDatas.Add(TableDataID.RankingRewardInfo, new RankingRewardInfoTable("Tables/RankingRewardInfoTable"));
        TableDatas.Add(TableDataID.ProjectSetting, new ProjectSetting("Tables/ProjectSetting"));

        // Floors 1 to 8 each get their own FloorGradeInfoTable instance, loaded from a separate
        // asset.
        TableDatas.Add(TableDataID.F1LevelInfo, new FloorGradeInfoTable("Tables/Floor1LevelInfoTable"));
        TableDatas.Add(TableDataID.F2LevelInfo, new FloorGradeInfoTable("Tables/Floor2LevelInfoTable"));
        TableDatas.Add(TableDataID.F3LevelInfo, new FloorGradeInfoTable("Tables/Floor3LevelInfoTable"));
        TableDatas.Add(TableDataID.F4LevelInfo, new FloorGradeInfoTable("Tables/Floor4LevelInfoTable"));
        TableDatas.Add(TableDataID.F5LevelInfo, new FloorGradeInfoTable("Tables/Floor5LevelInfoTable"));
        TableDatas.Add(TableDataID.F6LevelInfo, new FloorGradeInfoTable("Tables/Floor6LevelInfoTable"));
        TableDatas.Add(TableDataID.F7LevelInfo, new FloorGradeInfoTable("Tables/Floor7LevelInfoTable"));
        TableDatas.Add(TableDataID.F8LevelInfo, new FloorGradeInfoTable("Tables/Floor8LevelInfoTable"));
    }

    /// <summary>
    /// Returns 0 both for an unregistered ID and for a registered but empty table.
    /// </summary>
    public int GetCount(TableDataID ID)
    {
        if (!TableDatas.ContainsKey(ID)) return 0;
        return TableDatas[ID].GetCount();
    }

    public string GetStrInfoText(int ID, LanguageType type)
    {
        // The as-cast yields null if another type is registered under StringInfo, which is then
        // handled like a missing table.
        StringInfoTable table = GetTable(TableDataID.StringInfo) as StringInfoTable;
        if (table == null) return string.Empty;
        return table.GetData(ID, type);
    }

    public IInfoTable GetTable(TableDataID ID)
    {
        if (!TableDatas.ContainsKey(ID)) return null;
        return TableDatas[ID];
    }

    public float GetBalanceFactorInfo(string key)
    {
        BalanceFactorInfoTable table = GetTable(TableDataID.BalanceFactorInfo) as BalanceFactorInfoTable;
        if (table == null) return 0f;
        // A missing table gives 0f, while a missing key gives Constants.InvalidBalanceFactor from
        // the table.
        return table.GetData(key);
    }

    public baseInfo GetData(TableDataID ID, int key)
    {
        if (!TableDatas.ContainsKey(ID)) return null;

        // Forwards to the table's integer GetData, so the string-keyed AppConfigInfoTable and
        // BalanceFactorInfoTable return null here.
        return TableDatas[ID].GetData(key);
    }

    public baseInfo GetFloorGradeData(int floor, int level)
    {
        // The floor number is first mapped to a TableDataID; the level is then looked up against
        // that table's JSON keys.
        IInfoTable table = GetTable(GetFloorGradeID(floor));

        if (table == null)
        {
            return null;
        }

        return table.GetData(level);
    }

    /// <summary>
    /// Maps floors 1 to 9 to their level table IDs; any other number yields TableDataID.Max, which
    /// Init does not register, so GetFloorGradeData then returns null. Init registers only F1 to
    /// F8, so floor 9 also ends in null.
    /// </summary>
    public TableDataID GetFloorGradeID(int floor)
    {
        TableDataID dataID = TableDataID.Max;

        switch (floor)
        {
            case 1:
                dataID = TableDataID.F1LevelInfo;
                break;
            case 2:
                dataID = TableDataID.F2LevelInfo;
                break;
            case 3:
                dataID = TableDataID.F3LevelInfo;
                break;
            case 4:
                dataID = TableDataID.F4LevelInfo;
                break;
            case 5:
                dataID = TableDataID.F5LevelInfo;
                break;
            case 6:
                dataID = TableDataID.F6LevelInfo;
                break;
            case 7:
                dataID = TableDataID.F7LevelInfo;
                break;
            case 8:
                dataID = TableDataID.F8LevelInfo;
                break;
            case 9:
                dataID = TableDataID.F9LevelInfo;
                break;
        }

        return dataID;
    }

    public baseInfo GetNPCInfo(int floor, int floorLevel)
    {
        IInfoTable table = GetTable(TableDataID.NPCInfo);

        if (table == null)
        {
            return null;
        }

        // A direct cast: unlike the as-casts above, a wrongly typed table here throws
        // InvalidCastException instead of returning null, as do the casts in the accessors below.
        NPCInfoTable infoTable = (NPCInfoTable)table;
        return infoTable.GetData(floor, floorLevel);
    }

    public baseInfo FindVIPbyFloor(int floor)
    {
        IInfoTable table = GetTable(TableDataID.VipInfo);

        if (table == null)
        {
            return null;
        }

        VipInfoTable vipInfo = (VipInfoTable)table;
        return vipInfo.GetDataByFloor(floor);
    }

    public baseInfo GetVIPGradeData(int vipID, int level)
    {
        IInfoTable table = GetTable(TableDataID.VipGradeInfo);

        if (table == null)
        {
            return null;
        }

        VipGradeInfoTable vipGradeTable = (VipGradeInfoTable)table;
        return vipGradeTable.GetData(vipID, level);
    }

    public baseInfo GetAdvisorData(int floorNum, int level)
    {
        IInfoTable table = GetTable(TableDataID.AdvisorInfo);

        if (table == null)
        {
            return null;
        }

        AdvisorInfoTable advisorTable = (AdvisorInfoTable)table;
        return advisorTable.GetData(floorNum, level);
    }

    public baseInfo GetFameGradeData(int fameID, int level)
    {
        // Returns null unless a table is registered under FameGradeInfo.
        IInfoTable table = GetTable(TableDataID.FameGradeInfo);

        if (table == null)
        {
            return null;
        }

        FameGradeInfoTable fameGradeTable = (FameGradeInfoTable)table;
        // FameGradeInfoTable scans all rows for the first with this FameID and Level.
        return fameGradeTable.GetData(fameID, level);
    }

    public int GetConfigInfo(string configKey)
    {
        IInfoTable table = GetTable(TableDataID.AppConfigInfo);

        if (table == null)
        {
            // A missing table and a missing key both yield Constants.InvalidAppConfig, so callers
            // cannot tell them apart.
            return Constants.InvalidAppConfig;
        }

        AppConfigInfoTable configTable = (AppConfigInfoTable)table;
        return configTable.GetData(configKey);
    }
}
