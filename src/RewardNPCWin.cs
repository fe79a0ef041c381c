/*
 * Offers a pending reward of Money, POP or Diamond from one of several NPC sources. The player can
 * take it plain, multiplied by AdRewardRate after a rewarded video, or multiplied by
 * TripleRewardRate for a diamond fee. Show(type, amount, category) stores the reward in moneyType,
 * money and NPCCategory, draws the icon and amount, and logs a view event for the category. The
 * grant paths read that state, and Hide resets money to zero and the type to Max. The category
 * also picks the ad key and the analytics event names used around the video.
 */
using System;
using UnityEngine;

public class RewardNPCWin : UIElement
{
  public UISprite MoneySprite;
  public UISprite Icon;
  public UILabel MoneyAmount;
  public UILabel Digit;
  public UIButton ShowAD;
  public UIButton ConsumeDiamond;
  public UILabel DiamondText;
  private double money;
  /// <summary>
  /// Max is the value before Show and after Hide; granting in that state adds zero money of type
  /// Max.
  /// </summary>
  private MoneyType moneyType = MoneyType.Max;
  private NPCCategory NPCCategory = NPCCategory.None;
  [Space(10f)]
  [Header("[Fixed Label]")]
  public UILabel Desc;
  public UILabel WatchVideoLabel;
  public UILabel Watch2xLabel;
  public UILabel Watch3xLabel;

  public override void Refresh()
  {
    if (UIElement.controller == null)
      return;
  }

  public void SetActiveShowAD()
  {
    if (this.ShowAD == null)
      return;
    this.ShowAD.isEnabled = true;
  }

  public void Show(MoneyType type, double moneyAmount, NPCCategory category)
  {
    this.moneyType = type;
    this.money = moneyAmount;
    this.NPCCategory = category;
    // All sprite, amount and ad-button setup sits inside this check, so without an Icon only the
    // diamond cost is written before the window shows.
    if (this.Icon != null)
    {
      switch (type)
      {
        case MoneyType.Diamond:
          this.Icon.spriteName = Constants.IconDiamond;
          this.MoneySprite.spriteName = "img_big_crystal";
          this.MoneyAmount.text = moneyAmount.ToString("N0");
          this.Digit.text = string.Empty;
          break;
        case MoneyType.Money:
          this.Icon.spriteName = Constants.IconMoney;
          this.MoneySprite.spriteName = "img_big_cash";
          string cashString = CurrencyConverter.GetCurrencyIntoString(moneyAmount);
          // Log10 picks the layout. Amounts strictly between 1,000 and 1,000,000 (50,000 gives
          // about 4.7) show the full converter string with an empty Digit. Everything else,
          // including 1,000 itself (3.0), 1,000,000 and up, smaller amounts and zero (whose Log10
          // is negative infinity), is split across the two labels.
          double cashByDigit = System.Math.Log10(moneyAmount);
          if (3.0 < cashByDigit && cashByDigit < 6.0)
          {
            this.MoneyAmount.text = cashString;
            if (this.Digit != null)
            {
              this.Digit.text = string.Empty;
              break;
            }
            break;
          }
          if (this.Digit != null)
            this.Digit.text = CurrencyConverter.GetCurrentDigit(cashString);
          this.MoneyAmount.text = CurrencyConverter.RemoveCurrentDigit(cashString);
          break;
        case MoneyType.POP:
          this.Icon.spriteName = Constants.IconPOP;
          this.MoneySprite.spriteName = "img_big_popular_point";
          string popString = CurrencyConverter.GetCurrencyIntoString(moneyAmount);
          // POP uses the same 10^3 to 10^6 window as cash.
          double popByDigit = System.Math.Log10(moneyAmount);
          if (3.0 < popByDigit && popByDigit < 6.0)
          {
            this.MoneyAmount.text = popString;
            if (this.Digit != null)
            {
              this.Digit.text = string.Empty;
              break;
            }
            break;
          }
          if (this.Digit != null)
            this.Digit.text = CurrencyConverter.GetCurrentDigit(popString);
          this.MoneyAmount.text = CurrencyConverter.RemoveCurrentDigit(popString);
          break;
        default:
          this.Icon.spriteName = string.Empty;
          this.MoneySprite.spriteName = string.Empty;
          this.MoneyAmount.text = string.Empty;
          this.Digit.text = string.Empty;
          break;
      }
      // Each category has its own ad key from GetADKey; unknown categories ask for ADKey.Max.
      if (UIElement.controller.GetGameMain().GetZalnotroMgr().RewardedVideoAd_IsLoaded(this.GetADKey(this.NPCCategory)))
        this.ShowAD.isEnabled = true;
      else
        this.ShowAD.isEnabled = false;
    }
    // TripleRewardCost is the diamond price shown on the triple-reward button and charged by
    // OnClickConsumeDiamond.
    this.DiamondText.text = (UIElement.controller.GetDataTable(TableDataID.AppConfigInfo) as AppConfigInfoTable).GetData("TripleRewardCost").ToString();
    this.Show();
    if (this.NPCCategory == NPCCategory.NPC)
      SocialService.LogAnalytics("View_GlobalEventReward");
    if (this.NPCCategory == NPCCategory.PET)
      SocialService.LogAnalytics("View_SupportWandReward");
    if (this.NPCCategory == NPCCategory.SPECIAL_FAN)
      SocialService.LogAnalytics("View_SpecialFanReward");
    if (this.NPCCategory != NPCCategory.FOOD_TRUCK)
      return;
    SocialService.LogAnalytics("View_FoodTruckReward");
  }

