/*
 * Fills the starter and premium package banners with localized names, item amounts and prices from
 * the package, shop and tier tables, and sells a package through the store. ChangeLanauge reads
 * the three tables once and hands them to both Setup methods. The buy handlers log an analytics
 * event and call Buy, which looks the package up again and starts the store purchase. On a
 * completed result, Buy grants each of the package's three item slots through RewardItem. An
 * optional callback then runs after the rewards, which the premium pack uses to refresh the shop
 * window's boost panel.
 */
using System;
using UnityEngine;

public class ShopBannerPanel : UIElement
{
    #region Variables
    [Header("[StarterPack]")]
    [Space(5.0f)]
    public UIStarterPack StarterPack;
    [Header("[PremiumPack]")]
    [Space(5.0f)]
    public UIPremiumPack PremiumPack;
    [Header("[ScrollView]")]
    [Space(5.0f)]
    public UIScrollView ScrollView = null;
    public UIPanel Panel = null;
    #endregion

    #region Base Method
    public override void Refresh() { }
    /// <summary>
    /// The type argument is not read; labels are re-fetched through controller.GetStringInfoText.
    /// Nothing happens until a controller is attached.
    /// </summary>
    public override void ChangeLanauge(LanguageType type)
    {
        if (controller == null) { return; }

        PackageInfoTable packageTable = controller.GetDataTable(TableDataID.PackageInfo) as PackageInfoTable;
        ShopInfoTable shopTable = controller.GetDataTable(TableDataID.ShopInfo) as ShopInfoTable;
        TierInfoTable tierTable = controller.GetDataTable(TableDataID.TierInfo) as TierInfoTable;

        SetupStarterPack(packageTable, shopTable, tierTable);
        SetupPremiumPack(packageTable, shopTable, tierTable);
    }

    private void SetupStarterPack(PackageInfoTable packageTable, ShopInfoTable shopTable, TierInfoTable tierTable)
    {
        // This id must match the one OnBuyStarterPack passes to Buy, or the banner would describe
        // one package while another is sold.
        PackageInfo info = packageTable.GetPackageInfo(10001);

        StarterPack.BubbleTitleLabel.text = controller.GetStringInfoText(info.PackageNameStringKey);
        StarterPack.BubbleDescriptionLabel.text = controller.GetStringInfoText(info.PackageDescStringKey);

        ShopInfo shopInfo = shopTable.GetShopInfo(info.PackageItem01_ID);
        // The item's name string serves as a format pattern whose {0} receives ItemAmount; a
        // pattern with no placeholder simply ignores the amount.
        StarterPack.CrystalAmountLabel.text = string.Format(controller.GetStringInfoText(shopInfo.ItemNameStringKey), shopInfo.ItemAmount);

        shopInfo = shopTable.GetShopInfo(info.PackageItem02_ID);
        StarterPack.TimeJumpDayLabel.text = controller.GetStringInfoText(shopInfo.ItemNameStringKey);

        TierInfo tierInfo = tierTable.GetTierInfo(info.PriceTier);
        // String 218 is a pattern filled with the tier's USD text; it and button string 219 are
        // shared with the premium banner.
        StarterPack.PriceLabel.text = string.Format(controller.GetStringInfoText(218), tierInfo.USD);
        StarterPack.ButtonLabel.text = controller.GetStringInfoText(219);
    }

    private void SetupPremiumPack(PackageInfoTable packageTable, ShopInfoTable shopTable, TierInfoTable tierTable)
    {
        // Must match the id OnBuyPremiumPack passes to Buy. Unlike the starter pack, this one
        // fills a third item slot.
        PackageInfo info = packageTable.GetPackageInfo(10002);

        ShopInfo shopInfo = shopTable.GetShopInfo(info.PackageItem01_ID);
        PremiumPack.CrystalAmountLabel.text = string.Format(controller.GetStringInfoText(shopInfo.ItemNameStringKey), shopInfo.ItemAmount);

        shopInfo = shopTable.GetShopInfo(info.PackageItem02_ID);
        PremiumPack.TimeJumpDayLabel.text = controller.GetStringInfoText(shopInfo.ItemNameStringKey);

        shopInfo = shopTable.GetShopInfo(info.PackageItem03_ID);
        PremiumPack.CashAmountLabel.text = controller.GetStringInfoText(shopInfo.ItemNameStringKey);

        TierInfo tierInfo = tierTable.GetTierInfo(info.PriceTier);
        PremiumPack.PriceLabel.text = string.Format(controller.GetStringInfoText(218), tierInfo.USD);
        PremiumPack.ButtonLabel.text = controller.GetStringInfoText(219);
    }
    #endregion

