/*
 * Shows the revenue earned while the game was closed and grants it, either as is on close or
 * multiplied by AdRewardRate after a rewarded video. Show computes the revenue once into
 * OfflineRewardCoin, which both grant paths read and then zero. It also enables the video button
 * only when the offline ad is loaded, and Refresh keeps polling for that ad while the button is
 * disabled. Hide always plays the offline-reward effect.
 */
using System;
using System.Text;
using UnityEngine;

public class OfflineRewardWin : UIElement
{
  public UIButton GetRewardButton;
  public UILabel RewardCoinLabel;
  public UILabel RewardCoinDigitLabel;
  public UILabel TimeLabel;
  public UILabel AdsRewardCoinLabel;
  public UILabel AdsRewardCoinDigitLabel;
  /// <summary>
  /// Zeroed after either grant, so a second grant during the same showing adds nothing.
  /// </summary>
  private double OfflineRewardCoin;
  [Space(10f)]
  [Header("[Fixed Label]")]
  public UILabel Title;
  public UILabel MoneyDesc;
  public UILabel TimeDesc;
  public UILabel ButtonDesc;
  private float deltaTime;

  public override void Show()
  {
    this.GetRewardButton.isEnabled = UIElement.controller.GetGameMain().GetZalnotroMgr().RewardedVideoAd_IsLoaded(ADKey.Offline);
    this.OfflineRewardCoin = UIElement.controller.GetCurrentBuilding().BalanceCalculator.GetOfflineRevenue();
    this.SetupRewardCoin(this.OfflineRewardCoin);
    this.SetupOfflineTime();
    this.SetupAdsRewardCoin(this.OfflineRewardCoin);
    base.Show();
    SocialService.LogAnalytics("View_OfflineReward");
  }

  public void SetActiveShowAD()
  {
    if (this.GetRewardButton == null)
      return;
    this.GetRewardButton.isEnabled = true;
  }

  private void SetupRewardCoin(double coin)
  {
    string coinText = CurrencyConverter.GetCurrencyIntoString(coin);
    this.RewardCoinLabel.text = CurrencyConverter.RemoveCurrentDigit(coinText);
    this.RewardCoinDigitLabel.text = CurrencyConverter.GetCurrentDigit(coinText);
  }

  private void SetupOfflineTime()
  {
    double secondsFromLastPlay = UIElement.controller.GetCurrentBuilding().GetTimeDiffSecondsFromLastPlay();
    TimeSpan timeSpan = TimeSpan.FromSeconds(secondsFromLastPlay);
    StringBuilder stringBuilder = new StringBuilder();
    // TotalHours folds whole days into the hour count: 5,400 s gives "1hours 30mins", 90,000 s
    // gives "25hours 0mins", and under an hour only minutes appear, e.g. 1,800 s gives "30mins".
    int hours = (int) timeSpan.TotalHours;
    if (hours > 0)
    {
      stringBuilder.Append(hours.ToString());
      stringBuilder.Append("hours ");
    }
    stringBuilder.Append(timeSpan.Minutes.ToString());
    stringBuilder.Append("mins");
    this.TimeLabel.text = stringBuilder.ToString();
  }

  private void SetupAdsRewardCoin(double coin)
  {
    // Uses the same AdRewardRate as the video callback, so the label matches the ad payout; with a
    // rate of 2, a revenue of 1,000 previews as 2,000.
    coin *= (UIElement.controller.GetDataTable(TableDataID.AppConfigInfo) as AppConfigInfoTable).GetData("AdRewardRate");
    string coinText = CurrencyConverter.GetCurrencyIntoString(coin);
    this.AdsRewardCoinLabel.text = CurrencyConverter.RemoveCurrentDigit(coinText);
    this.AdsRewardCoinDigitLabel.text = CurrencyConverter.GetCurrentDigit(coinText);
  }

  public void OnClickCloseButton()
  {
    UIElement.controller.GetStat().AddMoney(MoneyType.Money, this.OfflineRewardCoin);
    this.OfflineRewardCoin = 0.0;
    SoundService.Instance.PlayFx("reward_cash", false);
    this.Hide();
  }

  public void OnClickRewardVideo()
  {
    // Disabled before the ad starts, so further taps are ignored while the ad runs; Refresh or
    // SetActiveShowAD turn it back on.
    this.GetRewardButton.isEnabled = false;
    SocialService.ShowRewardAds(ADKey.Offline, "Click_OfflineRewardAds", "Complete_OfflineRewardAds", result =>
    {
      if (!result)
        return;
      UIElement.controller.GetStat().AddMoney(MoneyType.Money, this.OfflineRewardCoin * (UIElement.controller.GetDataTable(TableDataID.AppConfigInfo) as AppConfigInfoTable).GetData("AdRewardRate"));
      this.OfflineRewardCoin = 0.0;
      SoundService.Instance.PlayFx("reward_cash", false);
      this.Hide();
    });
  }

  public override void Hide()
  {
    base.Hide();
    Singleton<EffResHolder>.Get().CreateEffect(Constants.EffOffLineReward, this.owner.transform);
  }

  public override void Refresh()
  {
    this.deltaTime += Time.deltaTime;
    // deltaTime keeps growing while the button is enabled, so once the button is disabled the
    // first poll can come on the very next frame; after that, polls come at most about once per
    // second.
    if (this.GetRewardButton == null || this.GetRewardButton.isEnabled || this.deltaTime <= 1f)
      return;
    this.GetRewardButton.isEnabled = UIElement.controller.GetGameMain().GetZalnotroMgr().RewardedVideoAd_IsLoaded(ADKey.Offline);
    this.deltaTime = 0.0f;
  }

  public override void ChangeLanauge(LanguageType type)
  {
    if (UIElement.controller == null)
      return;
    this.SetupFixedLabel();
  }

  private void SetupFixedLabel()
  {
    this.Title.text = UIElement.controller.GetStringInfoText(75);
    this.MoneyDesc.text = UIElement.controller.GetStringInfoText(76);
    this.ButtonDesc.text = UIElement.controller.GetStringInfoText(77);
  }
}