  /// <summary>
  /// Returns the analytics names passed to ShowRewardAds for the click and completion events; a
  /// category without a mapping yields an empty string.
  /// </summary>
  private string GetBeforeAdsLog()
  {
    if (this.NPCCategory == NPCCategory.NPC)
      return "Click_GlobalEventRewardAds";
    if (this.NPCCategory == NPCCategory.PET)
      return "Click_SupportWandRewardAds";
    if (this.NPCCategory == NPCCategory.SPECIAL_FAN)
      return "Click_SpecialFanRewardAds";
    return this.NPCCategory == NPCCategory.FOOD_TRUCK ? "Click_FoodTruckRewardAds" : string.Empty;
  }

  private string GetCompleteAdsLog()
  {
    if (this.NPCCategory == NPCCategory.NPC)
      return "Complete_GlobalEventRewardAds";
    if (this.NPCCategory == NPCCategory.PET)
      return "Complete_SupportWandRewardAds";
    if (this.NPCCategory == NPCCategory.SPECIAL_FAN)
      return "Complete_SpecialFanRewardAds";
    return this.NPCCategory == NPCCategory.FOOD_TRUCK ? "Complete_FoodTruckRewardAds" : string.Empty;
  }

  public void OnClickShowAD()
  {
    // Disabled for the length of the ad; SetActiveShowAD re-enables it from outside.
    this.ShowAD.isEnabled = false;
    SocialService.ShowRewardAds(this.GetADKey(this.NPCCategory), this.GetBeforeAdsLog(), this.GetCompleteAdsLog(), result =>
    {
      if (result && UIElement.controller != null)
      {
        Debug.Log("OnClickShowAD OK");
        float adRewardRate = (UIElement.controller.GetDataTable(TableDataID.AppConfigInfo) as AppConfigInfoTable).GetData("AdRewardRate");
        // Pays money × AdRewardRate; with a rate of 2, a 500 reward grants 1,000. Diamond rewards
        // get no sound or effect.
        UIElement.controller.AddMoney(this.moneyType, this.money * adRewardRate);
        if (this.moneyType != MoneyType.Diamond)
        {
          if (this.moneyType == MoneyType.Money)
          {
            SoundService.Instance.PlayFx("reward_cash", false);
            Singleton<EffResHolder>.Get().CreateEffect(Constants.EffRewardNPCCoin, this.owner.transform);
          }
          else if (this.moneyType == MoneyType.POP)
          {
            SoundService.Instance.PlayFx("reward_pop", false);
            Singleton<EffResHolder>.Get().CreateEffect(Constants.EffRewardNPCPOP, this.owner.transform);
          }
        }
      }
      // Runs whether or not the ad finished, so a skipped or failed ad closes the window, and Hide
      // zeroes the pending amount without granting it.
      this.Hide();
    });
  }

