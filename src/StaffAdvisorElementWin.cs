/*
 * Displays one advisor row. The row shows a floor icon and a strip of tier slots lit up to the
 * owned level, with each tier's boost multiplier. It also shows a description of the active boost
 * and an upgrade button priced in diamonds. SetData must run first, because it stores the table
 * key, current level and target level that Refresh, Upgrade and ChangeLanauge read later. Upgrade
 * buys the target level through the controller and then always invokes the callback given to
 * SetUpgradeCallback, so the owning list can rebuild its rows.
 */
using UnityEngine;
using System;

public class StaffAdvisorElementWin : UIElement
{
    public UISprite BG;
    public UISprite Icon;

    public UISprite[] AdvisorsOn;
    public UISprite[] AdvisorsOff;

    public UILabel[] BoostLevLabel;

    public UILabel Desc;
    public UILabel Cost;

    public UIButton LevelUpButton;

    System.Action upgradeCallback;

    /// <summary>
    /// Table key for the advisor line. SetData takes it from whichever level info is present, so it
    /// keeps its previous value when both infos are null.
    /// </summary>
    int tableInfoID = Constants.InvalidID;
    /// <summary>
    /// Level that Upgrade buys and Refresh prices. At max level SetData makes it equal to nowLevel.
    /// </summary>
    int nextLevel = Constants.InvalidLevel;
    int nowLevel = Constants.InvalidLevel;

    /// <summary>
    /// Label tint for tiers at or below the owned level; closeColor tints the remaining tiers.
    /// </summary>
    protected Color openColor = new Color(2f / 255f, 182f / 255f, 92f / 255f, 255f / 255f);
    protected Color closeColor = new Color(127f / 255f, 100f / 255f, 83f / 255f, 255f / 255f);


    public void SetUpgradeCallback(Action callback)
    {
        upgradeCallback = callback;
    }

