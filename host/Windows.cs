// The start: the windows under the UI root of the main scene, one child per WinNames entry with its
// window class, and what their fields need beyond the blank objects the engine gives them.
using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

public static class Windows
{
    public static Dictionary<string, UIElement> Build(Transform uiRoot)
    {
        Dictionary<string, UIElement> wins = new Dictionary<string, UIElement>();
        // The building's floor panels are on screen from the start; the others open when asked.
        Add<DummyBuildingWin>(uiRoot, WinNames.BuildingWin, wins).gameObject.SetActive(true);
        Add<DummyHUD>(uiRoot, WinNames.TopHUD, wins);
        Add<BotHUDWin>(uiRoot, WinNames.BotHUD, wins);
        Add<UpgradeBizWin>(uiRoot, WinNames.UpgradeWin, wins);
        Add<UpgradeContractWin>(uiRoot, WinNames.UpgradeContractWin, wins);
        Add<IdolSelectWin>(uiRoot, WinNames.IdolSelectWin, wins);
        Add<StaffWin>(uiRoot, WinNames.StaffWin, wins);
        Add<InputNicknameWin>(uiRoot, WinNames.NicknameWin, wins);
        Add<TowerWin>(uiRoot, WinNames.TowerWin, wins);
        Add<DebugBoostInfoWin>(uiRoot, WinNames.dbgBoostInfoWin, wins);
        Add<ManagementWin>(uiRoot, WinNames.ManagementWin, wins);
        Add<SupporterWin>(uiRoot, WinNames.SupporterWin, wins);
        Add<CommonBuyWin>(uiRoot, WinNames.CommonBuyWin, wins);
        Add<CommonMessageWin>(uiRoot, WinNames.CommonMessageWin, wins);
        Add<SettingWin>(uiRoot, WinNames.SettingWin, wins);
        Add<WeeklyRankingWin>(uiRoot, WinNames.WeeklyRankingWin, wins);
        Add<OfflineRewardWin>(uiRoot, WinNames.OfflineRewardWin, wins);
        Add<RewardNPCWin>(uiRoot, WinNames.RewardNPCWin, wins);
        Add<ShopWin>(uiRoot, WinNames.ShopWin, wins);
        Add<StarterPackWin>(uiRoot, WinNames.StarterPackWin, wins);
        Add<TimeBoostWin>(uiRoot, WinNames.TimeBoostWin, wins);
        Add<MoregameWin>(uiRoot, WinNames.MoreGameWin, wins);
        Add<RankingRewardWin>(uiRoot, WinNames.RankingRewardWin, wins);
        Add<ExitWin>(uiRoot, WinNames.ExitWin, wins);
        Add<LoadingWin>(uiRoot, WinNames.LoadingWin, wins);
        Add<WebViewWin>(uiRoot, WinNames.WebViewWin, wins);
        Add<WebViewWin>(uiRoot, WinNames.FullWebViewWin, wins);

        BotHUD((BotHUDWin)wins[WinNames.BotHUD], wins);
        IdolSelect((IdolSelectWin)wins[WinNames.IdolSelectWin]);
        Staff((StaffWin)wins[WinNames.StaffWin]);
        Tower((TowerWin)wins[WinNames.TowerWin]);
        Management((ManagementWin)wins[WinNames.ManagementWin]);
        Supporter((SupporterWin)wins[WinNames.SupporterWin]);
        Shop((ShopWin)wins[WinNames.ShopWin]);
        CellTemplate<WeeklyRankingElementWin>(((WeeklyRankingWin)wins[WinNames.WeeklyRankingWin]).Grid);
        CellTemplate<MoregameElementWin>(((MoregameWin)wins[WinNames.MoreGameWin]).Grid);
        RankingReward((RankingRewardWin)wins[WinNames.RankingRewardWin]);
        // The contract animation's clips are not here: a controller without clips.
        ((UpgradeContractWin)wins[WinNames.UpgradeContractWin]).Animator.runtimeAnimatorController = new RuntimeAnimatorController();
        return wins;
    }

    static T Add<T>(Transform uiRoot, string name, Dictionary<string, UIElement> wins) where T : UIElement
    {
        T win = Child<T>(uiRoot, name);
        win.gameObject.SetActive(false);
        wins[name] = win;
        return win;
    }

    // The bottom bar slides its windows in: each tween sits on the window it moves.
    static void BotHUD(BotHUDWin hud, Dictionary<string, UIElement> wins)
    {
        hud.TweenMoreGameWin = SlideIn(wins[WinNames.MoreGameWin]);
        hud.TweenManagementWin = SlideIn(wins[WinNames.ManagementWin]);
        hud.TweenStaffWin = SlideIn(wins[WinNames.StaffWin]);
        hud.TweenSupporterWin = SlideIn(wins[WinNames.SupporterWin]);
        hud.TweenBuyBoostWin = hud.TweenMarketWin = SlideIn(wins[WinNames.ShopWin]);
    }

