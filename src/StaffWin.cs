/*
 * Hosts the staff window with two tabs, VIP managers and advisors. Each tab is a grid of row
 * elements built once in Init from the prefabs in ElementGOs. Switching tabs through the toggle
 * handlers sets ShowIndex, rebuilds that tab's rows from the data tables, and shows only that
 * tab's grid and root node. Refresh re-evaluates each row's button on the active tab and, on the
 * VIP tab, collects whether any row is affordable to drive the quick-buy button. Each row's
 * upgrade callback points back at its tab's rebuild method, so a purchase refills the rows.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class StaffWin : UIElement
{
    /// <summary>
    /// Tab IDs double as indices into Grids and RootNodes; Max is the tab count.
    /// </summary>
    public enum Index
    {
        VIP,
        Advisor,
        Max
    }

    public Index ShowIndex;

    public Transform QuickRoot;

    public UILabel QuickName;
    public UILabel QuickDesc;
    public UIButton QuickButton;
    public UILabel QuickButtonMoney;
    public UILabel QuickButtonDigit;

    public List<GameObject> RootNodes;
    public List<GameObject> ElementGOs;

    public List<Transform> Grids;

    public UILabel Title;

    public UILabel ManagerActive;
    public UILabel ManagerDeactive;

    public UILabel AdvisorActive;
    public UILabel AdvisorDeactive;

    public UILabel StaffDescBig;
    public UILabel StaffDescSmall;

    public UILabel AdvisorDesc;

    public UILabel QuickbuyTitle;
    public UILabel QuickbuyDesc;
    // Quick Buy

    bool ableQuickBuy = false;

    /// <summary>
    /// Reused buffer for the quick-buy money text.
    /// </summary>
    private StringBuilder strBuffer = new StringBuilder(1024);

    /// <summary>
    /// Rows created in Init, kept in on-screen order from top to bottom.
    /// </summary>
    List<StaffManagerElementWin> StaffElementWins = new List<StaffManagerElementWin>();
    List<StaffAdvisorElementWin> AdvisorElementWins = new List<StaffAdvisorElementWin>();

    /// <summary>
    /// Walks the sorted VIP grade list and gives each row the next grade of some VIP, meaning the
    /// entry whose Level is that VIP's current level plus one. For example, a VIP at level 2 is
    /// matched by its level-3 entry. checkCount is shared across rows, so each row resumes scanning
    /// where the previous row stopped and no entry is used twice.
    /// </summary>
    public void RefreshVIPElementWins()
    {
        if (controller == null)
        {
            return;
        }

        if (StaffElementWins == null || StaffElementWins.Count <= 0)
        {
            return;
        }

        GameStat stat = controller.GetStat();
        if (stat == null)
        {
            return;
        }

        VipGradeInfoTable vipInfoTable = controller.GetDataTable(TableDataID.VipGradeInfo) as VipGradeInfoTable;
        if (vipInfoTable == null)
        {
            Debug.Log("VipGradeInfoTable get error");
        }

        List<VipGradeInfo> vipInfoList = vipInfoTable.GetSortedList();
        if (vipInfoList == null)
        {
            Debug.Log("VipGradeInfoTable GetSortedList get error");
        }

        int checkCount = 0;

        for (int recycleIndex = 0; recycleIndex < StaffElementWins.Count; recycleIndex++)
        {
            bool isFind = false;

            // checkCount advances together with infoIndex, so after a break it points just past
            // the matched entry.
            for (int infoIndex = checkCount; infoIndex < vipInfoTable.GetCount(); infoIndex++)
            {
                checkCount++;

                StaffElementWins[recycleIndex].gameObject.SetActive(true);

                int nowLevel = controller.GetStat().GetNowLevel(BoostOwner.VIP, vipInfoList[infoIndex].VIPID);
                if (vipInfoList[infoIndex].Level == nowLevel + 1)
                {
                    VipInfo vipInfo = controller.GetDataTable(TableDataID.VipInfo, vipInfoList[infoIndex].VIPID) as VipInfo;
                    VipGradeInfo nowGradeInfo = controller.GetNPCsGradeDataTable(TableDataID.VipGradeInfo, vipInfoList[infoIndex].VIPID, nowLevel) as VipGradeInfo;
                    VipGradeInfo nextGradeInfo = controller.GetNPCsGradeDataTable(TableDataID.VipGradeInfo, vipInfoList[infoIndex].VIPID, vipInfoList[infoIndex].Level) as VipGradeInfo;

                    if (nextGradeInfo != null)
                    {
                        StaffElementWins[recycleIndex].SetData(vipInfo, nextGradeInfo);
                        isFind = true;
                        break;
                    }

                }
            }

            // A row that found no match has scanned to the end of the list, so it is hidden.
            if (checkCount >= vipInfoTable.GetCount() && isFind == false)
            {
                StaffElementWins[recycleIndex].gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Row ii stands for floor ii + 1 and advisor table key ii + 1. The current level comes from
    /// the player's advisor boost, or 0 if there is none.
    /// </summary>
    public void RefreshAdvisorElementWins()
    {
        if (controller == null)
        {
            return;
        }

        if (AdvisorElementWins == null || AdvisorElementWins.Count <= 0)
        {
            return;
        }

        GameStat stat = controller.GetStat();
        if (stat == null)
        {
            return;
        }

        for (int ii = 0; ii < AdvisorElementWins.Count; ii++)
        {
            BoostDetail boost = (stat != null) ? stat.GetBoost(BoostOwner.Advisor, ii + 1) : null;
            int nowLevel = (boost != null) ? boost.Level : 0;

            AdvisorInfo nowLevelTableInfo = (controller != null) ? controller.GetAdvisorTableInfo(ii + 1, nowLevel) as AdvisorInfo : null;
            
            FloorInfoTable floorInfoTable = (controller != null) ? controller.GetDataTable(TableDataID.FloorInfo) as FloorInfoTable : null;

            if (floorInfoTable != null)
            {
                // The next-level entry is null at max level, which SetData shows as maxed.
                AdvisorInfo nextLevelTableInfo = (controller != null) ? controller.GetAdvisorTableInfo(ii + 1, nowLevel + 1) as AdvisorInfo : null;

                FloorInfo floorInfo = floorInfoTable.GetFloor(ii + 1) as FloorInfo;

                if(floorInfo != null)
                {
                    AdvisorElementWins[ii].SetData(ii, floorInfo.UIIconName, nowLevelTableInfo, nextLevelTableInfo);
                    continue;
                }
            }

            // Without the floor table or the floor entry, the row gets an empty icon name and is
            // treated as maxed.
            AdvisorElementWins[ii].SetData(ii, string.Empty, nowLevelTableInfo, null);
        }
    }

    public override void Init(UIManager myOwner)
    {
        // Without a controller nothing is initialized, not even the base element.
        if (controller == null)
        {
            return;
        }

        base.Init(myOwner);

        int vipCount = controller.GetMaxCount(TableDataID.VipInfo);
        int advisorCount = controller.GetMaxCount(TableDataID.AdvisorInfo);

        // Ten VIP rows are built whatever the table size; rows beyond the available grades are
        // hidden by RefreshVIPElementWins.
        for (int ii = 0; ii < 10; ii++)
        {
            GameObject newObj = UnityEngine.Object.Instantiate(ElementGOs[0]);
            if (newObj != null)
            {
                StaffManagerElementWin newWin = newObj.GetComponent<StaffManagerElementWin>();
                // A prefab copy lacking the row component is destroyed and skipped, so fewer rows
                // than requested may exist.
                if (newWin == null)
                {
                    UnityEngine.Object.Destroy(newObj);
                    continue;
                }

                StaffElementWins.Add(newWin);
                // Every row's purchase rebuilds the whole VIP list, since which grade is next
                // changes.
                newWin.SetUpgradeCallback(RefreshVIPElementWins);

                Vector3 newPos = new Vector3();

                newPos.x = Constants.VipElementWinInitX;
                // Rows stack downward; e.g. row 2 sits at 2 * -VipElementWinHeight.
                newPos.y = ii * -1f * Constants.VipElementWinHeight;
                newPos.z = 0f;

                // The parent is set before localPosition, so the offset is relative to the grid.
                newObj.transform.parent = Grids[0];
                newObj.transform.position = Vector3.zero;
                newObj.transform.localScale = Vector3.one;
                newObj.transform.localPosition = newPos;
            }
        }
                
        // One advisor row is built per advisor table count, using the same layout constants as the
        // VIP rows.
        for (int ii = 0; ii < advisorCount; ii++)
        {
            GameObject newObj = UnityEngine.Object.Instantiate(ElementGOs[1]);
            if (newObj != null)
            {
                StaffAdvisorElementWin newWin = newObj.GetComponent<StaffAdvisorElementWin>();
                if (newWin == null)
                {
                    UnityEngine.Object.Destroy(newObj);
                    continue;
                }

                AdvisorElementWins.Add(newWin);
                newWin.SetUpgradeCallback(RefreshAdvisorElementWins);

                Vector3 newPos = new Vector3();

                newPos.x = Constants.VipElementWinInitX;
                newPos.y = ii * -1f * Constants.VipElementWinHeight;
                newPos.z = 0f;

                newObj.transform.parent = Grids[1];
                newObj.transform.position = Vector3.zero;
                newObj.transform.localScale = Vector3.one;
                newObj.transform.localPosition = newPos;
            }
        }
    }

    public override void Show()
    {
        base.Show();

        // Rebuilds the rows of whichever tab was last selected and shows its grid.
        switch (ShowIndex)
        {
            case Index.VIP:
                {
                    UpdateVIP();
                }
                break;

            case Index.Advisor:
                {
                    UpdateAdvisor();
                }
                break;
        }
    }

    public override void Refresh()
    {
        if (controller == null)
        {
            return;
        }

        // Recomputed on every refresh: true when at least one VIP row is still enabled after its
        // own Refresh. The advisor tab leaves it false.
        ableQuickBuy = false;

        switch (ShowIndex)
        {
            case Index.VIP:
                {
                    for (int ii = 0; ii < StaffElementWins.Count; ii++)
                    {
                        StaffElementWins[ii].Refresh();
                        ableQuickBuy |= StaffElementWins[ii].CanBuy();
                    }
                }
                break;

            case Index.Advisor:
                {
                    for (int ii = 0; ii < AdvisorElementWins.Count; ii++)
                    {
                        AdvisorElementWins[ii].Refresh();
                    }
                }
                break;
        }

        // Runs after the row loop because it reads ableQuickBuy.
        refreshQuickMenu();
    }

    public void QuickBuy()
    {
        switch (ShowIndex)
        {
            case Index.VIP:
                // One sound plays for the whole batch, only if at least one purchase succeeded;
                // the list is rebuilt either way.
                if (quickBuyVIP())
                {
                    SoundService.Instance.PlayFx("staff_upgrade");
                }

                RefreshVIPElementWins();
                break;
            case Index.Advisor:
                quickBuyAdvisor(); RefreshAdvisorElementWins();
                break;
        }
    }

    /// <summary>
    /// On the VIP tab, shows the player's current money, split into number and suffix like the row
    /// costs, and enables the button from ableQuickBuy. The advisor tab leaves the quick menu
    /// untouched.
    /// </summary>
    private void refreshQuickMenu()
    {
        if (controller == null || controller.GetStat() == null)
        {
            return;
        }

        switch (ShowIndex)
        {
            case Index.VIP:
                {
                    strBuffer.Remove(0, strBuffer.Length);
                    strBuffer.Append(CurrencyConverter.GetCurrencyIntoString(controller.GetStat().GetMoney(MoneyType.Money)));

                    if(QuickButtonDigit != null)
                        QuickButtonDigit.text = CurrencyConverter.GetCurrentDigit(strBuffer.ToString());

                    QuickButtonMoney.text = CurrencyConverter.RemoveCurrentDigit(strBuffer.ToString());
                    QuickButton.isEnabled = ableQuickBuy;
                }
                break;

            case Index.Advisor:
                {
                }
                break;
        }
    }

    private void quickBuyAdvisor()
    {
    }

    /// <summary>
    /// Buys, in one pass over the sorted list, every VIP grade that is the next level for its VIP.
    /// A VIP is added at level 1 and upgraded by one otherwise. The current level is read again for
    /// each entry, so a grade that becomes next after an earlier purchase is bought too if it comes
    /// later in the list. Returns true if any purchase succeeded.
    /// </summary>
    private bool quickBuyVIP()
    {
        VipGradeInfoTable vipInfoTable = controller.GetDataTable(TableDataID.VipGradeInfo) as VipGradeInfoTable;
        if (vipInfoTable == null)
        {
            Debug.Log("VipGradeInfoTable get error");
            return false;
        }

        List<VipGradeInfo> vipInfoList = vipInfoTable.GetSortedList();
        if (vipInfoList == null)
        {
            Debug.Log("VipGradeInfoTable GetSortedList get error");
            return false;
        }

        // Local flag, separate from the field of the same name.
        bool ableQuickBuy = false;

        for (int ii = 0; ii < vipInfoTable.GetCount(); ii++)
        {
            int nowLevel = controller.GetStat().GetNowLevel(BoostOwner.VIP, vipInfoList[ii].VIPID);
            if (vipInfoList[ii].Level == nowLevel + 1)
            {
                VipInfo vipInfo = controller.GetDataTable(TableDataID.VipInfo, vipInfoList[ii].VIPID) as VipInfo;
                VipGradeInfo nowGradeInfo = controller.GetNPCsGradeDataTable(TableDataID.VipGradeInfo, vipInfoList[ii].VIPID, nowLevel) as VipGradeInfo;
                VipGradeInfo nextGradeInfo = controller.GetNPCsGradeDataTable(TableDataID.VipGradeInfo, vipInfoList[ii].VIPID, vipInfoList[ii].Level) as VipGradeInfo;

                if (nextGradeInfo != null)
                {
                    if (nextGradeInfo.Level == 1)
                    {
                        if (controller.AddVIP(vipInfo.FloorNum) == true)
                        {
                            SocialService.LogAnalytics(string.Format("UpgradeF{0}_VIP", vipInfo.FloorNum), 
                                new Firebase.Analytics.Parameter("BizGrade", controller.GetStat().BizGrade),
                                new Firebase.Analytics.Parameter("UpgradeLevel", nextGradeInfo.Level));
                            
                            ableQuickBuy = true;
                        }
                    }
                    else
                    {
                        if (controller.UpgradeVIP(vipInfo.FloorNum, 1) == true)
                        {
                            SocialService.LogAnalytics(string.Format("UpgradeF{0}_VIP", vipInfo.FloorNum), 
                                new Firebase.Analytics.Parameter("BizGrade", controller.GetStat().BizGrade),
                                new Firebase.Analytics.Parameter("UpgradeLevel", nextGradeInfo.Level));
                            
                            ableQuickBuy = true;
                        }
                    }
                }
            }
        }

        return ableQuickBuy;
    }

    public void ShowVIPUpgrade()
    {
        // UIToggle.current is the toggle raising the event. Deselect events carry value false and
        // are ignored, so only the newly selected tab acts.
        UIToggle selected = UIToggle.current;
        if (selected == null || selected.value == false)
        {
            return;
        }

        // The quick-buy panel appears only on the VIP tab.
        if (QuickRoot != null)
        {
            QuickRoot.gameObject.SetActive(true);
        }

        ShowIndex = Index.VIP;
        UpdateVIP();
    }

    private void UpdateVIP()
    {
        RefreshVIPElementWins();
        ShowSubWin(ShowIndex);
    }

    public void ShowAdvisorUpgrade()
    {
        UIToggle selected = UIToggle.current;
        if (selected == null || selected.value == false)
        {
            return;
        }

        if (QuickRoot != null)
        {
            QuickRoot.gameObject.SetActive(false);
        }

        ShowIndex = Index.Advisor;
        UpdateAdvisor();
    }

    private void UpdateAdvisor()
    {
        RefreshAdvisorElementWins();
        ShowSubWin(ShowIndex);
    }

    public void ShowSubWin(Index winID)
    {
        if (Grids == null || Grids.Count < (int)winID)
        {
            return;
        }

        // Both tabs' grids and roots are hidden first, then only the selected one is shown.
        for(int ii =0; ii < (int)Index.Max; ii++)
        {
            Grids[ii].gameObject.SetActive(false);
            RootNodes[ii].gameObject.SetActive(false);
        }


        Grids[(int)winID].gameObject.SetActive(true);
        RootNodes[(int)winID].gameObject.SetActive(true);
    }

    public override void Hide()
    {
        // Resets the bottom HUD's tween and label before the window closes.
        BotHUDWin hudWin = owner.GetWindow(WinNames.BotHUD) as BotHUDWin;
        if (hudWin != null)
        {
            hudWin.TweenerReset();
            hudWin.SetInActiveLabel();
        }

        base.Hide();
    }

    /// <summary>
    /// Sets the window's fixed labels from string table keys, with each active and inactive tab
    /// label pair sharing a key, then forwards the change to every row.
    /// </summary>
    public override void ChangeLanauge(LanguageType type)
    {
        if (controller == null)
        {
            return;
        }

        if (Title != null)
        {
            Title.text = controller.GetStringInfoText(44);
        }

        if (ManagerActive != null)
        {
            ManagerActive.text = controller.GetStringInfoText(45);
        }

        if (ManagerDeactive != null)
        {
            ManagerDeactive.text = controller.GetStringInfoText(45);
        }

        if (AdvisorActive != null)
        {
            AdvisorActive.text = controller.GetStringInfoText(46);
        }

        if (AdvisorDeactive != null)
        {
            AdvisorDeactive.text = controller.GetStringInfoText(46);
        }

        if (StaffDescBig != null)
        {
            StaffDescBig.text = controller.GetStringInfoText(47);
        }

        if (StaffDescSmall != null)
        {
            StaffDescSmall.text = controller.GetStringInfoText(205);
        }

        if (AdvisorDesc != null)
        {
            AdvisorDesc.text = controller.GetStringInfoText(51);
        }

        if (QuickbuyTitle != null)
        {
            QuickbuyTitle.text = controller.GetStringInfoText(48);
        }

        if (QuickbuyDesc != null)
        {
            QuickbuyDesc.text = controller.GetStringInfoText(49);
        }

        if (StaffElementWins != null)
        {
            for (int ii = 0; ii < StaffElementWins.Count; ii++)
            {
                StaffElementWins[ii].ChangeLanauge(type);
            }
        }

        if (AdvisorElementWins != null)
        {
            for (int ii = 0; ii < AdvisorElementWins.Count; ii++)
            {
                AdvisorElementWins[ii].ChangeLanauge(type);
            }
        }
    }

}
