/*
 * Serializable label groups for the starter and premium banners, filled by ShopBannerPanel; only
 * the starter pack has bubble title and description labels.
 */
using UnityEngine;

[System.Serializable]
public class UIStarterPack
{
    public UILabel BubbleTitleLabel;
    public UILabel BubbleDescriptionLabel;
    public UILabel CrystalAmountLabel;
    public UILabel TimeJumpDayLabel;
    public UILabel PriceLabel;
    public UILabel ButtonLabel;
}

[System.Serializable]
public class UIPremiumPack
{
    public UILabel CrystalAmountLabel;
    public UILabel TimeJumpDayLabel;
    public UILabel CashAmountLabel;
    public UILabel PriceLabel;
    public UILabel ButtonLabel;
}
