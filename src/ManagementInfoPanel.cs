/*
 * Fills the profile tab of the management screen from the player's stats and the data tables.
 * Setup needs the controller to be set. It reads the skin, boost and business grade tables once
 * and hands them to three helpers: one for the idol snapshot, one for the summed skin boost, and
 * one for the business grade block. The grade block shows the current grade and the next two
 * thresholds with a two-part progress gauge. Renaming opens the nickname window in its charge mode
 * and pushes the new name to this label and to an open building window.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManagementInfoPanel : UIElement
{
    #region Variable...

    public UILabel nickNameLabel;                   //a. 아이돌 이름
    public UISprite snapShotSprite;                 //a. 아이돌 이미지

    public UILabel boostValueLable;                 //a. 아이돌 스킨 부스트 (y. 배율 값)

    public UILabel bizGradeUnit1Label;              //a. 비즈니스 등급 문장 (1. 달성 기준)
    public UISprite bizGradeUnit1Trophy;            //a. 비즈니스 등급 트로피 (1. 달성 기준)
    public UILabel bizGradeUnit2Label;              //a. 비즈니스 등급 문장 (2. 달성 기준)
    public UISprite bizGradeUnit2Trophy;            //a. 비즈니스 등급 트로피 (2. 달성 기준)
    public UILabel bizGradeUnit3Label;              //a. 비즈니스 등급 문장 (3. 달성 기준)
    public UISprite bizGradeUnit3Trophy;            //a. 비즈니스 등급 트로피 (3. 달성 기준)

    public UISprite bizGaugeSprite;                 //a. 비즈니스 등급 게이지바 (y. 비율 값)
    public UILabel bizGradeLable;                   //a. 비즈니스 등급 (y. 숫자)
    public UISprite bizBoostSprite;                 //a. 비즈니스 등급 부스트 이미지 (y. 달려있는 부스트 이미지)
    public UILabel bizBoostLabel;                   //a. 비즈니스 등급 부스트 설명 (y. 배율 값)

    public UILabel totalRevenueLabel;               //a. 누적수익
    public UILabel weeklyPopLabel;                  //a. 주간 인기도 수치

    [Space(10)]
    [Header("[Fixed Label]")]
    public UILabel PopBoostLabel;                   // 인기도부스트
    public UILabel BizGradeName;                    // 경영등급
    public UILabel TotalRevenueName;                // 누적수입
    public UILabel WeeklyPopName;                   // 주간 인기도
    public UILabel WeeklyRankingBtnLabel;           // 주간 순위보기 버튼

    #endregion

    #region public function...
    
    public void Setup()
    {
        GameStat stat = controller.GetStat();

        IdolShapeInfoTable idolShapeInfoTable = controller.GetDataTable(TableDataID.IdolShapeInfo) as IdolShapeInfoTable;
        BoostInfoTable boostInfoTable = controller.GetDataTable(TableDataID.BoostInfo) as BoostInfoTable;
        BizGradeInfoTable bizGradeInfoTable = controller.GetDataTable(TableDataID.BizGradeInfo) as BizGradeInfoTable;

        nickNameLabel.text = stat.Nickname;

        // The snapshot comes from the equipped skin's row, not from the idol group; an unknown
        // skin ID leaves the sprite blank.
        SetupSnapShot(idolShapeInfoTable.GetData(stat.NowIdolSkinID) as IdolShapeInfo);
        SetupBoost(idolShapeInfoTable, boostInfoTable, stat);
        SetupBiz(bizGradeInfoTable, boostInfoTable, stat);
    }

    private void SetupSnapShot(IdolShapeInfo info)
    {
        if (info == null)
        {
            this.snapShotSprite.spriteName = string.Empty;
            return;
        }

        this.snapShotSprite.spriteName = info.ResIconName;
    }

    /// <summary>
    /// Sums the boost Rate of every owned skin, equipped or not. It skips IDs of zero or less and
    /// any skin or boost missing from its table.
    /// </summary>
    private void SetupBoost(IdolShapeInfoTable idolShapeInfoTable, BoostInfoTable boostInfoTable, GameStat stat)
    {
        // 부스트 표시
        int totalRate = 0;

        List<int> haveSkin = stat.GetHaveSkinsID();

        for (int i = 0; i < haveSkin.Count; i++)
        {
            if (haveSkin[i] <= 0)
                continue;

            IdolShapeInfo shapeInfo = idolShapeInfoTable.GetData(haveSkin[i]) as IdolShapeInfo;

            if (shapeInfo == null)
                continue;

            BoostInfo boostInfo = boostInfoTable.GetData(shapeInfo.BoostID) as BoostInfo;

            if (boostInfo == null)
                continue;

            totalRate += boostInfo.Rate;
        }

        // Rates are in hundredths, so owning skins with rates 50 and 100 gives totalRate 150 and
        // shows "X 1.5". With no owned skins it shows "X 0".
        this.boostValueLable.text = "X " + ((float)totalRate * 0.01f).ToString();
    }

    private void SetupBiz(BizGradeInfoTable bizGradeInfoTable, BoostInfoTable boostInfoTable, GameStat stat)
    {
        int bizGrade = stat.BizGrade;
        // Three consecutive grade rows are read: the current grade and the next two. Each row's
        // RequiredTotalRevenue feeds a threshold label, and a missing row blanks its label and
        // trophy.
        BizGradeInfo bizGradeInfo_1 = bizGradeInfoTable.GetData(bizGrade) as BizGradeInfo;

        if (bizGradeInfo_1 != null)
        {
            this.bizGradeUnit1Label.text = CurrencyConverter.GetCurrencyIntoString(bizGradeInfo_1.RequiredTotalRevenue);
            this.bizGradeUnit1Trophy.spriteName = bizGradeInfo_1.GradeIconName;
        }
        else
        {
            this.bizGradeUnit1Label.text = string.Empty;
            this.bizGradeUnit1Trophy.spriteName = string.Empty;
        }

        BizGradeInfo bizGradeInfo_2 = bizGradeInfoTable.GetData(bizGrade + 1) as BizGradeInfo;

        if (bizGradeInfo_2 != null)
        {
            this.bizGradeUnit2Label.text = CurrencyConverter.GetCurrencyIntoString(bizGradeInfo_2.RequiredTotalRevenue);
            this.bizGradeUnit2Trophy.spriteName = bizGradeInfo_2.GradeIconName;
        }
        else
        {
            this.bizGradeUnit2Label.text = string.Empty;
            this.bizGradeUnit2Trophy.spriteName = string.Empty;
        }

        BizGradeInfo bizGradeInfo_3 = bizGradeInfoTable.GetData(bizGrade + 2) as BizGradeInfo;

        if (bizGradeInfo_3 != null)
        {
            this.bizGradeUnit3Label.text = CurrencyConverter.GetCurrencyIntoString(bizGradeInfo_3.RequiredTotalRevenue);
            this.bizGradeUnit3Trophy.spriteName = bizGradeInfo_3.GradeIconName;
        }
        else
        {
            this.bizGradeUnit3Label.text = string.Empty;
            this.bizGradeUnit3Trophy.spriteName = string.Empty;
        }

        // 50% 기준으로 그래프
        this.bizGaugeSprite.fillAmount = 0f;

        if (bizGradeInfo_1 != null && bizGradeInfo_2 != null)
        {
            // The first half of the gauge tracks revenue from zero up to the next threshold, and
            // the second half tracks revenue from that threshold to the one after. With a next
            // threshold of 1000 and revenue of 500, the fill is 0.25. With thresholds of 1000 and
            // 3000 and revenue of 2000, it is 0.5 + 1000/2000 × 0.5 = 0.75. Past the next
            // threshold with no third row, it stays at 0.
            if (stat.TotalRevenue <= bizGradeInfo_2.RequiredTotalRevenue)
            {
                // 최초 등급부터 ~ 다음 등급
                this.bizGaugeSprite.fillAmount = (float)(stat.TotalRevenue / bizGradeInfo_2.RequiredTotalRevenue) * 0.5f;
            }
            else if (bizGradeInfo_3 != null)
            {
                // 다음 등급 ~ 다다음 등급
                this.bizGaugeSprite.fillAmount = 0.5f + (float)((stat.TotalRevenue - bizGradeInfo_2.RequiredTotalRevenue) / (bizGradeInfo_3.RequiredTotalRevenue - bizGradeInfo_2.RequiredTotalRevenue)) * 0.5f;
            }
        }

        this.bizGradeLable.text = stat.BizGrade.ToString();

        // The boost shown is the current grade row's permanent boost. Its localized name string is
        // formatted with the rate as a multiplier, so Rate 120 passes 1.2.
        BoostInfo boostInfo = boostInfoTable.GetData(bizGradeInfo_1.PermanentBoostID) as BoostInfo;

        // 통상 배율만
        this.bizBoostSprite.spriteName = boostInfo.IconResName;
        this.bizBoostLabel.text = string.Format(controller.GetStringInfoText(boostInfo.NameStringKey), (float)boostInfo.Rate * 0.01f);

        this.totalRevenueLabel.text = CurrencyConverter.GetCurrencyIntoString(stat.TotalRevenue);
        this.weeklyPopLabel.text = CurrencyConverter.GetCurrencyIntoString(stat.POP);
    }

    #endregion

    #region ui event...

    public void OnClickWeeklyRanking()
    {
        this.owner.OpenWeeklyRankingWindow();
    }

    public void OnClickChangeNickName()
    {
        IdolShapeInfoTable idolShapeInfoTable = controller.GetDataTable(TableDataID.IdolShapeInfo) as IdolShapeInfoTable;

        if (idolShapeInfoTable == null)
            return;

        IdolShapeInfo shapeInfo = idolShapeInfoTable.GetData(controller.GetStat().NowIdolSkinID) as IdolShapeInfo;

        if (shapeInfo == null)
            return;

        // The setup callback shows the charge and close buttons and hides the free one, the
        // reverse of the first-naming setup, so this rename goes through the paid submit.
        owner.OpenNicknameWindow(shapeInfo.ResIconName, true,
            (window) =>
            {
                window.ChargeButton.gameObject.SetActive(true);
                window.FreeButton.gameObject.SetActive(false);
                window.CloseButton.gameObject.SetActive(true);
            },
            // after pay 
            (nickname) =>
            {
                // This callback runs only after a paid rename completes. The building window is
                // updated only when GetWindow returns one that casts to DummyBuildingWin.
                this.nickNameLabel.text = nickname;

                // 빌딩 윈도우가 열려있으면 거기에도 바뀌어야한다
                DummyBuildingWin window = this.owner.GetWindow(WinNames.BuildingWin) as DummyBuildingWin;

                if (window == null)
                    return;

                window.SetIdolName(nickname);
            }
            );
    }

    #endregion

    #region override function...

    public override void Refresh()
    {
    }

    public override void ChangeLanauge(LanguageType type)
    {
        if (controller == null)
            return;

        this.SetupFixedLabel();
    }

    private void SetupFixedLabel()
    {
        // String key 199 is the same boost caption the skin cells use.
        this.PopBoostLabel.text = controller.GetStringInfoText(199);
        this.BizGradeName.text = controller.GetStringInfoText(34);
        this.TotalRevenueName.text = controller.GetStringInfoText(35);
        this.WeeklyPopName.text = controller.GetStringInfoText(36);
        this.WeeklyRankingBtnLabel.text = controller.GetStringInfoText(37);
    }

    #endregion
}
