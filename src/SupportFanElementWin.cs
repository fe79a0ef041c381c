/*
 * Draws one special fan reward row inside a reusable scroll grid and forwards buy clicks to the
 * panel. UpdateData fills the name, the icon and a boost line chosen by the reward's money type.
 * It shows the lock and price when the reward ID is not in the player's bought list, and it
 * enables the buy button when the crystal balance covers the price. Init stores the panel's
 * purchase handler, which OnClickCrystalButton calls with the current reward row.
 */
using UnityEngine;

public class SupportFanElementWin : UIReuseScrollViewCell
{
    public UILabel TitleLabel;
    public UISprite FanSprite;
    public GameObject Lock;
    public UISprite BoostSprite;
    public UILabel BoostLabel;
    public UIButton BuyButton;
    public UILabel PriceLabel;

    private SupportFanElementData ElementData;
    private System.Action<EventNPCRewardInfo> OnBuyFan;

    public override void UpdateData(IReuseCellData CellData)
    {
        ElementData = CellData as SupportFanElementData;
        if (ElementData == null)
        {
            Debug.Log("SupportFanElementData is Null!!");
            return;
        }

        TitleLabel.text = ElementData.Controller.GetStringInfoText(ElementData.NpcRewardInfo.NpcNameStringKey);
        FanSprite.spriteName = ElementData.NpcRewardInfo.UIIconName;
        if (ElementData.NpcRewardInfo.Type == (int)MoneyType.Money)
        {
            // "[009100ff] Adding <$1> to MONEY rates"
            BoostSprite.spriteName = "icon_money_small";
            string labelSource = ElementData.Controller.GetStringInfoText(42);
            // The money boost text is the localized template filled with the building's computed
            // money for the reward rate, placed after a colour prefix.
            BoostLabel.text = "[009100ff]" + string.Format(labelSource, ElementData.Controller.GetCurrentBuilding().BalanceCalculator.GetEventNPCMoney(ElementData.NpcRewardInfo.AppliedRewardRate));
        }
        else if (ElementData.NpcRewardInfo.Type == (int)MoneyType.Diamond)
        {
            // 크리스탈
            BoostSprite.spriteName = "icon_crystal_small";
            BoostLabel.text = string.Empty;
        }
        else if (ElementData.NpcRewardInfo.Type == (int)MoneyType.POP)
        {
            // "[ad51ecff] Adding <$1> to POP rates!",
            BoostSprite.spriteName = "icon_pop_small";
            string labelSource = ElementData.Controller.GetStringInfoText(43);
            BoostLabel.text = "[ad51ecff]" + string.Format(labelSource, CurrencyConverter.GetDoubleDigit(ElementData.Controller.GetCurrentBuilding().BalanceCalculator.GetEventNPCPOP(ElementData.NpcRewardInfo.AppliedRewardRate)));
        }

        // Bought rewards are tracked by ID in the player's stat list; the lock hides once the
        // purchase handler adds the ID there.
        if (!ElementData.Controller.GetStat().GetBuyRewardNPCID().Contains(ElementData.NpcRewardInfo.ID))
        {
            Lock.gameObject.SetActive(true);
            PriceLabel.text = ElementData.NpcRewardInfo.Price.ToString();
        }
        else
        {
            Lock.gameObject.SetActive(false);
        }

        double crystalAmount = ElementData.Controller.GetStat().GetMoney(MoneyType.Diamond);
        // The crystal balance is compared with Price whether or not the reward is already bought.
        BuyButton.isEnabled = crystalAmount >= ElementData.NpcRewardInfo.Price;
    }

    public void Init(System.Action<EventNPCRewardInfo> onBuyFan)
    {
        OnBuyFan = onBuyFan;
    }

    public void OnClickCrystalButton()
    {
        if (OnBuyFan != null)
        {
            OnBuyFan(ElementData.NpcRewardInfo);
        }
    }
}
