/*
 * Shows one building floor as a world-anchored UI panel. It has a closed layout that offers
 * opening the floor and an open layout with profit, upgrade cost, countdown, level and advisor
 * boost. Refresh is the entry point: it moves the panel over the floor, updates the grade icon
 * when the level changes, and hands off to refreshCloseState or refreshOpenState depending on the
 * floor's state. SetFloor must run first so that MyFloor names the floor that the controller looks
 * up. Button handlers route open, gain and upgrade actions to the controller, then play sounds and
 * effects and log analytics through SocialService.
 */
using System;
using UnityEngine;
using Firebase.Analytics;
using System.Text;

public class DummyFloorWin : UIElement
{
    public Transform OpenUIRoot;
    public UILabel Name;
    public Transform TimeProgressRoot;
    public UISprite TimeProgress;
    public UILabel RemainTime;
    public UILabel Profit;
    public UILabel ProfitDigit;
    public Transform LevelProgressRoot;
    public UISprite LevelProgress;
    public UILabel Level;
    public UIButton Upgrade;
    public UILabel UpgradeCost;
    public UILabel UpgradeCostDigit;
    public UIButton  GainProfitBtn;
    public UILabel GainTextLabel;
    public UIButton OpenFloorBtn;
    public UISprite OpenFloorIcon;
    public UISprite OpenFloorBG;
    public UILabel OpenFloorName;
    public UILabel OpenFloorCost;
    public UILabel OpenFloorCostDigit;
    public UISprite BGSkin;
    public UISprite GradeIcon;
    public Transform AdvisorBoostRoot;
    public UILabel AdvisorBoostLabel;    

    public Transform OpenEffect;
    public Transform EnableUpgradeEffect;

    /// <summary>
    /// Last floor level whose grade icon was applied, so Refresh only looks up the store grade
    /// table when the level differs from this cached value.
    /// </summary>
    private int myFloorLevel;
    /// <summary>
    /// Shared scratch builder reused by every label update; each use clears it with Remove(0,
    /// Length) first, because AppendFormat appends to whatever is left.
    /// </summary>
    private StringBuilder strBuffer = new StringBuilder(512);

    /// <summary>
    /// Floor index this panel represents; set by SetFloor and used for every controller lookup and
    /// command.
    /// </summary>
    public int MyFloor { get; protected set; }

    /// <summary>
    /// Values understood by SetButtonState; only these two buttons are toggled.
    /// </summary>
    public enum ButtonIndex
    {
        OpenFloor = 0,
        GainProfit = 1,
    }


    // Use this for initialization
    public override void Init(UIManager myOwner)
    {
        base.Init(myOwner);



        // Starts in the pre-open layout: open button visible, gain button hidden, until SetFloor
        // or Refresh reads the real floor state.
        SetButtonState(ButtonIndex.OpenFloor, true);
        SetButtonState(ButtonIndex.GainProfit, false);

        // Registers the panel with its UIManager.
        myOwner.AddFloorWins(this);

    }

    /// <summary>
    /// Swaps the background sprite by name; it does nothing when no background sprite is assigned.
    /// </summary>
    public void SetSkin(string skinName)
    {
        if (BGSkin != null)
        {
            BGSkin.spriteName = skinName;
        }
    }

    /// <summary>
    /// Binds the panel to a floor and sets the initial buttons: gain is hidden, and the open button
    /// shows unless the floor is already Open. An unknown floor still updates MyFloor but leaves
    /// the buttons unchanged.
    /// </summary>
    public void SetFloor(int floor)
    {
        MyFloor = floor;

        Floor scriptFloor = controller.GetFloor(floor);
        if (scriptFloor != null)
        {
            SetButtonState(ButtonIndex.GainProfit, false);

            if (scriptFloor.State == FloorState.Open )
            {
                SetButtonState(ButtonIndex.OpenFloor, false);
            }
            else
            {
                SetButtonState(ButtonIndex.OpenFloor, true);
            }
        }
    }

