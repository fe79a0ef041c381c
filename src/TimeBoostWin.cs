/*
 * Offers a timed boost that is earned by watching a rewarded ad, and shows how much boost time is
 * left. Show starts loading the ad and chooses the first-time layout when the stored boost time is
 * zero or less. Otherwise it chooses the extended layout with a countdown that runs every second.
 * It enables the ad button only if the ad has already loaded. A completed ad adds time to the
 * stored boost, and Hide stops the countdown.
 */
using UnityEngine;

public class TimeBoostWin : UIElement
{
    public UIButton ShowADButton;
    public UISprite ActiveTextSprite;
    public UILabel MainDescriptionLabel;
    public UILabel SubDescriptionLabel;
    public UILabel RemainTimeLabel;
    public UILabel ButtonLabel;

    #region Labels
    [Space(10f)]
    [Header("[Fixed Label]")]
    public UILabel TitleLabel;
    #endregion

    public override void Show()
    {
        if (controller != null)
        {
            controller.GetGameMain().GetZalnotroMgr().RewardedVideoAd_Load(ADKey.Offline);
        }
        else
        {
            return;
        }

        if ( controller.GetStat().TimeBoostAmountMulti <= 0 )
        {
            ShowFirstUI();
        }
        else
        {
            ShowExtendUI();
            // Runs UpdateRemainTime at once and then every second until Hide or an expired boost
            // cancels it.
            InvokeRepeating("UpdateRemainTime", 0f, 1);
        }

        ShowADButton.isEnabled = controller.GetGameMain().GetZalnotroMgr().RewardedVideoAd_IsLoaded(ADKey.Offline);
        base.Show();
        SocialService.LogAnalytics("View_TimeBoost");
    }

    void ShowFirstUI()
    {
        ActiveTextSprite.gameObject.SetActive(false);
        MainDescriptionLabel.text = controller.GetStringInfoText(9);
        SubDescriptionLabel.text = controller.GetStringInfoText(10);
        RemainTimeLabel.text = string.Empty;
        ButtonLabel.text = controller.GetStringInfoText(69);
    }

    void ShowExtendUI()
    {
        
        ActiveTextSprite.gameObject.SetActive(true);
        MainDescriptionLabel.text = string.Empty;
        SubDescriptionLabel.text = controller.GetStringInfoText(12);
        ButtonLabel.text = controller.GetStringInfoText(13);
    }

    void UpdateRemainTime()
    {
        if ( controller.GetStat().TimeBoostAmountMulti <= 0 )
        {
            CancelInvoke("UpdateRemainTime");
        }

        System.TimeSpan time = System.TimeSpan.FromSeconds(controller.GetStat().TimeBoostAmountMulti);
        // Whole hours are used so that durations longer than a day keep counting: 3725 seconds
        // shows as 01:02:05 and 93600 shows as 26:00:00.
        string timeDisplay = string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
        RemainTimeLabel.text = string.Format(controller.GetStringInfoText(11), timeDisplay);
    }

    public void OnClickAds()
    {
        // Disabled at once, so a second tap cannot request another ad while one is playing.
        ShowADButton.isEnabled = false;
        SocialService.ShowRewardAds(ADKey.Offline, "Click_TimeBoostAds", "Complete_TimeBoostAds", (result) =>
        {
            if (result)
            {
                // The counter is read as seconds, so each completed ad adds 14400, which is four
                // hours on the countdown.
                controller.GetStat().TimeBoostAmountMulti += 14400f;
            }
        });
    }

    public override void Refresh()
    {
    }

    public override void Hide()
    {
        CancelInvoke("UpdateRemainTime");
        base.Hide();
    }

    public override void ChangeLanauge(LanguageType type)
    {
        if ( controller == null )
        {
            return;
        }
        SetupFixedLabel();
    }

    void SetupFixedLabel()
    {
        TitleLabel.text = controller.GetStringInfoText(8);
    }
}
