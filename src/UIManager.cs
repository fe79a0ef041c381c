/*
 * Registers every UIElement under the manager's hierarchy by GameObject name, builds the shared
 * UIController, and opens, closes and tracks windows by name. OpenedWindows works as a stack for
 * the Escape key: Update closes the newest shown window, or opens the exit window when none are
 * tracked. Update also calls Refresh on every cached child each frame. Init must run first because
 * it creates the controller the other methods use; the rest covers save and load, language
 * switching, business-grade prompts and debug commands.
 */
#define USE_BG_UPDATE_NAME_SWITCH

using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using System;
using UniLinq;

public class UIManager : UIElement {
    public Transform EventNPCSceneRoot;
    public List<UIElement> cacheChild;
    private List<UIElement> _openedWindows;
    /// <summary>
    /// Created lazily so callers never get a null list; if the setter assigns null, the next get
    /// replaces it with an empty list.
    /// </summary>
    public List<UIElement> OpenedWindows
    {
        get
        {
            if (_openedWindows == null)
            {
                _openedWindows = new List<UIElement>();
            }

            return _openedWindows;
        }
        set { _openedWindows = value; }
    }

    public List<Transform> iPadScaleChild;

    /// <summary>
    /// Window lookup keyed by GameObject name; the first element registered under a name keeps it.
    /// </summary>
    Dictionary<string, UIElement> windows = new Dictionary<string, UIElement>();
    
    /// <summary>
    /// Floor windows added through AddFloorWins, kept so they also receive language changes.
    /// </summary>
    protected List<DummyFloorWin> floorWins = new List<DummyFloorWin> ();
    
    public UIManager()
    {

    }

    /// <summary>
    /// 매니저 시스템 초기화, currentBuilding에 ref를 넘기는 용도로 쓰자
    /// </summary>
    /// <param name="gameMain"></param>
    public void Init(GameMain gameMain)
    {
        controller = new UIController(gameMain, this);
        // The true argument includes inactive children, so hidden windows are registered too.
        UIElement[] children = this.gameObject.GetComponentsInChildren<UIElement>(true);

        if (children != null)
        {
            for (int i = 0; i < children.Length; i++)
            {
                if (children[i] != this.gameObject && !windows.ContainsKey(children[i].gameObject.name)) {
					windows.Add(children[i].gameObject.name, children[i]);
					
					// Each child is set active for its Init and then set back to the
					// active-in-hierarchy value read before.
					bool showState = children[i].gameObject.activeInHierarchy;
						children[i].gameObject.SetActive(true);

						children[i].Init(this);
						children[i].SetName(children[i].gameObject.name);
						cacheChild.Add(children[i]);
						if (!windows.ContainsKey(children[i].gameObject.name))
	                        windows.Add(children[i].gameObject.name, children[i]);
					
						children[i].gameObject.SetActive(showState);
				}
            }
        }
        
        if(EventNPCSceneRoot==null)
            Debug.LogWarning("event npc scene root error");
    }

    public UIController GetController()
    {
        return controller;
    }

    public void Update()
    {
        // Refresh runs on every cached child each frame, whether shown or not.
        if (cacheChild != null && cacheChild.Count >= 0) {
            for (int i = 0; i < cacheChild.Count; i++) {
                cacheChild[i].Refresh();
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape)) {
            // Escape pops the most recent tracked window; if that window is not currently shown
            // the key does nothing and the entry stays in the list.
            UIElement lastWin = OpenedWindows.LastOrDefault();

            if (OpenedWindows.Count > 0) {
                if (lastWin == null) {
                    return;
                }
                if (lastWin.IsShow () == false) {
                    return;
                }

                // Removed before Hide, so Hide's own removal finds nothing more to remove.
                OpenedWindows.Remove(lastWin);
                lastWin.Hide();
            }
            else {
                // 모든 창이 닫혀있을 때는 게임 종료 창을 띄운다.
                OpenWindow(WinNames.ExitWin);
            }
        }
    }

