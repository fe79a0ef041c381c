/*
 * Renders one weekly ranking row in a reusable scroll cell. UpdateData takes the row data and sets
 * the rank look, the nickname and the point labels. Every setup branch writes all of its labels,
 * so a recycled cell keeps nothing from the row it showed before.
 */
using UnityEngine;
using System;

public class WeeklyRankingElementWin : UIReuseScrollViewCell
{
    public UISprite BGSprite;
    public UISprite MedalSprite;
    public UILabel RankingLabel;
    public UILabel NickNameLabel;
    public UILabel PopularPointLabel;
    public UILabel PopularPointDigitLabel;

    WeeklyRankingElementData ElementData;
  
    public override void UpdateData(IReuseCellData CellData)
    {
        ElementData = CellData as WeeklyRankingElementData;
        if (ElementData == null)
        {
            Debug.Log("WeeklyRankingElementData is Null!!");
            return;
        }

        SetupRanking(ElementData.Rank);
        SetupNickname(ElementData.NickName);
        SetupAccPoint(ElementData.AccPoint);
    }

    /// <summary>
    /// Ranks are compared as strings. "1", "2" and "3" get a gold, silver or bronze medal on a
    /// tinted background with the rank text cleared. Any other value shows the rank as text with no
    /// medal.
    /// </summary>
    private void SetupRanking(string rank)
    {
        if(rank == "1")
        {
            BGSprite.color = new Color(252f / 255f, 224f / 255f, 93f / 255f, 1f);
            MedalSprite.spriteName = "img_ranking_medal_gold";
            RankingLabel.text = string.Empty;
        }
        else if (rank == "2")
        {
            BGSprite.color = new Color(225f / 255f, 225f / 255f, 225f / 255f, 1f);
            MedalSprite.spriteName = "img_ranking_medal_silver";
            RankingLabel.text = string.Empty;
        }
        else if (rank == "3")
        {
            BGSprite.color = new Color(220f / 255f, 196f / 255f, 158f / 255f, 1f);
            MedalSprite.spriteName = "img_ranking_medal_bronze";
            RankingLabel.text = string.Empty;
        }
        else
        {
            BGSprite.color = new Color(215f / 255f, 206f / 255f, 195f / 255f, 1f);
            MedalSprite.spriteName = string.Empty;
            RankingLabel.text = ElementData.Rank.ToString();
        }
    }

    private void SetupNickname(string nickname)
    {
        NickNameLabel.text = nickname;
    }

    private void SetupAccPoint(string accPoint)
    {
        // Points strictly between 1,000 and 1,000,000 show the whole converted string with an
        // empty digit label; any other value is split into a number and a digit suffix. For
        // example, 50000 gives a log of about 4.7 and stays in one label, while 1000 gives exactly
        // 3 and is split.
        double value = Math.Log10(double.Parse(accPoint));
        string accPointString =
            CurrencyConverter.GetCurrencyIntoString(double.Parse(accPoint));

        if (3.0f < value && value < 6.0f)
        {
            PopularPointLabel.text = accPointString;
            if (PopularPointDigitLabel != null)
            {
                PopularPointDigitLabel.text = string.Empty;
            }
        }
        else
        {
            if (PopularPointDigitLabel != null)
            {
                PopularPointDigitLabel.text = CurrencyConverter.GetCurrentDigit(accPointString);
            }
            PopularPointLabel.text = CurrencyConverter.RemoveCurrentDigit(accPointString);
        }
    }
}
