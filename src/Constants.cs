using UnityEngine;

/// <summary>
/// Fixed values of the game: resource paths, scene object names, sizes and the invalid markers.
/// </summary>
public class Constants
{
    // Invalid markers
    public const int InvalidID = -1;
    public const int InvalidLevel = -1;
    public const int InvalidFloor = 0;
    public const float InvalidTime = -1f;
    public const double InvalidProfit = 0.0;
    public const int InvalidAppConfig = -1;
    public const float InvalidBalanceFactor = -1f;
    public static readonly Vector3 InvalidNPCPos = new Vector3(-10000f, -10000f, 0f);

    // Floors: regular floors are 1 to DefaultFloor - 1, AllFloor marks a boost for every floor.
    public const int AllFloor = -1;
    public const int DefaultFloor = 9;
    public const int SpecialFloorRoof = 100;
    public const int SpecialFloorIdolRoom = 101;
    public const int SpecialFloorUnderGround = 102;
    public const int SpecialFloorLobby = 103;
    public const float CloseGainerTime = -1f;

    // World sizes of a floor (units)
    public const float FloorHeight = 3.2f;
    public const float FloorLobbyHeight = 3.2f;
    public const float FloorUIHeight = 0.8f;

    // Roaming reward characters: FloorNum 0 walks across the screen instead of along a floor.
    public const int ScreenSpaceRewardNPC = 0;
    public const int ResolutionX = 720;
    public const float EventNPCMaxWidth = 100f;
    public const float EventNPCMinY = -300f;
    public const float EventNPCMaxY = 300f;

    // Scene object names
    public const string FloorRootName = "FloorRoot";
    public const string UIRoot = "UI Root";

    // Prefabs
    public const string PrefabFloor = "Prefabs/Floor";
    public const string PrefabUIFloorType1 = "Prefabs/UI/FloorUIType1";
    public const string PrefixIdol = "Prefabs/Idol/";
    public const string PrefixNPC = "Prefabs/NPC/";
    public const string PrefixVIP = "Prefabs/VIP/";
    public const string PrefixAdvisor = "Prefabs/Advisor/";

    // Sprites
    public const string FloorPath = "Sprites/Floor/";
    public const string PrefixIdolRoom = "Sprites/IdolRoom/";
    public const string PrefixBizGradeIcon = "Sprites/BizGrade/";
    public const string BuildingPath = "Sprites/Building/";
    public const string BuildingRoofKey = "/Roof";
    public const string BuildingFloorKey = "/Floor";
    public const string BuildingLobbyKey = "/Lobby";

    // Effect prefabs made by EffResHolder
    public const string EffCharSpawn = "Effects/CharSpawn";
    public const string EffManuallGain = "Effects/ManualGain";
    public const string EffTwinkle = "Effects/Twinkle";
    public const string EffUpgrade = "Effects/Upgrade";
    public const string EffRewardNPCCoin = "Effects/RewardNPCCoin";
    public const string EffRewardNPCPOP = "Effects/RewardNPCPOP";
    public const string EffOffLineReward = "Effects/OfflineReward";

    // UI
    public const string IconMoney = "icon_money";
    public const string IconDiamond = "icon_crystal";
    public const string IconPOP = "icon_pop";
    public const string MoneyPrefix = "$";
    public const string MaxLevelNotice = "MAX";
    public const float VipElementWinInitX = 0f;
    public const float VipElementWinHeight = 150f;

    // Game rules
    public const int AdvisorMaxLevel = 5;
    public const int DefaultIdolShapePrice = 0;
    public const double TimeBoostRate = 2.0;

    // Seconds
    public const float PauseDelay = 300f;
    public const float WeeklyRankingDelay = 60f;
}