    public override void Refresh()
    {

    }

    public void SaveGame()
    {
        SaveGameData.Save(controller.GetCurrentBuilding());
    }

    public void LoadGame()
    {
        // The building is loaded and started only when the save loads; otherwise nothing happens.
        if(SaveGameData.Load())
        controller.GetCurrentBuilding().LoadAndStart(SaveGameData.data, this);
    }
    
    /// <summary>
    /// Order: delete saved data, clear the building, send a zero ranking score for the current
    /// nickname, clear the building window's children, then set up a fresh game.
    /// </summary>
    public void ClearSaveData()
    {
        SaveGameData.ClearSaveData();
        controller.GetCurrentBuilding().Clear(false);

        GOS_AppHelper.Instance.Rank_SendRankingPoint(0,controller.GetStat().Nickname, (bool sendResult)=> {
            //send point = 0 , this Action not used
        });

        DummyBuildingWin buildingWin = GetWindow(WinNames.BuildingWin) as DummyBuildingWin;
        if (buildingWin != null)
        {
            buildingWin.ClearChildWin();
        }

        controller.GetCurrentBuilding().SetupNewGame(this);
    }

    public void ClearMap() {
        controller.GetCurrentBuilding().Clear(false);

        DummyBuildingWin buildingWin = GetWindow(WinNames.BuildingWin) as DummyBuildingWin;
        if (buildingWin != null)
        {
            buildingWin.ClearChildWin();
        }
    }

    public void ShowRewardNPCWin(MoneyType type, double money, NPCCategory category)
    {
        RewardNPCWin nWin = GetWindow(WinNames.RewardNPCWin) as RewardNPCWin;
        if (nWin != null)
        {
            nWin.Show(type, money, category);
            // Tracked after showing so Escape can close it.
            AddOpenedWindow(WinNames.RewardNPCWin, nWin);

            SoundService.Instance.PlayFx("button");
        }
    }

    public UIElement GetWindow(string windowName)
    {
        if (windows.ContainsKey(windowName))
        {
            return windows[windowName];
        }
        else
        {
            Debug.LogFormat("GetWindow failed no window: {0}", windowName);
            return null;
        }
    }

    public void OpenDebugBoostInfoWin()
    {
        OpenWindow(WinNames.dbgBoostInfoWin);
    }

    public void OpenDebugBoostApplyWin()
    {
        OpenWindow(WinNames.StaffWin);
    }
    
    public void OpenDebugTowerWin()
    {
        OpenWindow(WinNames.TowerWin);
    }

    public void OpenManagementWindow() {
        OpenWindow(WinNames.ManagementWin);
    }

    public void OpenSupporterWindow () {
        OpenWindow(WinNames.SupporterWin);
    }

    public void OpenStaffWin() {
        OpenWindow (WinNames.StaffWin);
    }


    /// <summary>
    /// onBeforeOpen runs even when the window is missing and then receives null.
    /// </summary>
    public void OpenNicknameWindow(string snapShot, bool addList, Action<InputNicknameWin> onBeforeOpen = null, Action<string> onCompleteChargeSubmit = null) {
        InputNicknameWin nickWin = GetWindow(WinNames.NicknameWin) as InputNicknameWin;
        if (onBeforeOpen  != null)
        {
            onBeforeOpen(nickWin);
        }
        if (nickWin != null) {
            nickWin.SetSnapShot(snapShot);
            nickWin.OnCompleteChargeSubmit = onCompleteChargeSubmit;
           
            nickWin.Show();
            nickWin.Refresh();

            // Tracked for Escape only when addList is true.
            if (addList)
            {
                AddOpenedWindow(WinNames.NicknameWin, nickWin);
            }
        }
    }

    public void OpenWeeklyRankingWindow()
    {
        OpenWindow(WinNames.WeeklyRankingWin);
    }

