/*
 * A nickname entry window with two modes, chosen by which buttons its opener shows: a free first
 * naming that starts a new game, and a paid rename that costs diamonds. Both submit handlers strip
 * tabs and line breaks and accept only 2 to 10 characters. Init reads the rename cost from the app
 * config table to label the charge button. OnCompleteChargeSubmit lets the opener react to a paid
 * rename.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class InputNicknameWin : UIElement
{
    public UIInput MyInput;

    public UIButton ChargeButton;
    public UILabel ChargeCostLabel;
    public UIButton FreeButton;
    public UIButton CloseButton;

    public UISprite Snapshot;

    [Space(10)]
    [Header("[Fixed Label]")] 
    public UILabel NoticeLabel;                 // 내 아이돌의 이름은?
    public UILabel EditNoticeLabel;             // 2-10자 이내로 수정(과금 아이템)

    [HideInInspector]
    public Action<string> OnCompleteChargeSubmit;

    public override void Init(UIManager myOwner)
    {
        base.Init(myOwner);

        AppConfigInfoTable appTable = controller.GetDataTable(TableDataID.AppConfigInfo) as AppConfigInfoTable;
        double cost = appTable.GetData("CostChangeNickname");

        ChargeCostLabel.text = cost.ToString();
    }

    public override void Refresh()
    {
    }

    public void SetSnapShot(string name)
    {
        if (this.Snapshot != null)
        {
            this.Snapshot.spriteName = name;
        }
    }

    #region event...

    public void OnFreeSubmit()
    {
        if (MyInput != null && MyInput.label != null 
            && !string.IsNullOrEmpty(MyInput.value))
        {
            // The stripped text is written back into the input before the length check. So "ab\n"
            // becomes "ab" and passes with length 2, while a 12-character name is rejected without
            // closing the window.
            MyInput.value = Regex.Replace(MyInput.value, @"\t|\n|\r", string.Empty);

            int length = MyInput.value.Length;

            if (length < 2 || length > 10)
                return;

            Debug.LogFormat("iput new name {0} {1}", MyInput.value, MyInput.value.Length);
            
            if (controller != null)
            {
                controller.GetStat().Nickname = MyInput.value;
                // The nickname is stored before StartNewGame, and the idol name panel is updated
                // afterwards from the stored stat.
                controller.StartNewGame();
                Hide();

                // 인사말도 변경해준다
                controller.SetIdolNameToPanel(controller.GetStat().Nickname);
                SocialService.LogAnalytics("Complete_TypeNickname");
            }
        }
    }

    public void OnChargeSubmit()
    {
        if (MyInput != null && MyInput.label != null 
            && !string.IsNullOrEmpty(MyInput.value))
        {
            MyInput.value = Regex.Replace(MyInput.value, @"\t|\n|\r", string.Empty);

            int length = MyInput.value.Length;

            if (length < 2 || length > 10)
                return;
            
            if (controller != null)
            {
                GameStat stat = controller.GetStat();

                AppConfigInfoTable appTable = controller.GetDataTable(TableDataID.AppConfigInfo) as AppConfigInfoTable;
                // The cost is read again at submit rather than taken from the label. Diamonds are
                // deducted only when the balance covers it.
                double cost = appTable.GetData("CostChangeNickname");

                double diamond = stat.GetMoney(MoneyType.Diamond);

                if (diamond < cost)
                    return;

                stat.AddMoney(MoneyType.Diamond, -cost);

                // change name
                stat.Nickname = MyInput.value;

                SocialService.LogAnalytics("Purchase_ChangeNickname");

                if (OnCompleteChargeSubmit != null)
                {
                    OnCompleteChargeSubmit(stat.Nickname);
                }
                
                // The callback is cleared after one use, so a later opening of this window does
                // not run an earlier caller's handler.
                OnCompleteChargeSubmit = null;

                Hide();
            }
        }
    }

    public void OnClose()
    {
        Hide();
    }

    #endregion

    public override void ChangeLanauge(LanguageType type)
    {
        if (controller == null)
            return;

        this.SetupFixedLabel();
    }

    private void SetupFixedLabel()
    {
        this.NoticeLabel.text = controller.GetStringInfoText(3);
        this.EditNoticeLabel.text = controller.GetStringInfoText(4);
    }
}