    /// <summary>
    /// Used for the Closed state. Hides the open UI and shows the opening cost.
    /// </summary>
    protected void refreshCloseState(Floor floor, FloorInfoTable floorInfoTable, FloorGradeInfoTable gradeInfoTable)
    {
        if (OpenUIRoot != null)
            OpenUIRoot.gameObject.SetActive(false);

        if (LevelProgressRoot != null)
            LevelProgressRoot.gameObject.SetActive(true);

        if (TimeProgressRoot != null)
            TimeProgressRoot.gameObject.SetActive(true);

        // The closed layout always shows the open button and never the gain button.
        SetButtonState(ButtonIndex.OpenFloor, true);
        SetButtonState(ButtonIndex.GainProfit, false);

        // Without floor data the icon, name and cost labels keep their previous values.
        var floorData = (floorInfoTable == null) ? null : floorInfoTable.GetFloor(floor.MyFloor) as FloorInfo;
        if (floorData != null)
        {
            OpenFloorIcon.spriteName = floorData.UIIconName;
            OpenFloorName.text = controller.GetStringInfoText(floorData.NameStringKey);

            // The opening price is taken from grade level 1, the first level a floor reaches when
            // opened.
            var upgradeLevelData = (gradeInfoTable == null) ? null : gradeInfoTable.GetLevelData(1);

            strBuffer.Remove(0, strBuffer.Length);
            if (upgradeLevelData != null)
            {
                // Log10 of the cost picks the display style, and a missing row gives Log10(0),
                // which is negative infinity, so it goes to the split branch.
                double costByDigit = Math.Log10((upgradeLevelData == null) ? 0 : upgradeLevelData.Cost);

                // Costs strictly between 1,000 and 1,000,000 are shown whole, e.g. 5000 gives log
                // 3.7. Exactly 1000 (log 3) or 2,000,000 go to the split branch, where the digit
                // suffix gets its own label.
                if (3 < costByDigit && costByDigit < 6)
                {
                    OpenFloorCost.text = CurrencyConverter.GetCurrencyIntoString(upgradeLevelData.Cost);
                    OpenFloorCostDigit.text = string.Empty;
                }
                else
                {
                    String costString = CurrencyConverter.GetCurrencyIntoString(upgradeLevelData.Cost);
                    OpenFloorCost.text = CurrencyConverter.RemoveCurrentDigit(costString);
                    OpenFloorCostDigit.text = CurrencyConverter.GetCurrentDigit(costString);
                }
                
            }
            
        }

    }