    public void OpenSettingWindow()
    {
        OpenWindow(WinNames.SettingWin);
    }

    public void OpenUpgradeBizWindow()
    {
        OpenWindow(WinNames.UpgradeBizWin);
    }
    public void OpenStarterPackWindow()
    {
        OpenWindow(WinNames.StarterPackWin);
        SocialService.LogAnalytics("Click_StarterPack");
    }

    public void OpenTimeBoostWindow()
    {
        OpenWindow(WinNames.TimeBoostWin);
    }

    public void OpenCrystalShopWindow()
    {
        UIElement shopWin = OpenWindow(WinNames.ShopWin);
        (shopWin as ShopWin).SelectTab(ShopItemType.CRYSTAL);
    }

    public void OpenRankingRewardWindow()
    {
        // The ranking window is closed first so the reward window takes its place.
        CloseWindow(WinNames.WeeklyRankingWin);
        OpenWindow(WinNames.RankingRewardWin);
    }

    public void OpenWebView(string URL)
    {
        WebViewWin webWin = GetWindow(WinNames.WebViewWin) as WebViewWin;
        if (webWin != null)
        {
            webWin.Show(URL);
        }
    }

    public void OpenFullscreenWebView(string URL)
    {
        WebViewWin webWin = GetWindow(WinNames.FullWebViewWin) as WebViewWin;
        if (webWin != null)
        {
            webWin.Show(URL);
        }
    }

    /// <summary>
    /// 창의 이름으로 창을 푸쉬.
    /// </summary>
    /// <param name="windowName">열려는 창 이름.</param>
    public UIElement OpenWindow(string windowName) {
        // Shows, refreshes and then tracks the window; unknown names are logged in GetWindow and
        // return null.
        UIElement window = GetWindow(windowName);
        if (window != null) {
            window.Show();
            window.Refresh();

            AddOpenedWindow(windowName, window);
        }
        
        return window;
    }
    /// <summary>
    /// 창 이름으로 창 닫기.
    /// </summary>
    /// <param name="windowName">닫으려는 창 이름.</param>
    public void CloseWindow(string windowName)
    {
        // Hide also removes the window from OpenedWindows.
        UIElement window = GetWindow(windowName);
        if (window != null)
        {
            window.Hide();
        }
    }

    /// <summary>
    /// 기본 인터페이스를 준수하고 공용으로 쓸 수 있는 팝업창을 띄운다.
    /// </summary>
    /// <param name="windowName">열려는 창 이름.</param>
    /// <param name="onBeforeOpen">열리기전에 조작할 내용을 명시한다.</param>
    /// <param name="onConfirm">엔진 내부적으로 조작되는 버튼의 확인 상태에 대한 조작을 명시한다.</param>
    /// <param name="onCancel">엔진 내부적으로 조작되는 버튼의 취소 상태에 대한 조작을 명시한다.</param>
    public void OpenCommonWindow<T>(string windowName, Action<T> onBeforeOpen = null, Action onConfirm = null, Action onCancel = null) where T:UIElement {
        // onBeforeOpen gets the window cast to T, which is null when the type does not match;
        // confirm and cancel callbacks are assigned only to ICommonWindow windows, replacing
        // earlier ones, null included.
        UIElement window = GetWindow(windowName);
        if (window != null) {
            if (onBeforeOpen != null)
            {
                onBeforeOpen(window as T);
            }
            if (window is ICommonWindow) 
            {
                (window as ICommonWindow).OnCancel = onCancel;
                (window as ICommonWindow).OnConfirm = onConfirm;
            }
            window.Show();
            window.Refresh();
            AddOpenedWindow(windowName, window);
        }
    }

    /// <summary>
    /// 보는 창 결정 포지션
    /// </summary>
    public UIElement CurrentMainWindow;