    // The window's own tween: it closes the window when it has played back (FinishTweener).
    static UITweener SlideIn(UIElement win)
    {
        win.Tweener = win.gameObject.AddComponent<TweenPosition>();
        win.Tweener.AddOnFinished(new EventDelegate.Callback(win.FinishTweener));
        return win.Tweener;
    }

    static void IdolSelect(IdolSelectWin win)
    {
        CellTemplate<IdolSelectElementWin>(win.Grid);
    }

    // Manager rows and advisor rows are made from two row prefabs, each tab with its grid and root.
    static void Staff(StaffWin win)
    {
        win.ElementGOs.Add((GameObject)Resources.Load(Prefabs.StaffManagerElement));
        win.ElementGOs.Add((GameObject)Resources.Load(Prefabs.StaffAdvisorElement));
        win.Grids.Add(Child(win, "VIPGrid").transform);
        win.Grids.Add(Child(win, "AdvisorGrid").transform);
        win.RootNodes.Add(Child(win, "VIPRoot"));
        win.RootNodes.Add(Child(win, "AdvisorRoot"));
        // The quick-buy panel (manager tab only) and each tab's description sit under their roots.
        Nest(win, "QuickRoot", "QuickName", "QuickDesc", "QuickButton", "QuickbuyTitle", "QuickbuyDesc");
        Nest(win, "QuickButton", "QuickButtonMoney", "QuickButtonDigit");
        Reparent(win.StaffDescBig.transform, win.RootNodes[0].transform);
        Reparent(win.StaffDescSmall.transform, win.RootNodes[0].transform);
        Reparent(win.AdvisorDesc.transform, win.RootNodes[1].transform);
        Tabs(win, 1, new[] { "VIPToggle", "AdvisorToggle" }, win.ShowVIPUpgrade, win.ShowAdvisorUpgrade);
        win.Grids[1].gameObject.SetActive(false);
        win.RootNodes[1].SetActive(false);
    }

    static void Tower(TowerWin win)
    {
        Set(win, "ElementWin", (GameObject)Resources.Load(Prefabs.TowerElement));
    }

    static void Management(ManagementWin win)
    {
        CellTemplate<IdolSkinElementWin>(win.skinPanel.Grid);
        CellTemplate<IdolPetElementWin>(win.petPanel.Grid);
        Tabs(win, 2, new[] { "InfoToggle", "SkinToggle", "PetToggle" },
            win.OnInfoToggleChanged, win.OnSkinToggleChanged, win.OnPetToggleChanged);
        win.skinPanel.gameObject.SetActive(false);
        win.petPanel.gameObject.SetActive(false);
    }

    static void Supporter(SupporterWin win)
    {
        CellTemplate<SupportFanElementWin>(win.SpecialFanPanel.Grid);
        CellTemplate<SupportTruckElementWin>(win.FoodTruckPanel.Grid);
        Tabs(win, 3, new[] { "SpecialFanToggle", "FoodTruckToggle" }, win.OnSpecialFanToggleChanged, win.OnFoodTruckToggleChanged);
        win.FoodTruckPanel.gameObject.SetActive(false);
    }

    // The shop's tabs are the toggles SelectTab sets, each wired to its handler; its lists have
    // two items a row.
    static void Shop(ShopWin win)
    {
        win.Toggles = Tabs(win, 4, new[] { "CrystalToggle", "TimeToggle", "BoostToggle" },
            win.OnCrystalToggleChanged, win.OnTimeToggleChanged, win.OnBoostToggleChanged);
        win.TimeShop.gameObject.SetActive(false);
        win.BoostShop.gameObject.SetActive(false);

        ShopRow(CellTemplate<ShopCrystalElementWin>(win.CrystalShop.Grid));
        ShopRow(CellTemplate<ShopTimeElementWin>(win.TimeShop.Grid));
        ShopRow(CellTemplate<ShopBoostElementWin>(win.BoostShop.Grid));
        Group(win.PackageShop, "StarterPack", win.PackageShop.transform);
        Group(win.PackageShop, "PremiumPack", win.PackageShop.transform);
    }

    static void ShopRow(Component row)
    {
        Group(row, "LeftItem", row.transform);
        Group(row, "RightItem", row.transform);
    }

    // One label pair per reward row of the ranking table.
    static void RankingReward(RankingRewardWin win)
    {
        int rows = Prefabs.TableRows("RankingRewardInfoTable").Count;
        Items<UILabel>(win, "RankingLabels", rows, win.transform);
        Items<UILabel>(win, "ChamsimLabels", rows, win.transform);
    }

    // The tab toggles of a window, one group, the first one on (its page is the one shown); tapping one
    // calls the window's handler for it.
    static UIToggle[] Tabs(Component win, int group, string[] names, params EventDelegate.Callback[] handlers)
    {
        UIToggle[] tabs = new UIToggle[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            tabs[i] = Child<UIToggle>(win, names[i]);
            tabs[i].group = group;
            EventDelegate.Add(tabs[i].onChange, handlers[i]);
        }
        tabs[0].Set(true, false);
        return tabs;
    }
}