    /// <summary>
    /// Fills the open layout: name, profit, next upgrade cost, upgrade button, countdown, level,
    /// buttons by state, and advisor boost. It also handles a floor at max level, which has no next
    /// grade row.
    /// </summary>
    protected void refreshOpenState(Floor floor, FloorInfoTable floorInfoTable, FloorGradeInfoTable gradeInfoTable)
    {
        if (OpenUIRoot != null)
            OpenUIRoot.gameObject.SetActive(true);

        var floorData = (floorInfoTable == null) ? null : floorInfoTable.GetFloor(floor.MyFloor) as FloorInfo;

        // The cost shown is for the next level, so a null row means the floor is at its highest
        // level.
        var upgradeLevelData = (gradeInfoTable == null) ? null : gradeInfoTable.GetLevelData(floor.Level + 1);


        strBuffer.Remove(0, strBuffer.Length);
        // Falls back to the floor number as text when the floor table has no row for this floor.
        Name.text = strBuffer.AppendFormat("{0}", (floorData == null) ? floor.MyFloor.ToString() : controller.GetStringInfoText(floorData.NameStringKey)).ToString();



        //현재 층 돈 , strBuffer 리셋
        double profitByDigit = Math.Log10(floor.Gainer.Profit);
        // Same whole-versus-split rule as the costs: profit above 1,000 and below 1,000,000 is
        // shown as one string with an empty digit label.
        if (3 < profitByDigit && profitByDigit < 6)
        {
            Profit.text = CurrencyConverter.GetCurrencyIntoString(floor.Gainer.Profit);
            ProfitDigit.text = string.Empty;
        }
        else
        {
            string profitString = CurrencyConverter.GetCurrencyIntoString(floor.Gainer.Profit);
            ProfitDigit.text = CurrencyConverter.GetCurrentDigit(profitString);
            strBuffer.Remove(0, strBuffer.Length);
            Profit.text = strBuffer.AppendFormat("{0}", CurrencyConverter.RemoveCurrentDigit(profitString)).ToString();
        }
        strBuffer.Remove(0, strBuffer.Length);



        //업그레이드 비용 , strBuffer 리셋
        double costByDigit = Math.Log10((upgradeLevelData == null) ? 0 : upgradeLevelData.Cost);
        // At max level the cost is 0, Log10 gives negative infinity, and the split branch runs
        // with "Max" as the cost text.
        if (3 < costByDigit && costByDigit < 6)
        {
            var moneyInStr =  CurrencyConverter.GetCurrencyIntoString((upgradeLevelData == null) ? 0 : upgradeLevelData.Cost);
            UpgradeCost.text = strBuffer.AppendFormat("{0}", (upgradeLevelData == null) ? "Max" : moneyInStr).ToString();
            UpgradeCostDigit.text = string.Empty;
        }
        else
        {
            string costString = CurrencyConverter.GetCurrencyIntoString((upgradeLevelData == null) ? 0 : upgradeLevelData.Cost);
            UpgradeCostDigit.text = CurrencyConverter.GetCurrentDigit(costString);
            strBuffer.Remove(0, strBuffer.Length);
            UpgradeCost.text = strBuffer.AppendFormat("{0}", (upgradeLevelData == null) ? "Max" : CurrencyConverter.RemoveCurrentDigit(costString)).ToString();
        }
        // Must be cleared here, because the countdown below appends to the buffer without clearing
        // it.
        strBuffer.Remove(0, strBuffer.Length);


        // The button is enabled only while current Money covers the next cost. At max level this
        // block is skipped and the button keeps its previous enabled state.
        if (upgradeLevelData != null)
        {
            if (controller.GetStat().GetMoney(MoneyType.Money) >= upgradeLevelData.Cost)
            {
                if (EnableUpgradeEffect != null)
                {
                    EnableUpgradeEffect.gameObject.SetActive(true);
                }
                Upgrade.isEnabled = true;
            }
            else
            {
                if (EnableUpgradeEffect != null)
                {
                    EnableUpgradeEffect.gameObject.SetActive(false);
                }
                Upgrade.isEnabled = false;
            }
        }


        
        int hour = 0;
        int min = 0;
        int sec = 0;
        // Adds one second before splitting into h:m:s, so a fractional remainder rounds up. For
        // example, 59.2 becomes 60.2 and shows 00:01:00, while 0 or less shows 00:00:00.
        if (floor.Gainer.RemainTime > 0)
        {
            hour = (int)((floor.Gainer.RemainTime + 1) / 3600);
            min = (int)(((floor.Gainer.RemainTime + 1) % 3600) / 60);
            sec = (int)(((floor.Gainer.RemainTime + 1) % 3600) % 60);
        }

        strBuffer.AppendFormat("{0:D2}:{1:D2}:{2:D2}", hour, min, sec);
        RemainTime.text = strBuffer.ToString();
        // Fill grows from 0 to 1 as the remaining time falls from the full cool time to zero.
        TimeProgress.fillAmount = 1.0f - (floor.Gainer.RemainTime / floor.Gainer.CoolTime);

        strBuffer.Remove(0, strBuffer.Length);
        Level.text = strBuffer.AppendFormat("{0}", floor.Level).ToString();

        // Only Open and ReadyToGain set the buttons; any other state leaves them as they were.
        switch (floor.State)
        {
            case FloorState.Open:
                SetButtonState(ButtonIndex.OpenFloor, false);
                SetButtonState(ButtonIndex.GainProfit, false);

                break;

            case FloorState.ReadyToGain:
                {
                    SetButtonState(ButtonIndex.OpenFloor, false);
                    SetButtonState(ButtonIndex.GainProfit, true);
                }
                break;

            default:
                break;
        }

        // InvalidLevel means no advisor is assigned, so the boost badge is hidden.
        int advisorLevel = controller.GetStat().GetAdvisorLevel(floor.MyFloor);
        AdvisorBoostLabel.text = string.Empty;
        if (advisorLevel != Constants.InvalidLevel)
        {
            AdvisorBoostRoot.gameObject.SetActive(true);

            var advisorData = controller.GetAdvisorTableInfo(floor.MyFloor, advisorLevel) as AdvisorInfo;
            if (advisorData != null)
            {
                var boost = controller.GetDataTable(TableDataID.BoostInfo, advisorData.BoostID) as BoostInfo;
                if (boost != null)
                {
                    // Rate divided by 100 with an "x" suffix, e.g. a Rate of 200 shows "2x". The
                    // label stays empty if the advisor or boost row is missing.
                    AdvisorBoostLabel.text = string.Concat(boost.Rate / 100, "x");
                }
            }
        }
        else
        {
            AdvisorBoostRoot.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Exits quietly without a controller, an unknown floor or a floor without a Gainer. This
    /// leaves the panel where it was.
    /// </summary>
    public override void Refresh()
    {
        if (controller == null)
            return;

        Floor floor = controller.GetFloor(MyFloor);
        if (floor == null || floor.Gainer == null)
            return;

        //UI 위치 
        Vector3 target = Camera.main.WorldToViewportPoint(floor.UIPositionLT.position);
        // Converts the floor anchor from the main camera to viewport space, then into the UI
        // camera's world space. Flattening z keeps the panel on the UI plane.
        Vector3 p = UICamera.mainCamera.ViewportToWorldPoint(target);
        p.z = 0;

        gameObject.transform.position = p;


        var floorTable = controller.GetDataTable(TableDataID.FloorInfo) as FloorInfoTable;
        var gradeTable = controller.GetFloorGradeInfo(floor.MyFloor) as FloorGradeInfoTable;

        // The grade icon changes only when the level crosses into a different store grade row, so
        // the lookup is skipped while the level is unchanged.
        if (this.myFloorLevel != floor.Level)
        {
            this.myFloorLevel = floor.Level;

            var storeLevelInfoTable = controller.GetDataTable(TableDataID.StoreGradeInfo) as StoreLevelInfoTable;
            if (storeLevelInfoTable != null)
            {
                var storeLevelInfo = storeLevelInfoTable.GetMatchedInfo(this.myFloorLevel);
                if(storeLevelInfo != null)
                {
                    GradeIcon.spriteName = storeLevelInfo.StoreLevelIconName;
                }
            }
        }

        this.Upgrade.gameObject.SetActive(true);

        // Max is drawn with the open layout, whose upgrade cost then shows "Max".
        if (floor.State == FloorState.Closed)
        {
            // Only Closed uses the closed layout; every other state, including ReadyToGain, uses
            // the open one.
            refreshCloseState(floor, floorTable, gradeTable);
        }
        else
        {
            refreshOpenState(floor, floorTable, gradeTable);
        }
    }

    /// <summary>
    /// Shows or hides one of the two buttons by activating its GameObject; unassigned buttons are
    /// skipped.
    /// </summary>
    public void SetButtonState(ButtonIndex index, bool active)
    {
        switch (index)
        {
            case ButtonIndex.GainProfit:
                
                if (GainProfitBtn != null)
                    GainProfitBtn.gameObject.SetActive(active);
                
                break;

            case ButtonIndex.OpenFloor:
                if (OpenFloorBtn != null)
                    OpenFloorBtn.gameObject.SetActive(active);

                break;
        }
    }


    public void OpenFloor()
    {
        if (controller != null)
        {
            // The open button, sound, effect and analytics event follow only when the controller
            // reports the floor opened.
            var result = controller.OpenFloor(MyFloor);
            
            if (result)
            {
                SetButtonState(ButtonIndex.OpenFloor, false);
                SoundService.Instance.PlayFx("store_open", false);
                if (OpenEffect != null)
                {
                    OpenEffect.gameObject.SetActive(true);
                }

                // Logs an OpenStore event with the current business grade and the floor index.
                SocialService.LogAnalytics(
                "OpenStore",
                new Parameter("BizGrade", controller.GetStat().BizGrade),
                new Parameter("Store", this.MyFloor));                
            }
        }
    }

    public void GainProfit()
    {
        if (controller != null)
        {
            controller.GainProfit(MyFloor);
        }

        // The gain button is hidden, the effect spawned at its position and the cash sound played
        // whether or not a controller exists.
        SetButtonState(ButtonIndex.GainProfit, false);

        Singleton<EffResHolder>.Get().CreateEffect(Constants.EffManuallGain, OpenUIRoot.transform, 
            GainProfitBtn.transform.localPosition);

        SoundService.Instance.PlayFx("reward_cash", false);
    }

    public void UpgradeFloor()
    {
        if (controller != null)
        {
            var floorData = controller.GetFloor(MyFloor);
            // Captures the level before upgrading; floorData is read again after the call to see
            // whether the level actually rose.
            int currentFloorLevel = floorData.Level;

            StoreLevelInfo beforeBuildingLevelInfo = null;
            StoreLevelInfo upgradeBuildingLevelInfo = null;

            // Requests a single-level upgrade.
            controller.UpgradeFloor(MyFloor, 1);

            var storeLevelInfoTable = controller.GetDataTable(TableDataID.StoreGradeInfo) as StoreLevelInfoTable;
            if (storeLevelInfoTable != null)
            {
                beforeBuildingLevelInfo = storeLevelInfoTable.GetMatchedInfo(currentFloorLevel);
                // Looks up the store grade rows for the old and new level to detect a grade
                // change.
                upgradeBuildingLevelInfo = storeLevelInfoTable.GetMatchedInfo(floorData.Level);
            }

            // Sound, effects and analytics run only if the level changed; an unchanged level gives
            // no feedback.
            if (floorData.Level != currentFloorLevel)
            {
                SoundService.Instance.PlayFx("store_upgrade", false);

                var iconLocalPos = GradeIcon.transform.localPosition;
                // Moves the twinkle origin from the grade icon's center to its right edge by half
                // its width.
                iconLocalPos.x += GradeIcon.width / 2;

                // The twinkle plays only when the old and new levels fall in store grade rows with
                // different RequiredLevel, i.e. a new grade was reached.
                if (beforeBuildingLevelInfo != null && upgradeBuildingLevelInfo != null && 
                    beforeBuildingLevelInfo.RequiredLevel != upgradeBuildingLevelInfo.RequiredLevel)
                {
                    Singleton<EffResHolder>.Get().CreateEffect(Constants.EffTwinkle, OpenUIRoot.transform, iconLocalPos);                    
                }

                Singleton<EffResHolder>.Get().CreateEffect(Constants.EffUpgrade, OpenUIRoot.transform, 
                    Upgrade.gameObject.transform.localPosition);

                // The event name includes the floor index, and the event carries the business
                // grade and new level.
                SocialService.LogAnalytics(
                    string.Format("UpgradeF{0}_Store", this.MyFloor),
                    new Parameter("BizGrade", controller.GetStat().BizGrade),
                    new Parameter("UpgradeLevel", floorData.Level));
            }            
        }
    }

    /// <summary>
    /// Debug hook: adds a VIP to this floor.
    /// </summary>
    public void TestAddManager()
    {
        if (controller != null)
        {
            controller.AddVIP(MyFloor);
        }        
    }

    /// <summary>
    /// Debug hook: raises this floor's VIP by one level.
    /// </summary>
    public void TestLevelupVIP()
    {
        if (controller != null)
        {
            controller.UpgradeVIP(MyFloor, 1);
        }
    }

    /// <summary>
    /// Reapplies the localized gain label and floor name after a language switch.
    /// </summary>
    public override void ChangeLanauge(LanguageType type)
    {
        if (controller == null)
            return;

        if (GainTextLabel != null)
        {
            GainTextLabel.text = controller.GetStringInfoText(StableKey.GainProfit);
        }

        if (OpenFloorName != null)
        {
            OpenFloorName.text = controller.GetFloorStringInfoText(MyFloor);
        }
    }
}
