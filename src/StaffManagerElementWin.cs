/*
 * Displays one VIP staff row showing the next grade to buy. The row has an icon, a name with that
 * grade's level, a boost description, and a money cost split into a number and a magnitude suffix.
 * SetData fills the row and records the VIP key, floor and target level. Refresh enables the
 * button only when that grade exists and the player can afford it, and CanBuy reports the result
 * to the parent window. Upgrade purchases through the controller and always fires the parent's
 * callback.
 */
using UnityEngine;
using System.Text;
using System;

public class StaffManagerElementWin : UIElement
{
    public UISprite NPCIcon;

    public UILabel NameLevel;
    public UILabel Description;

    public UILabel Cost;
    public UILabel CostDigit;
    public UISprite CostSprite;
    public UIButton LevelUpButton;

    /// <summary>
    /// Kept so that ChangeLanauge can rebuild the row by calling SetData again with the same
    /// inputs.
    /// </summary>
    VipInfo nowInfo = null;
    VipGradeInfo nowGradeInfo = null;

    Action upgradeCallback;

    StringBuilder stringBuilder = new StringBuilder(64);

    int tableInfoID = Constants.InvalidID;
    int nextLevel = Constants.InvalidLevel;
    int floor = Constants.InvalidFloor;

    /// <summary>
    /// True only when the button exists and is enabled, so it reflects the last Refresh or SetData.
    /// </summary>
    public bool CanBuy()
    {
        return (LevelUpButton == null || LevelUpButton.isEnabled == false) ? false : true;
    }

    public void SetUpgradeCallback(Action callback)
    {
        upgradeCallback = callback;
    }

    public void SetData(VipInfo nowLevelInfo, VipGradeInfo gradeInfo)
    {
        if(nowLevelInfo == null || gradeInfo == null)
        {
            return;
        }

        nowInfo = nowLevelInfo;
        nowGradeInfo = gradeInfo;

        NPCIcon.spriteName = nowLevelInfo.UIIconName;

        // The builder is reused across calls, so it is cleared first.
        stringBuilder.Remove(0, stringBuilder.Length);
        stringBuilder.Append(controller.GetStringInfoText(nowLevelInfo.NameStringKey));
        stringBuilder.Append(" LV.");

        tableInfoID = nowLevelInfo.ID;

        // The shown level is that of the grade passed in, which the parent supplies as the next
        // grade to buy.
        stringBuilder.Append(gradeInfo.Level.ToString());

        NameLevel.text = stringBuilder.ToString();

        tableInfoID = nowLevelInfo.ID;
        floor = nowLevelInfo.FloorNum;

        BoostInfo boostInfo = controller.GetDataTable(TableDataID.BoostInfo, gradeInfo.BoostID) as BoostInfo;
        
        // Boosts with affect type None show their name alone. Other boosts format the rate with
        // two decimals, e.g. a Rate of 150 becomes "1.50".
        if(boostInfo == null || boostInfo.AffectType == (int)BoostAffectType.None)
             Description.text = boostInfo == null ? string.Empty : controller.GetStringInfoText(boostInfo.NameStringKey);
        else
        {
            var rate = (float)boostInfo.Rate / 100f;
            Description.text = boostInfo == null ? string.Empty : string.Format(controller.GetStringInfoText(boostInfo.NameStringKey), rate.ToString("F2"));
        }

        LevelUpButton.isEnabled = true;

        // Log10 of the cost picks the layout. Above 1,000 and below 1,000,000, the full converted
        // string goes into Cost with no suffix; e.g. 5000 gives about 3.7. Otherwise the string is
        // split into a number and a suffix. A cost of exactly 1000 gives 3 and a cost of 0 gives
        // negative infinity, so both take the split branch.
        var digit = Math.Log10(gradeInfo == null ? 0 : gradeInfo.Cost);

        if (digit > 3 && digit < 6)
        {
            Cost.text = CurrencyConverter.GetCurrencyIntoString(gradeInfo.Cost);
            CostDigit.text = string.Empty;
        }
        else
        {
            var costString = CurrencyConverter.GetCurrencyIntoString(gradeInfo.Cost);
            Cost.text = CurrencyConverter.RemoveCurrentDigit(costString);

            var digitString = CurrencyConverter.GetCurrencyIntoString(gradeInfo.Cost);
            CostDigit.text = CurrencyConverter.GetCurrentDigit(digitString);
        }

        // The grade just shown is the one that Refresh prices and Upgrade buys.
        nextLevel = gradeInfo.Level;      
    }

    public override void Refresh()
    {
        if (controller == null)
        {
            return;
        }
        
        VipGradeInfo nextVipGradeInfo = controller.GetNPCsGradeDataTable(TableDataID.VipGradeInfo, tableInfoID, nextLevel) as VipGradeInfo;
        if (nextVipGradeInfo == null)
        {
            LevelUpButton.isEnabled = false;
        }
        else if(controller.GetStat().GetMoney(MoneyType.Money) < nextVipGradeInfo.Cost)
        {
            LevelUpButton.isEnabled = false;
        }
        else
        {            
            LevelUpButton.isEnabled = true;
        }
    }

    public void Buy()
    {
        if (controller == null)
        {
            return;
        }
    }

    public void Upgrade()
    {
        if (controller == null)
        {
            return;
        }

        // Level 1 means the VIP is not on the floor yet, so it is added. Any higher level raises
        // the existing VIP on that floor by one.
        if (nextLevel == 1)
        {
            if (controller.AddVIP(floor) == true)
            {
                SoundService.Instance.PlayFx("staff_upgrade");

                SocialService.LogAnalytics(string.Format("UpgradeF{0}_VIP", floor), 
                    new Firebase.Analytics.Parameter("BizGrade", controller.GetStat().BizGrade),
                    new Firebase.Analytics.Parameter("UpgradeLevel", nextLevel));
            }
        }
        else
        {
            if (controller.UpgradeVIP(floor, 1) == true)
            {
                SoundService.Instance.PlayFx("staff_upgrade");

                SocialService.LogAnalytics(string.Format("UpgradeF{0}_VIP", floor), 
                    new Firebase.Analytics.Parameter("BizGrade", controller.GetStat().BizGrade),
                    new Firebase.Analytics.Parameter("UpgradeLevel", nextLevel));
            }
        }

        // Runs even when the purchase fails, so the parent list always rebuilds.
        if (upgradeCallback != null)
        {
            upgradeCallback();
        }
    }

    public override void ChangeLanauge(LanguageType type)
    {
        if (controller == null)
        {
            return;
        }

        controller.GetStringInfoText(0);

        SetData(nowInfo, nowGradeInfo);
    }
}
