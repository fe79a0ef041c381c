/*
 * A single fame upgrade entry. SetData fills the icon, the name with its level, the boost
 * description and the cost labels from a fame row and its grade row. The level-up action forwards
 * to a callback supplied through SetUpgradeCallback.
 */
using UnityEngine;
using System.Text;
using System;

public class UpgradeFameElementWin : UIElement {
    public UISprite Icon;
    public UILabel Name;
    public UILabel Description;
    public UILabel Cost;
    public UILabel CostDigit;
    public UIButton LevelUpButton;
    public UISprite ButtonSprite;

    private Action upgradeCallback;

    private int tableInfoID = Constants.InvalidID;
    private int nextLevel = Constants.InvalidLevel;

    /// <summary>
    /// Reused on every SetData call, so building the name does not allocate a new builder.
    /// </summary>
    StringBuilder stringBuilder = new StringBuilder(64);

    public void SetUpgradeCallback(Action callback) {
        upgradeCallback = callback;
    }

    /// <summary>
    /// Does nothing when either info is null, which leaves the labels from the previous data in
    /// place.
    /// </summary>
    public void SetData(FameInfo nowLevelInfo, FameGradeInfo gradeInfo) {
        if (nowLevelInfo == null || gradeInfo == null)
            return;

        // SetIcon
        Icon.spriteName = nowLevelInfo.ResIconName;

        // SetName
        stringBuilder.Remove(0, stringBuilder.Length);
        stringBuilder.Append(nowLevelInfo.Name);
        stringBuilder.Append(" LV.");
        tableInfoID = nowLevelInfo.ID;
        stringBuilder.Append(gradeInfo.Level.ToString());
        
        Name.text = stringBuilder.ToString();
        tableInfoID = nowLevelInfo.ID;

        // SetSpec
        BoostInfo boostInfo = controller.GetDataTable(TableDataID.BoostInfo , gradeInfo.BoostID) as BoostInfo;        
        Description.text = boostInfo == null ? string.Empty : boostInfo.Desc;

        LevelUpButton.enabled = true;
        Cost.text = Constants.MoneyPrefix + gradeInfo.Cost.ToString();
        string costText = CurrencyConverter.GetCurrencyIntoString(gradeInfo.Cost);
        // Cost shows the prefix plus the raw number, while CostDigit shows only the digit suffix
        // taken from the converted currency string.
        CostDigit.text = CurrencyConverter.GetCurrentDigit(costText);

        nextLevel = gradeInfo.Level;
    }

    public override void Refresh() {
    }


    public void Buy() {
        if (controller == null)
            return;
    }
    /// <summary>
    /// Forwards to the callback set by SetUpgradeCallback. Without a controller or a callback,
    /// nothing happens.
    /// </summary>
    public void Upgrade() {
        if (controller == null)
            return;

        if (upgradeCallback != null)
            upgradeCallback();
    }

    public override void ChangeLanauge(LanguageType type) {
        if (controller == null)
            return;

        controller.GetStringInfoText(0);
    }
}
