/// <summary>
/// Maps window keys to the name strings passed to the UI manager, as in
/// owner.OpenWindow(WinNames.UpgradeContractWin). Lookups use the string value, not the field name,
/// and several values differ from their field names; for example, WeeklyRankingWin holds
/// "PopupRankingWin". UpgradeWin and UpgradeBizWin hold the same string, "UpgradeWin", so both keys
/// refer to one window name.
/// </summary>
public class WinNames
{

    public static string BuildingWin = "DummyBuildingWin";
    public static string TopHUD = "DummyHUD";
    public static string BotHUD = "BotHUD";



    public static string UpgradeWin = "UpgradeWin";
    public static string UpgradeContractWin = "UpgradeContractWin";


    public static string IdolSelectWin = "IdolSelectWin";
    public static string StaffWin = "StaffWin";
    public static string NicknameWin = "InputNicknameWin";

    public static string TowerWin = "TowerWin";
    public static string dbgBoostInfoWin = "DebugBoostInfoWin";
    public static string ManagementWin = "ManagementWin";
    public static string SupporterWin = "SupporterWin";


    public static string CommonBuyWin = "CommonBuyWin";
    public static string CommonMessageWin = "CommonMessageWin";
    public static string SettingWin = "PopupSettingWin";

    public static string WeeklyRankingWin = "PopupRankingWin";
    public static string OfflineRewardWin = "PopupOfflineRewardWin";
	public static string UpgradeBizWin = "UpgradeWin";
   
    public static string RewardNPCWin = "PopupEventNPCWin";

    public static string ShopWin = "ShopWin";
    public static string StarterPackWin = "PopupStarterPackWin";
    public static string TimeBoostWin = "PopupTimeBoostWin";
    public static string MoreGameWin = "MoregameWin";

    public static string RankingRewardWin = "PopupRankingRewardWin";

    public static string ExitWin = "ExitWin";


    public static string LoadingWin = "LoadingWin";

    public static string WebViewWin = "WebViewWin";
    public static string FullWebViewWin = "FullWebViewWin";

}