    /// <summary>
    /// 윈도우 어드레스 값으로 메인 윈도우를 띄운다.
    /// </summary>
    /// <param name="winName">윈도우 어드레스</param>
    /// <param name="label">창 열림을 인식시킬 라벨.</param>
    /// <param name="tweener">창 열림 닫힘에 잇어서 Animation에 대한 조작을 하고싶다면 추가한다.</param>
    public UIElement OpenMainWindow(string winName, UILabel label, UITweener tweener)
    {
        // Works as a toggle: requesting the shown main window closes it, any other window replaces
        // the current one.
        UIElement mainWindow = owner.GetWindow(winName);

        if (mainWindow == null)
        {
            return null;
        }

        // Shown state is read before the current main window is hidden, because that window may be
        // this one.
        bool wasShown = mainWindow.IsShow();
        if (CurrentMainWindow != null)
        {
            CurrentMainWindow.Hide();
        }

        // Already shown: it was just hidden above, so only the tweener is rewound and the label
        // hidden; CurrentMainWindow keeps referring to it.
        if (wasShown)
        {
            if (tweener != null)
            {
                tweener.PlayReverse();
                tweener.ResetToBeginning();
            }
            if (label != null)
            {
                label.gameObject.SetActive(false);
            }
        }
        else
        {
            CurrentMainWindow = mainWindow;
            mainWindow.Show();
            if (tweener != null)
            {
                tweener.PlayForward();
            }
            if (label != null)
            {
                label.gameObject.SetActive(true);
            }

            AddOpenedWindow(winName, mainWindow);
        }

        // Points the current touch's last and pressed targets at the fall-through object and
        // clears touchBegan, ending the press that triggered the switch.
        if (UICamera.currentTouch != null && UICamera.currentTouch.pressed != null)
        {
            UICamera.currentTouch.touchBegan = false;
            UICamera.currentTouch.last = UICamera.fallThrough;
            UICamera.currentTouch.pressed = UICamera.fallThrough;
        }

        return mainWindow;
    }
    /// <summary>
    /// 열린 창 목록에 추가하기.
    /// </summary>
    /// <param name="window">창 object</param>
    public void AddOpenedWindow(string windowName, UIElement window)
    {
        // Names in IsWindow's exclusion list are never tracked, so Escape and HideOpenedWindow
        // leave them alone.
        if (IsWindow(windowName))
        {
            OpenedWindows.Add(window);
        }
    }

    public void HideOpenedWindow()
    {
        for (int i = 0; i < OpenedWindows.Count; i++)
        {
            if (OpenedWindows[i] == null)
            {
                continue;
            }

            OpenedWindows[i].Hide();
        }

        OpenedWindows.Clear();
    }

    /// <summary>
    /// Subscribes to total revenue changes and opens the business upgrade window whenever revenue
    /// maps to a grade above the stored BizGrade; this only opens the window and does not change
    /// BizGrade.
    /// </summary>
    public void BindTotalRevenue()
    {
        controller.GetStat().OnChangeTotalRevenue.AddListener(delegate
        {
            GameStat stat = controller.GetStat();
            double totalRevenue = stat.GetMoney(MoneyType.TotalRevenue);
            BizGradeInfoTable gradeTable = UIElement.controller.GetDataTable(TableDataID.BizGradeInfo) as BizGradeInfoTable;

            int gradeNum = gradeTable.GetGradeByMoney(totalRevenue);
            if (stat.BizGrade < gradeNum)
            {
                OpenUpgradeBizWindow();
            }
        });
    }