    public void BannerChange()
    {
        // Scrolls the banner strip one page left by the panel's visible width, so a 720-wide view
        // shifts content by -720 on x. ShopWin calls this on every tab change.
        ScrollView.MoveRelative(new Vector3(-Panel.GetViewSize().x, 0, 0));
    }

    public void OnBuyStarterPack()
    {
        SocialService.LogAnalytics("Click_StarterPack");
        Buy(10001, null);
    }
    public void OnBuyPremiumPack()
    {
        SocialService.LogAnalytics("Click_PremiumPack");
        // After a successful purchase, the boost panel's ChangeLanauge reruns its SetupFixedLabel,
        // which recomputes the total multiplier text from the purchased boost list. If the shop
        // window isn't found, nothing is refreshed.
        Buy(10002, () =>
        {
            ShopWin window = owner.GetWindow(WinNames.ShopWin) as ShopWin;
            if (window == null) { return; }

            window.BoostShop.ChangeLanauge(controller.GetStat().Language);
        });
    }

    /// <summary>
    /// A missing table, a missing package row or an empty product id ends the call with no purchase
    /// started. Rewards are granted only inside the store callback and only for a Complete result,
    /// so a cancelled or failed purchase gives nothing and skips onSuccess.
    /// </summary>
    private void Buy(int id, System.Action onSuccess)
    {
        PackageInfoTable packageTable = controller.GetDataTable(TableDataID.PackageInfo) as PackageInfoTable;
        if (packageTable == null)
        {
            return;
        }

        PackageInfo packageData = packageTable.GetPackageInfo(id);
        if (packageData == null) 
        {
            return;
        }

        string productID = string.Empty;
        productID = packageData.AOS_ProductID;

        if (productID == string.Empty)
        {
            return;
        }

        SocialService.BuyItem(productID, string.Empty, (result) =>
        {
            if (result != GOS_AppHelper.PurchaseResult.Complete)
            {
                return;
            }

            RewardItem(packageData.PackageItem01_ID);
            RewardItem(packageData.PackageItem02_ID);
            RewardItem(packageData.PackageItem03_ID);

            if (onSuccess != null)
            {
                onSuccess();
            }
        });
        
    }

    /// <summary>
    /// Grants one shop item. Slot ids of zero or below mean an empty package slot and are skipped,
    /// as are unknown ids and item types other than the three handled.
    /// </summary>
    private void RewardItem(int packageId)
    {
        if (packageId <= 0) { return; }

        ShopInfoTable shopTable = controller.GetDataTable(TableDataID.ShopInfo) as ShopInfoTable;
        if (shopTable == null) { return; }

        ShopInfo shopData = shopTable.GetShopInfo(packageId);
        if (shopData == null) { return; }

        ShopItemType type = (ShopItemType)shopData.ItemType;
        switch (type)
        {
            case ShopItemType.CRYSTAL:
                {
                    controller.AddMoney(MoneyType.Diamond, shopData.ItemAmount);
                }
                break;
            case ShopItemType.TIME_JUMP:
                {
                    IEconomyBuilding ecb = controller.GetCurrentBuilding();
                    double dps = ecb.GetDPS();

                    // Pays the GetDPS value times the seconds in ItemValue days: DPS 2.5 with
                    // ItemValue 1 gives 2.5 × 86400 = 216000 Money.
                    TimeSpan time = TimeSpan.FromDays(shopData.ItemValue);
                    double cash = dps * time.TotalSeconds;

                    controller.AddMoney(MoneyType.Money, cash);
                }
                break;
            case ShopItemType.BOOST:
                {
                    IEconomyBuilding ecb = controller.GetCurrentBuilding();
                    ecb.AddBuyBoost(shopData);
                }
                break;
        }
    }
}
