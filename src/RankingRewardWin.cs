/*
 * Shows last week's ranking rewards and the player's own rank, fetched from the server by nickname
 * when the window opens. Show enables the reward button and displays a loading indicator. Only a
 * successful response with a non-empty data map stores Rank and Weekly, fills the labels from the
 * RankingRewardInfo table and shows the window. The reward button records the week number and
 * passes a request to TORREREN_MailCS.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankingRewardWin : UIElement
{
	public UILabel[] RankingLabels;

	public UILabel[] ChamsimLabels;

	public UILabel MyRankingLabel;

	public UIButton RewardButton;

	[Space(10f)]
	[Header("[Fixed Label]")]
	public UILabel TitleLable;

	public UILabel TopDescriptionLabel;

	public UILabel RankingTItleLabel;

	public UILabel ChamsimTitleLabel;

	public UILabel MiddleDescriptionLabel;

	public UILabel MyRankingTitleLabel;

	public UILabel ButtonLabel;

	public UILabel BottomDescriptionLabel;

	private long Rank
	{
		get;
		set;
	}

	private long Weekly
	{
		get;
		set;
	}

	public override void Show()
	{
		RewardButton.isEnabled = true;
		UIElement.controller.ShowLoading();
		GOS_AppHelper.Instance.Rank_GetLastMyWeeklyRanking(UIElement.controller.GetStat().Nickname, (bool result, Dictionary<string, object> dic) =>
		{
			UIElement.controller.HideLoading();
			// On failure, missing data or an empty map, the loading indicator is hidden but the
			// window never appears.
			if (!result || dic == null || !dic.ContainsKey("data"))
			{
				return;
			}
			Dictionary<string, object> data = dic["data"] as Dictionary<string, object>;
			if (data == null || data.Count <= 0)
			{
				return;
			}
			Rank = 0L;
			Weekly = 0L;
			// A missing key leaves the value at zero; a present value must be a boxed long,
			// because an unboxing cast to long throws for any other type.
			if (data.ContainsKey("rank"))
			{
				Rank = (long)data["rank"];
			}
			if (data.ContainsKey("weekly"))
			{
				Weekly = (long)data["weekly"];
			}
			SetupRankingUI();
			base.Show();
		});
	}

	private void SetupRankingUI()
	{
		RankingRewardInfoTable rankingRewardInfoTable = UIElement.controller.GetDataTable(TableDataID.RankingRewardInfo) as RankingRewardInfoTable;
		if (rankingRewardInfoTable == null)
		{
			return;
		}
		// Table rows are looked up by 1-based rank (i + 1) while the labels use 0-based i, so both
		// label arrays need at least Datas.Count slots; null slots are skipped.
		for (int i = 0; i < rankingRewardInfoTable.Datas.Count; i++)
		{
			RankingRewardInfo rewardInfo = rankingRewardInfoTable.GetRewardInfo(i + 1);
			if (rewardInfo != null)
			{
				if (null != RankingLabels[i])
				{
					RankingLabels[i].text = UIElement.controller.GetStringInfoText(rewardInfo.TitleStringKey);
				}
				if (null != ChamsimLabels[i])
				{
					ChamsimLabels[i].text = rewardInfo.RewardAmount.ToString("N0");
				}
			}
		}
		// A zero or missing rank displays a dash.
		if (Rank <= 0L)
		{
			MyRankingLabel.text = "-";
		}
		else
		{
			MyRankingLabel.text = Rank.ToString();
		}
	}

	public void OnClickRewardButton()
	{
		// The week is recorded on the player stat before the request, and the version string falls
		// back to "unknown" when the ProjectSetting table is missing.
		UIElement.controller.GetStat().LastWeekNum = (int)Weekly;
		SocialService.LogAnalytics("Request_RankingReward");
		ProjectSetting projectSetting = UIElement.controller.GetDataTable(TableDataID.ProjectSetting) as ProjectSetting;
		GOS_AppHelper.Instance.TORREREN_MailCS("Request Reward", GOS_AppHelper.Instance.TORREREN_UserID, (projectSetting != null) ? projectSetting.Setting.Version : "unknown");
	}

	public override void Hide()
	{
		base.Hide();
	}

	public override void Refresh()
	{
	}

	public override void ChangeLanauge(LanguageType type)
	{
		if (UIElement.controller != null)
		{
			SetupFixedLabel();
		}
	}

	private void SetupFixedLabel()
	{
		TitleLable.text = UIElement.controller.GetStringInfoText(220);
		TopDescriptionLabel.text = UIElement.controller.GetStringInfoText(221);
		RankingTItleLabel.text = UIElement.controller.GetStringInfoText(223);
		ChamsimTitleLabel.text = UIElement.controller.GetStringInfoText(224);
		MiddleDescriptionLabel.text = UIElement.controller.GetStringInfoText(222);
		MyRankingTitleLabel.text = UIElement.controller.GetStringInfoText(207);
		ButtonLabel.text = UIElement.controller.GetStringInfoText(225);
		BottomDescriptionLabel.text = UIElement.controller.GetStringInfoText(226);
	}
}