    /// <summary>
    /// 언어를 바꾸는 역할
    /// </summary>
    /// <param name="type">EN KR</param>
    public override void ChangeLanauge(LanguageType type)
    {
        

        // Forwards the language to every registered window except the manager itself; a self or
        // null entry only logs its key.
        var windowsE = windows.GetEnumerator();
        while (windowsE.MoveNext())
        {
			if (windowsE.Current.Value != this && windowsE.Current.Value != null) {
				windowsE.Current.Value.ChangeLanauge(type);
            } else {
				Debug.Log (windowsE.Current.Key);
			}
        }

		// Floor windows registered through AddFloorWins also receive the language.
		if (floorWins != null) {
			for (int i = 0; i < floorWins.Count; i++) {
				floorWins [i].ChangeLanauge (type);
			}
        }
    }
    /// <summary>
    /// 충전 2000원 부스트를 주는 디버그 명령
    /// </summary>
    public void debugChargeBoost()
    {
        // Debug: applies a fixed ShopInfo row as a bought boost.
        ShopInfo info = controller.GetCurrentBuilding().TableData.GetData(TableDataID.ShopInfo, 304) as ShopInfo;
        UIElement.controller.GetCurrentBuilding().AddBuyBoost(info);
    }

    /// <summary>
    /// 시간 부스트를 주는 디버그 명령
    /// </summary>
    public void debugTimeBoost()
    {
        UIElement.controller.GetCurrentBuilding().Stat.TimeBoostAmountMulti += 30.0f;
    }

    public void debugShowOfferWall()
    {
        controller.GetGameMain().GetZalnotroMgr().OfferwallAd_Show();
    }
    /// <summary>
    /// 보상 광고를 보여주(오프라인 지급)
    /// </summary>
    public void debugShowAD1()
    {
        controller.GetGameMain().GetZalnotroMgr().RewardedVideoAd_Show(ADKey.Offline);
    }
    /// <summary>
    /// 보상 광고를 보여줌 ( 해외팬 땡기기 )
    /// </summary>
    public void debugShowAD2()
    {
        controller.GetGameMain().GetZalnotroMgr().RewardedVideoAd_Show(ADKey.GlobalNPC);
    }
    /// <summary>
    /// 보상 광고를 보여줌 ( 굿즈 )
    /// </summary>
    public void debugShowAD3()
    {
        controller.GetGameMain().GetZalnotroMgr().RewardedVideoAd_Show(ADKey.IdolGoods);
    }
    /// <summary>
    /// 보상 광고를 보여줌 ( 스페셜 팬 모집 )
    /// </summary>
    public void debugShowAD4()
    {
        controller.GetGameMain().GetZalnotroMgr().RewardedVideoAd_Show(ADKey.SpecialFan);
    }
    /// <summary>
    /// 보상 광고를 보여줌 ( 푸드 트럭 )
    /// </summary>
    public void debugShowAD5()
    {
        controller.GetGameMain().GetZalnotroMgr().RewardedVideoAd_Show(ADKey.FoodTruck);
    }
    public void debugUpgradeBiz() {
        // Looks up the row for the grade after the stored BizGrade and upgrades to it.
        BizGradeInfo info = UIElement.controller.GetDataTable(TableDataID.BizGradeInfo, UIElement.controller.GetCurrentBuilding().Stat.BizGrade + 1) as BizGradeInfo;
        controller.GetGameMain().UpgradeBizGrade(info);
    }

    /// <summary>
    /// 너무 많은 예외가 존재하여, 이름으로 일단 체크해보는 점없는 코딩.
    /// 4개는 배우고 다 따로 들어감..modal 없는게 이 4개라서 여기에 표시함.
    /// </summary>
    /// <param name="windowName"></param>
    /// <returns></returns>
    private bool IsWindow(string windowName)
    {
        // These five names return false and are never added to OpenedWindows; every other name is
        // tracked.
        if (windowName == WinNames.BuildingWin ||
            windowName == WinNames.TopHUD ||
            windowName == WinNames.BotHUD ||
            windowName == WinNames.UpgradeWin ||
            windowName == WinNames.UpgradeContractWin
            )
        {
            return false;
        }

        return true;
    }

	/// <summary>
	/// Floor windows added here receive ChangeLanauge calls; null is skipped.
	/// </summary>
	public void AddFloorWins(DummyFloorWin newWindow) {
		if (newWindow != null) {
			floorWins.Add (newWindow);
		}
	}
}
