/*
 * Shows the business grade upgrade card. Show reads the stat's total revenue and asks the grade
 * table which grade that revenue reaches. It then fills a three-step trophy row with a progress
 * gauge, followed by a current-versus-next card showing each grade's permanent boost rate. If
 * either grade or its boost is missing from the tables, the window hides instead of opening. The
 * upgrade button writes the computed grade into the stat and hands over to UpgradeContractWin.
 */
using UnityEngine;

public class UpgradeBizWin : UIElement
{
    public UISprite CurrentBizTrophy;
    public UISprite NextBizTrophy;

    public UILabel CurrentBizGradeLabel;
    public UILabel CurrentBoostSpeedLabel;

    public UILabel NextBizGradeLabel;
    public UILabel NextBoostSpeedLabel;

    public UISprite Upgrade1BizTrophy;
    public UILabel Upgrade1BizLabel;
    public UISprite Upgrade2BizTrophy;
    public UILabel Upgrade2BizLabel;
    public UISprite Upgrade3BizTrophy;
    public UILabel Upgrade3BizLabel;

    public UISprite bizGaugeSprite;

    [Space(10), Header("[Fixed Label]")]
    public UILabel Desc;
    public UILabel BtnOKLabel;

    /// <summary>
    /// Format string for both boost labels. Only SetupFixedLabel fills it, so ChangeLanauge must
    /// have run before Show formats with it.
    /// </summary>
    private string ProfitSpeed;
    /// <summary>
    /// The grade reached by total revenue. Show computes it and OnClickUpgradeButton commits it,
    /// with no re-read in between.
    /// </summary>
    private int     NextGrade { get; set; }


    public override void Show()
    {
        GameStat stat = controller.GetStat();

        BizGradeInfoTable bizGradeInfoTable = controller.GetDataTable(TableDataID.BizGradeInfo) as BizGradeInfoTable;
        if (bizGradeInfoTable == null)
        {
            Hide();
            return;

        }
        BoostInfoTable boostInfoTable = controller.GetDataTable(TableDataID.BoostInfo) as BoostInfoTable;
        if (boostInfoTable == null)
        {
            Hide();
            return;

        }

        double totalRevenue = stat.GetMoney(MoneyType.TotalRevenue);
        NextGrade = bizGradeInfoTable.GetGradeByMoney(totalRevenue);

        SetupBizTrophy(bizGradeInfoTable, boostInfoTable, NextGrade, stat);

        // A false result means SetupBizCard has already hidden the window, so base.Show and the
        // View_Biz analytics event are both skipped.
        if (!SetupBizCard(bizGradeInfoTable, boostInfoTable, NextGrade, stat))
        {
            return;
        }
      
        base.Show();

        SocialService.LogAnalytics("View_Biz", "BizGrade", NextGrade);
    }

    /// <summary>
    /// Fills three trophy slots with the stat's current grade and the two grades after it, each
    /// labelled with its required total revenue. A grade absent from the table blanks its slot, so
    /// near the top grade the row ends in empty slots.
    /// </summary>
    private void SetupBizTrophy(BizGradeInfoTable bizGradeInfoTable, BoostInfoTable boostInfoTable, int nextGrade, GameStat stat)
    {
        BizGradeInfo currentBizGradeInfo = bizGradeInfoTable.GetData(stat.BizGrade) as BizGradeInfo;
        if (currentBizGradeInfo != null)
        {
            Upgrade1BizLabel.text = CurrencyConverter.GetCurrencyIntoString(currentBizGradeInfo.RequiredTotalRevenue);
            Upgrade1BizTrophy.spriteName = currentBizGradeInfo.GradeIconName;
        }
        else
        {
            Upgrade1BizLabel.text = string.Empty;
            Upgrade1BizTrophy.spriteName = string.Empty;
        }

        BizGradeInfo nextupgrade1GradeInfo = bizGradeInfoTable.GetData(stat.BizGrade + 1) as BizGradeInfo;
        if (nextupgrade1GradeInfo != null)
        {
            Upgrade2BizLabel.text = CurrencyConverter.GetCurrencyIntoString(nextupgrade1GradeInfo.RequiredTotalRevenue);
            Upgrade2BizTrophy.spriteName = nextupgrade1GradeInfo.GradeIconName;
        }
        else
        {
            Upgrade2BizLabel.text = string.Empty;
            Upgrade2BizTrophy.spriteName = string.Empty;
        }

        BizGradeInfo nextupgrade2GradeInfo = bizGradeInfoTable.GetData(stat.BizGrade + 2) as BizGradeInfo;
        if (nextupgrade2GradeInfo != null)
        {
            Upgrade3BizLabel.text = CurrencyConverter.GetCurrencyIntoString(nextupgrade2GradeInfo.RequiredTotalRevenue);
            Upgrade3BizTrophy.spriteName = nextupgrade2GradeInfo.GradeIconName;
        }
        else
        {
            Upgrade3BizLabel.text = string.Empty;
            Upgrade3BizTrophy.spriteName = string.Empty;
        }
        // The gauge shows how far along the row revenue has reached. With BizGrade 3, a NextGrade
        // of 4 gives 0.5, 5 or more gives 1.0, and 3 or less gives 0.
        if (nextGrade == stat.BizGrade + 1)
        {
            bizGaugeSprite.fillAmount = 0.5f;
        }
        else if (nextGrade > stat.BizGrade + 1)
        {
            bizGaugeSprite.fillAmount = 1.0f;
        }
        else
        {
            bizGaugeSprite.fillAmount = 0.0f;
        }

    }