  public void OnClickConsumeDiamond()
  {
    // The click is logged before the affordability check, so it is recorded even when the player
    // lacks diamonds.
    if (this.NPCCategory == NPCCategory.NPC)
      SocialService.LogAnalytics("Click_GlobalEventTripleReward");
    else if (this.NPCCategory == NPCCategory.PET)
      SocialService.LogAnalytics("Click_SupportWandTripleReward");
    else if (this.NPCCategory == NPCCategory.SPECIAL_FAN)
      SocialService.LogAnalytics("Click_SpecialFanTripleReward");
    else if (this.NPCCategory == NPCCategory.FOOD_TRUCK)
      SocialService.LogAnalytics("Click_FoodTruckTripleReward");
    if (UIElement.controller == null)
      return;
    int cost = (UIElement.controller.GetDataTable(TableDataID.AppConfigInfo) as AppConfigInfoTable).GetData("TripleRewardCost");
    // With too few diamonds the method returns, and the window stays open with the reward still
    // pending.
    if (UIElement.controller.GetStat().GetMoney(MoneyType.Diamond) < cost)
      return;
    // The fee is taken before the reward is added. The payout is money × TripleRewardRate, e.g.
    // 500 × 3 = 1,500 with a rate of 3. Unlike the other paths, no effect is spawned.
    UIElement.controller.AddMoney(MoneyType.Diamond, -cost);
    float tripleRewardRate = (UIElement.controller.GetDataTable(TableDataID.AppConfigInfo) as AppConfigInfoTable).GetData("TripleRewardRate");
    UIElement.controller.AddMoney(this.moneyType, this.money * tripleRewardRate);
    if (this.NPCCategory == NPCCategory.NPC)
      SocialService.LogAnalytics("Purchase_GlobalEventTripleReward");
    else if (this.NPCCategory == NPCCategory.PET)
      SocialService.LogAnalytics("Purchase_SupportWandTripleReward");
    else if (this.NPCCategory == NPCCategory.SPECIAL_FAN)
      SocialService.LogAnalytics("Purchase_SpecialFanTripleReward");
    else if (this.NPCCategory == NPCCategory.FOOD_TRUCK)
      SocialService.LogAnalytics("Purchase_FoodTruckTripleReward");
    if (this.moneyType != MoneyType.Diamond)
    {
      if (this.moneyType == MoneyType.Money)
        SoundService.Instance.PlayFx("reward_cash", false);
      else if (this.moneyType == MoneyType.POP)
        SoundService.Instance.PlayFx("reward_pop", false);
    }
    this.Hide();
  }

  public void Close()
  {
    // Close grants the base amount without a multiplier. Without a controller the money add is
    // skipped, but sound, effect and Hide still run.
    if (UIElement.controller != null)
      UIElement.controller.AddMoney(this.moneyType, this.money);
    if (this.moneyType != MoneyType.Diamond)
    {
      if (this.moneyType == MoneyType.Money)
      {
        SoundService.Instance.PlayFx("reward_cash", false);
        Singleton<EffResHolder>.Get().CreateEffect(Constants.EffRewardNPCCoin, this.owner.transform);
      }
      else if (this.moneyType == MoneyType.POP)
      {
        SoundService.Instance.PlayFx("reward_pop", false);
        Singleton<EffResHolder>.Get().CreateEffect(Constants.EffRewardNPCPOP, this.owner.transform);
      }
    }
    this.Hide();
  }

  public override void Hide()
  {
    base.Hide();
    // Clearing here makes every grant path one-shot: a later grant adds zero until Show stores a
    // new reward.
    this.money = 0.0;
    this.moneyType = MoneyType.Max;
  }

  public override void ChangeLanauge(LanguageType type)
  {
    if (UIElement.controller == null)
      return;
    this.Desc.text = UIElement.controller.GetStringInfoText(68);
    this.WatchVideoLabel.text = UIElement.controller.GetStringInfoText(69);
    this.Watch2xLabel.text = UIElement.controller.GetStringInfoText(77);
    this.Watch3xLabel.text = UIElement.controller.GetStringInfoText(233);
  }

  /// <summary>
  /// Categories other than NPC, PET, FOOD_TRUCK and SPECIAL_FAN map to ADKey.Max.
  /// </summary>
  protected ADKey GetADKey(NPCCategory category)
  {
    switch (category)
    {
      case NPCCategory.NPC:
        return ADKey.GlobalNPC;
      case NPCCategory.PET:
        return ADKey.IdolGoods;
      case NPCCategory.FOOD_TRUCK:
        return ADKey.FoodTruck;
      case NPCCategory.SPECIAL_FAN:
        return ADKey.SpecialFan;
      default:
        return ADKey.Max;
    }
  }
}
