/*
 * Shows a starter package offer and grants its contents after an in-app purchase. Show clears the
 * price and item labels, then reads package 10001 and fills the labels from the shop rows of its
 * first two items and from its price tier row. A missing table or package row stops Show before
 * base.Show, so the window stays hidden. OnBuyStarterPack reads the same package row and sends its
 * product ID to SocialService.BuyItem. On a completed purchase it passes each of the three item
 * IDs to RewardItem, which looks up the shop row and adds crystals, money or a boost according to
 * the item type.
 */
using UnityEngine;

public class StarterPackWin : UIElement
{
    public UILabel PriceLabel;
    public UILabel CrystalAmountLabel;
    public UILabel TimeJumpDayLabel;

    #region Labels
    [Space(10f)]
    [Header("[Fixed Label]")]
    public UILabel TitleLabel;
    public UILabel DescriptionLabel;
    public UILabel PriceDescriptLabel;
    public UILabel ButtonLabel;
    #endregion

    public override void Show()
    {
        // Labels are cleared first so that a missing shop or tier row leaves them blank instead of
        // keeping text from an earlier Show.
        PriceLabel.text = string.Empty;        //[Price]
        TimeJumpDayLabel.text = string.Empty;
        CrystalAmountLabel.text = string.Empty;

        PackageInfoTable packageTable = controller.GetDataTable(TableDataID.PackageInfo) as PackageInfoTable;
        if (packageTable == null)
        {
            return;
        }

        ShopInfoTable shopTable = controller.GetDataTable(TableDataID.ShopInfo) as ShopInfoTable;
        if (shopTable == null)
        {
            return;
        }

        PackageInfo packageData = packageTable.GetPackageInfo(10001);
        if (packageData == null)
        {
            return;
        }

        //Crystal
        ShopInfo crystalInfo = shopTable.GetShopInfo(packageData.PackageItem01_ID);
        if (crystalInfo != null)
        {
            // The localized item name is a format template, and the shop row's ItemAmount fills
            // its placeholder.
            CrystalAmountLabel.text = string.Format(controller.GetStringInfoText(crystalInfo.ItemNameStringKey), crystalInfo.ItemAmount);
        }

        //Time jump day
        ShopInfo timeJumpInfo = shopTable.GetShopInfo(packageData.PackageItem02_ID);
        if (timeJumpInfo != null)
        {
            TimeJumpDayLabel.text = controller.GetStringInfoText(timeJumpInfo.ItemNameStringKey);
        }

        TierInfoTable tierTable = controller.GetDataTable(TableDataID.TierInfo) as TierInfoTable;
        if (tierTable == null)
        {
            return;
        }

        //Price
        TierInfo priceInfo = tierTable.GetTierInfo(packageData.PriceTier);
        if ( priceInfo != null )
        {
            // The tier row's USD text is shown as it is, with no conversion.
            PriceLabel.text = priceInfo.USD;
        }

        base.Show();
        // Reached only when all three tables and the package row exist, so a view is logged only
        // for a window that is actually shown.
        SocialService.LogAnalytics("View_StarterPack");
    }

    public void OnBuyStarterPack()
    {
        PackageInfoTable packageTable = controller.GetDataTable(TableDataID.PackageInfo) as PackageInfoTable;
        if (packageTable == null)
        {
            return;
        }

        PackageInfo packageData = packageTable.GetPackageInfo(10001);
        if (packageData == null)
        {
            return;
        }

        string iapKey = string.Empty;

        iapKey = packageData.AOS_ProductID;

        // An empty product ID ends the purchase before the store is called.
        if (iapKey == string.Empty)
        {
            return;
        }

        SocialService.BuyItem(iapKey, string.Empty, (result) =>
        {
            // The window closes on every purchase outcome; rewards follow only a completed one.
            Hide();
            if (result != GOS_AppHelper.PurchaseResult.Complete)
            {
                return;
            }

            // Item slots holding zero or a negative ID are skipped inside RewardItem.
            RewardItem(packageData.PackageItem01_ID);
            RewardItem(packageData.PackageItem02_ID);
            RewardItem(packageData.PackageItem03_ID);
        });
    }

    private void RewardItem(int packageId)
    {
        if (packageId <= 0)
        {
            return;
        }
        ShopInfoTable shopTable = controller.GetDataTable(TableDataID.ShopInfo) as ShopInfoTable;
        if (shopTable == null)
        {
            return;
        }

        ShopInfo shopInfo = shopTable.GetShopInfo(packageId);
        if (shopInfo == null)
        {
            return;
        }

        // ItemType is stored as an integer and cast here; a value that matches no case grants
        // nothing.
        ShopItemType type = (ShopItemType)shopInfo.ItemType;

        switch (type)
        {
            case ShopItemType.CRYSTAL:
                {
                    controller.AddMoney(MoneyType.Diamond, shopInfo.ItemAmount);
                    break;
                }
            case ShopItemType.TIME_JUMP:
                {
                    double dps = controller.GetCurrentBuilding().GetDPS();
                    System.TimeSpan timeSpan = System.TimeSpan.FromDays(shopInfo.ItemValue);
                    // Grants what the current building earns over ItemValue days: ItemValue 1 and
                    // a DPS of 2 give 86400 seconds times 2, which is 172800 money.
                    double reward = dps * timeSpan.TotalSeconds;
                    controller.AddMoney(MoneyType.Money, reward);
                    break;
                }
            case ShopItemType.BOOST:
                {
                    controller.GetCurrentBuilding().AddBuyBoost(shopInfo);
                    break;
                }
        }
    }

    public override void Refresh()
    {
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void ChangeLanauge(LanguageType type)
    {
        // Fixed labels are rewritten only when a controller is set, since every string lookup goes
        // through it.
        if (controller == null)
        {
            return;
        }
        SetupFixedLabel();
    }

    void SetupFixedLabel()
    {
        TitleLabel.text = controller.GetStringInfoText(182);
        DescriptionLabel.text = controller.GetStringInfoText(184);
        // The price description template gets an empty string for its placeholder.
        PriceDescriptLabel.text = string.Format(controller.GetStringInfoText(218), string.Empty);
        ButtonLabel.text = controller.GetStringInfoText(219);
    }
}