    /// <summary>
    /// Returns false after hiding the window when the current or next grade is missing, or when the
    /// boost its PermanentBoostID points to is missing. Returns true once both halves of the card
    /// are filled.
    /// </summary>
    private bool SetupBizCard(BizGradeInfoTable bizGradeTable, BoostInfoTable boostTable, int nextGrade, GameStat stat)
    {
        //Normal Biz
        BizGradeInfo currentGradeInfo = bizGradeTable.GetData(stat.BizGrade) as BizGradeInfo;
        BoostInfo currentBoostInfo = currentGradeInfo == null ? null : boostTable.GetData(currentGradeInfo.PermanentBoostID) as BoostInfo;
        if (currentGradeInfo == null || currentBoostInfo == null)
        {
            Hide();
            return false;
        }

        CurrentBizTrophy.spriteName = currentGradeInfo.GradeIconName;
        CurrentBizGradeLabel.text = currentGradeInfo.Level.ToString();
        // Rate is scaled by 0.01 before formatting, so a Rate of 150 reaches the format string as
        // 1.5.
        CurrentBoostSpeedLabel.text = string.Format(ProfitSpeed, 0.01f * currentBoostInfo.Rate);

        BizGradeInfo nextGradeInfo = bizGradeTable.GetData(nextGrade) as BizGradeInfo;
        BoostInfo nextBoostInfo = nextGradeInfo == null ? null : boostTable.GetData(nextGradeInfo.PermanentBoostID) as BoostInfo;
        if (nextGradeInfo == null || nextBoostInfo == null)
        {
            Hide();
            return false;
        }        
        
        NextBizTrophy.spriteName = nextGradeInfo.GradeIconName;
        NextBizGradeLabel.text = nextGradeInfo.Level.ToString();
        NextBoostSpeedLabel.text = string.Format(ProfitSpeed, 0.01f * nextBoostInfo.Rate);
        return true;
    }    

    public override void Refresh()
    {

    }

    public void OnClickUpgradeButton()
    {
        GameStat stat = controller.GetStat();
        // Writes the grade chosen in Show straight into the stat. The contract window opened below
        // calls controller.Prestage once its animation ends.
        stat.BizGrade = NextGrade;

        SocialService.LogAnalytics("Upgrade_Biz", "BizGrade", NextGrade);

        Hide();

        owner.HideOpenedWindow();

        owner.OpenWindow(WinNames.UpgradeContractWin);
    }
    public override void ChangeLanauge(LanguageType type)
    {
        if (controller == null)
            return;

        SetupFixedLabel();

    }

    /// <summary>
    /// Loads the localized texts. ProfitSpeed is kept as a format string for SetupBizCard rather
    /// than placed on a label.
    /// </summary>
    private void SetupFixedLabel()
    {
        ProfitSpeed = controller.GetStringInfoText(235);
        Desc.text = controller.GetStringInfoText(73);
        BtnOKLabel.text = controller.GetStringInfoText(74);
    }
}