    public void SetData(int windowIndex, string floorIconName, AdvisorInfo nowLevelInfo, AdvisorInfo nextLevelInfo)
    {
        // The owned level's entry is preferred for the table key, because an advisor that has not
        // been hired yet only has a next-level entry.
        if (nowLevelInfo != null)
        {
            tableInfoID = nowLevelInfo.FloorNum;
        }
        else if (nextLevelInfo != null)
        {
            tableInfoID = nextLevelInfo.FloorNum;
        }

        // Zero means no tier is owned yet.
        nowLevel = (nowLevelInfo != null) ? nowLevelInfo.Level : 0;

        Icon.spriteName = floorIconName;

        // First every tier slot is reset to unlit, and its label is filled from that tier's boost,
        // e.g. a boost Rate of 300 shows "3x". A tier with no table or boost entry gets an empty
        // label. BoostLevLabel, AdvisorsOn and AdvisorsOff need at least AdvisorMaxLevel elements.
        for (int i = 0; i < Constants.AdvisorMaxLevel; ++i)
        {
            BoostLevLabel[i].color = closeColor;

            if (AdvisorsOn[i] != null)
            {
                AdvisorsOn[i].gameObject.SetActive(false);
            }

            if (AdvisorsOff[i] != null)
            {
                AdvisorsOff[i].gameObject.SetActive(true);
            }

            AdvisorInfo tierInfo = controller.GetAdvisorTableInfo(tableInfoID, i + 1) as AdvisorInfo;
            if (tierInfo == null)
            {
                BoostLevLabel[i].text = string.Empty;
            }
            else
            {
                BoostInfo boostInfo = controller.GetDataTable(TableDataID.BoostInfo, tierInfo.BoostID) as BoostInfo;
                if (boostInfo == null)
                {
                    BoostLevLabel[i].text = string.Empty;
                }
                else
                {
                    BoostLevLabel[i].text = string.Format("{0}x", boostInfo.Rate / 100);
                }
            }

        }

        // Then the first nowLevel slots are lit; with nowLevel 2, slots 0 and 1 turn on. A slot
        // whose on-sprite is missing keeps its closed label color.
        if (nowLevel <= Constants.AdvisorMaxLevel)
        {
            for (int i = 0; i < nowLevel; ++i)
            {
                if (AdvisorsOn[i] != null)
                {
                    AdvisorsOn[i].gameObject.SetActive(true);
                    BoostLevLabel[i].color = openColor;
                }

                if (AdvisorsOff[i] != null)
                {
                    AdvisorsOff[i].gameObject.SetActive(false);
                }
            }
        }

        // No next level means the advisor is maxed. The button is disabled, the cost label shows
        // the max notice, and nextLevel is pinned to nowLevel so that Refresh looks up an existing
        // tier.
        if (nextLevelInfo == null)
        {
            LevelUpButton.isEnabled = false;
            Cost.text = Constants.MaxLevelNotice;

            nextLevel = nowLevel;

            BoostInfo boostInfo = controller.GetDataTable(TableDataID.BoostInfo, nowLevelInfo.BoostID) as BoostInfo;
            if (boostInfo != null)
            {                
                Desc.text = string.Format(controller.GetStringInfoText(boostInfo.NameStringKey), boostInfo.Rate / 100);
            }
            else
            {
                Desc.text = string.Empty;
            }
        }
        else
        {
            // The button is enabled here whatever the player's funds are; Refresh later disables
            // it when diamonds fall short.
            nextLevel = nextLevelInfo.Level;

            LevelUpButton.isEnabled = true;
            Cost.text = nextLevelInfo.Cost.ToString();

            // The description uses the owned boost if there is one, otherwise the boost the first
            // purchase would grant.
            BoostInfo boostInfo = null;
            if (nowLevelInfo != null)
            {                
                boostInfo = controller.GetDataTable(TableDataID.BoostInfo, nowLevelInfo.BoostID) as BoostInfo;
            }
            else
            {
                boostInfo = controller.GetDataTable(TableDataID.BoostInfo, nextLevelInfo.BoostID) as BoostInfo;
            }

            if (boostInfo != null)
            {
                // With nothing owned, the description shows a multiplier of 1 instead of the
                // tier's rate.
                if(nowLevel == 0)
                    Desc.text = string.Format(controller.GetStringInfoText(boostInfo.NameStringKey), 1);
                else
                    Desc.text = string.Format(controller.GetStringInfoText(boostInfo.NameStringKey), boostInfo.Rate / 100);
            }
            else
            {
                Desc.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Re-evaluates the button. It is disabled when the target tier has no table entry, when both
    /// levels sit at AdvisorMaxLevel, or when the player's diamonds are below the target tier's
    /// cost.
    /// </summary>
    public override void Refresh()
    {
        if (controller == null)
        {
            return;
        }

        // 다음 레벨을 불러온다.
        AdvisorInfo nextTableInfo = controller.GetAdvisorTableInfo(tableInfoID, nextLevel) as AdvisorInfo;
        if (nextTableInfo == null)
        {
            LevelUpButton.isEnabled = false;
        }
        else if(nextLevel == Constants.AdvisorMaxLevel && nowLevel == Constants.AdvisorMaxLevel)
        {
            LevelUpButton.isEnabled = false;
        }
        else if (controller.GetStat().GetMoney(MoneyType.Diamond) < nextTableInfo.Cost)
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

        // A successful purchase triggers a sound, analytics and a sparkle on the newly lit slot.
        // The callback below runs whether or not the purchase went through.
        if (controller.AddAdvisor(tableInfoID, nextLevel) == true)
        {
            SoundService.Instance.PlayFx("npc_unlock");

            SocialService.LogAnalytics(string.Format("UpgradeF{0}_Advisor", tableInfoID), "UpgradeLevel", nextLevel);

            // The slot index is nextLevel - 1, so buying level 3 sparkles AdvisorsOn[2]. The
            // bounds check skips the effect when there is no such slot.
            if (nextLevel >= 1 && AdvisorsOn.Length > (nextLevel - 1))
            {
                Vector3 effectPos = Vector3.zero;

                // The effect is offset half a sprite right and half a sprite down from the slot's
                // transform origin.
                effectPos.x = effectPos.x + (AdvisorsOn[nextLevel-1].width / 2);
                effectPos.y = effectPos.y - (AdvisorsOn[nextLevel-1].height / 2);

                Singleton<EffResHolder>.Get().CreateEffect(Constants.EffTwinkle, AdvisorsOn[nextLevel - 1].gameObject.transform, effectPos);
            }
        }

        if (upgradeCallback != null)
        {
            upgradeCallback();
        }
    }

    /// <summary>
    /// Rebuilds only the description text for the new language, using the same rule as SetData.
    /// When nothing is owned it uses tier 1's boost with a multiplier of 1; otherwise it uses the
    /// owned tier's rate divided by 100.
    /// </summary>
    public override void ChangeLanauge(LanguageType type)
    {
        if (controller == null)
        {
            return;
        }

        controller.GetStringInfoText(0);

        if(nowLevel == 0)
        {
            AdvisorInfo nextTableInfo = controller.GetAdvisorTableInfo(tableInfoID, 1) as AdvisorInfo;

            if (nextTableInfo != null)
            {
                BoostInfo boostInfo = controller.GetDataTable(TableDataID.BoostInfo, nextTableInfo.BoostID) as BoostInfo;
                if (boostInfo != null)
                {
                    Desc.text = string.Format(controller.GetStringInfoText(boostInfo.NameStringKey), 1);
                }
                else
                {
                    Desc.text = string.Empty;
                }
            }     
        }
        else
        {
            AdvisorInfo nowTableInfo = controller.GetAdvisorTableInfo(tableInfoID, nowLevel) as AdvisorInfo;

            if (nowTableInfo != null)
            {
                BoostInfo boostInfo = controller.GetDataTable(TableDataID.BoostInfo, nowTableInfo.BoostID) as BoostInfo;
                if (boostInfo != null)
                {
                    Desc.text = string.Format(controller.GetStringInfoText(boostInfo.NameStringKey), boostInfo.Rate / 100);
                }
                else
                {
                    Desc.text = string.Empty;
                }
            }
        }
    }
}
