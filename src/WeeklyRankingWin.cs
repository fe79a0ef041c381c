/*
 * Shows the weekly ranking. Show sends the player's POP and nickname to the ranking service, then
 * fetches the top 100. It fills the player's own row, the remaining time and a reusable grid of
 * top users. Reopening within Constants.WeeklyRankingDelay seconds of the last successful load
 * reuses what is already shown and makes no request. The remaining time ticks every second only
 * while less than a day is left, and Hide stops that timer.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class WeeklyRankingWin : UIElement
{
    public UILabel RemainTimeLabel;
    public UILabel MyRankingLabel;
    public UILabel MyNickNameLabel;
    public UILabel MyPopularPointLabel;
    public UILabel MyPopularPointDigitLabel;
    public UIReuseGrid Grid;
    [Space(10), Header("[Fixed Label]")]
    public UILabel Title;
    public UILabel RankTitle;
    public UILabel NickNameTitle;
    public UILabel POPPointTitle;

    private string remainDay;
    private string remainTime;

    private long EndTimeTicks;

    /// <summary>
    /// Starts one delay in the past, so the first Show at any realtime of zero or more always loads
    /// from the server.
    /// </summary>
    private float lastOpenTime = -Constants.WeeklyRankingDelay;

    public override void Show()
    {
        // Without a network connection, the window does not open and no loading indicator appears.
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }

        controller.ShowLoading();

        if (lastOpenTime + Constants.WeeklyRankingDelay > Time.realtimeSinceStartup)
        {
            controller.HideLoading();
            // Hide stopped the per-second timer; under a day left it starts again.
            if (TimeSpan.FromTicks(EndTimeTicks - DateTime.UtcNow.Ticks).Days <= 0)
                InvokeRepeating("UpdateRemainTime", 0.0f, 1.0f);
            base.Show();
            return;
        }


        // Send Point
        GOS_AppHelper.Instance.Rank_SendRankingPoint(controller.GetStat().POP, controller.GetStat().Nickname, (sendResult) =>
        {
            if (!sendResult)
            {
                controller.HideLoading();
                return;
            }

            // Recv Rank
            GOS_AppHelper.Instance.Rank_GetWeeklyRanking(100, controller.GetStat().Nickname, (result, dic) =>
            {
                controller.HideLoading();

                if (!result)
                    return;

                if (dic == null)
                {
                    return;
                }

                if (!dic.ContainsKey("data"))
                {
                    return;
                }

                Dictionary<string, object> root = dic["data"] as Dictionary<string, object>;
                if (root == null || root.Count <= 0)
                    return;

                // The window opens only after a reply holding a non-empty data map; every failure
                // path just hides the loading indicator. The delay counts from this successful load,
                // so a failed send or fetch allows an immediate retry.
                lastOpenTime = Time.realtimeSinceStartup;
                SetupMyRanking(root);

                SetupRemainTime(root);

                SetupRankingDatas(root);

                base.Show();
            } );


        });
    }

    /// <summary>
    /// Both labels are cleared first, so any key missing from the reply leaves its label empty
    /// instead of holding the last load's value. The nickname comes from the local stat, not from
    /// the reply.
    /// </summary>
    void SetupMyRanking(Dictionary<string,object> root)
    {
        MyRankingLabel.text = string.Empty;
        MyPopularPointLabel.text = string.Empty;

        if (root.ContainsKey("rank"))
        {
            MyRankingLabel.text = (string)root["rank"];
        }

        if (root.ContainsKey("accPoint"))
        {
            // Same split as the ranking cells: points strictly between 1,000 and 1,000,000 stay
            // whole, and others show as a number plus a separate digit suffix.
            double value = Math.Log10(double.Parse((string)root["accPoint"]));
            string accPoint =
                CurrencyConverter.GetCurrencyIntoString(double.Parse((string)root["accPoint"]));
            if (3.0f < value && value < 6.0f)
            {
                MyPopularPointLabel.text = accPoint;
                if (MyPopularPointDigitLabel != null)
                {
                    MyPopularPointDigitLabel.text = string.Empty;
                }
            }
            else
            {
                if (MyPopularPointDigitLabel != null)
                {
                    MyPopularPointDigitLabel.text = CurrencyConverter.GetCurrentDigit(accPoint);
                }
                MyPopularPointLabel.text = CurrencyConverter.RemoveCurrentDigit(accPoint);
            }
        }   

        MyNickNameLabel.text = controller.GetStat().Nickname;
    }

    /// <summary>
    /// tickTime is read as .NET ticks and compared with the current UTC ticks. With more than a day
    /// left, the label shows whole days once, for example 2 for 2 days and 5 hours. With less than
    /// a day left, the per-second timer takes over, and once time is up the label is cleared. A
    /// missing time entry keeps the previous EndTimeTicks and label.
    /// </summary>
    void SetupRemainTime(Dictionary<string, object> root)
    {
        if (!root.ContainsKey("time"))
        {
            return;
        }

        Dictionary<string, object> serverTime = root["time"] as Dictionary<string, object>;
        if (serverTime == null)
        {
            return;
        }

        if (!serverTime.ContainsKey("tickTime"))
        {
            return;
        }

        EndTimeTicks = long.Parse((string)serverTime["tickTime"]);

        long remainTick = EndTimeTicks - DateTime.UtcNow.Ticks;

        if (remainTick <= 0)
        {
            RemainTimeLabel.text = string.Empty;
            return;
        }

        var timeLeft = TimeSpan.FromTicks(remainTick);
        if (timeLeft.Days > 0)
        {
            RemainTimeLabel.text = string.Format(remainDay, timeLeft.Days);
        }
        else
        {
            InvokeRepeating("UpdateRemainTime", 0.0f, 1.0f);
        }
    }

    /// <summary>
    /// Shows hours and minutes without padding, so 5 hours 7 minutes becomes "5 : 7". The timer
    /// cancels itself once the end time is reached.
    /// </summary>
    void UpdateRemainTime()
    {
        long remainTick = EndTimeTicks - DateTime.UtcNow.Ticks;
        if (remainTick <= 0)
        {
            RemainTimeLabel.text = string.Empty;
            CancelInvoke("UpdateRemainTime");
            return;
        }

        var timeLeft = TimeSpan.FromTicks(remainTick);
        RemainTimeLabel.text = string.Format(remainTime, timeLeft.Hours + " : " + timeLeft.Minutes);
    }

    /// <summary>
    /// The grid is cleared only when the reply holds a non-empty top list, so an empty or missing
    /// list keeps the previous rows. Entries that are not dictionaries are skipped but still use up
    /// an index. The cells are refreshed once, after all items have been added.
    /// </summary>
    void SetupRankingDatas(Dictionary<string, object> root)
    {
        if (!root.ContainsKey("top"))
        {
            return;
        }

        List<object> topUserList = root["top"] as List<object>;
        if (topUserList == null || topUserList.Count <= 0)
        {
            return;
        }

        Grid.ClearItem(true);

        for (int index = 0; index < topUserList.Count; ++index)
        {
            Dictionary<string, object> dic = topUserList[index] as Dictionary<string, object>;
            if (dic == null)
            {
                continue;
            }

            WeeklyRankingElementData item = new WeeklyRankingElementData(controller, (string)dic["rank"],
                (string)dic["accPoint"], (string)dic["nickname"]);
            item.Index = index;
            Grid.AddItem(item, false);
        }
        Grid.UpdateAllCellData();
    }

    public override void Hide()
    {
        // Because the timer is cancelled here, each Show must start it again, either through
        // SetupRemainTime or through the cached path.
        base.CancelInvoke("UpdateRemainTime");
        base.Hide();
    }
    
 

    public override void Refresh()
    {
    }

    public override void ChangeLanauge(LanguageType type)
    {
        if (controller == null)
            return;

        SetupFixedLabel();
    }

    /// <summary>
    /// remainDay and remainTime are the format strings for the remaining time label. This must
    /// therefore run through ChangeLanauge before a load fills that label.
    /// </summary>
    private void SetupFixedLabel()
    {
        Title.text = controller.GetStringInfoText(37);
        RankTitle.text = controller.GetStringInfoText(202);
        NickNameTitle.text = controller.GetStringInfoText(203);
        POPPointTitle.text = controller.GetStringInfoText(204);
        remainDay = controller.GetStringInfoText(194);
        remainTime = controller.GetStringInfoText(195);
    }
}
