/*
 * A scroll-list cell for one idol skin that redraws itself from an IdolSkinElementData whenever
 * the grid calls UpdateData. It shows the skin as equipped, owned, or locked with a price, adds
 * the skin's boost bonus, and enables the crystal button only when the player's diamonds cover the
 * price. Init stores the panel's select and buy callbacks. The two button handlers forward the
 * cell's current skin to those callbacks, which is why elementData is kept.
 */
using System;
using UnityEngine;

public class IdolSkinElementWin : UIReuseScrollViewCell
{
    public UILabel TitleLabel;
    public UISprite SnapshotSprite;

    public GameObject Selected;
    public GameObject Lock;

    public UIButton SelectButton;
    public UIButton CristalButton;
    public UILabel PriceLabel;

    public UISprite BoostIcon;
    public UILabel BoostLabel;
    public UILabel BoostValueLabel;

    IdolSkinElementData elementData;
    Action<int> OnSelectSkin;
    Action<IdolShapeInfo> OnBuySkin;

    public override void UpdateData(IReuseCellData CellData)
    {
        elementData = CellData as IdolSkinElementData;

        if (elementData == null)
        {
            Debug.Log("IDolSkinElementData is Null!!");
            return;
        }

        this.TitleLabel.text = elementData.Controller.GetStringInfoText(elementData.ShapeInfo.SkinNameStringKey);
        this.SnapshotSprite.spriteName = elementData.ShapeInfo.ResIconName;

        // Equipped is checked before owned, so the current skin shows the selected mark even
        // though it is also in the owned list. Neither owned state shows the crystal button.
        if (elementData.Controller.GetStat().NowIdolSkinID == elementData.ShapeInfo.ID)
        {
            this.Selected.SetActive(true);
            this.Lock.SetActive(false);
            this.CristalButton.gameObject.SetActive(false);
        }
        else if (elementData.Controller.GetStat().GetHaveSkinsID().Contains(elementData.ShapeInfo.ID))
        {
            this.Selected.SetActive(false);
            this.Lock.SetActive(false);
            this.CristalButton.gameObject.SetActive(false);
        }
        else
        {
            this.Selected.SetActive(false);
            this.Lock.SetActive(true);
            this.PriceLabel.text = elementData.ShapeInfo.Price.ToString();

            // A locked skin with PaymentType 4 keeps its crystal button hidden while its price is
            // still written.
            if (elementData.ShapeInfo.PaymentType == 4)
            {
                this.CristalButton.gameObject.SetActive(false);
            }
            else
            {
                this.CristalButton.gameObject.SetActive(true);
            }
        }

        BoostInfo boostInfo = elementData.BoostTable.GetData(elementData.ShapeInfo.BoostID) as BoostInfo;

        if (boostInfo == null)
        {
            this.BoostIcon.gameObject.SetActive(false);
            this.BoostLabel.gameObject.SetActive(false);
            this.BoostValueLabel.text = string.Empty;
        }
        else
        {
            this.BoostIcon.gameObject.SetActive(true);
            this.BoostLabel.gameObject.SetActive(true);

            this.BoostLabel.text = elementData.Controller.GetStringInfoText(199);
            // Rate is stored in hundredths, so a Rate of 150 displays as "X 1.5".
            this.BoostValueLabel.text = "X " + ((float)boostInfo.Rate * 0.01f).ToString();
        }

        // money
        double diamond = elementData.Controller.GetStat().GetMoney(MoneyType.Diamond);

        // Runs in all three states, so the button's enabled flag is set even while it is hidden.
        // For example, 80 diamonds against a price of 100 disables it.
        this.CristalButton.isEnabled = diamond >= elementData.ShapeInfo.Price;
    }

    public void Init(Action<int> onSelectSkin, Action<IdolShapeInfo> onBuySkin)
    {
        OnSelectSkin = onSelectSkin;
        OnBuySkin = onBuySkin;
    }

    #region event...
		public void OnClickSelectButton()
        {
            if (OnSelectSkin != null)
            {
                OnSelectSkin(elementData.ShapeInfo.ID);
            }
        }
        public void OnClickCrystalButton()
        {
            if (OnBuySkin != null)
            {
                OnBuySkin(elementData.ShapeInfo);
            }
        }
    #endregion
}
