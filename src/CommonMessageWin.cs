/*
 * Shows a generic message dialog. SetMessage chooses the button layout, toggles the close button,
 * sets the title and description, and fills the button texts, falling back to string table keys
 * when no text is given. The confirm and cancel callbacks fire at most once each, because each is
 * cleared after it runs.
 */
using UnityEngine;
using System;

public class CommonMessageWin : UIElement, ICommonWindow
{
    /// <summary>
    /// OnlyOK shows only ConfirmButton2. Both shows CancelButton together with ConfirmButton1.
    /// </summary>
    public enum MessageType
    {
        OnlyOK,
        Both
    }

    public UILabel TitleLabel;

    public UILabel DescriptionLabel;

    public UIButton CancelButton;

    public UILabel CancelLabel;
    
    public UIButton ConfirmButton1;

    public UILabel ConfirmLabel1;

    public UIButton ConfirmButton2;

    public UILabel ConfirmLabel2;

    public UIButton CloseButton;

    public Action OnCancel { get; set; }

    public Action OnConfirm { get; set; }

    /// <summary>
    /// A null or empty confirmText falls back to key 5, and a null or empty cancelText falls back
    /// to key 6, so the controller must exist when the defaults are used. Both confirm labels get
    /// the same text, so whichever confirm button is visible is correct.
    /// </summary>
    public void SetMessage(MessageType type, bool activeCloseButton, string title, string description, string confirmText="", string cancelText="")
    {
        if(type == MessageType.Both)
        {
            CancelButton.gameObject.SetActive(true);
            ConfirmButton1.gameObject.SetActive(true);
            ConfirmButton2.gameObject.SetActive(false);
        }
        else if(type == MessageType.OnlyOK)
        {
            CancelButton.gameObject.SetActive(false);
            ConfirmButton1.gameObject.SetActive(false);
            ConfirmButton2.gameObject.SetActive(true);
        }

        CloseButton.gameObject.SetActive(activeCloseButton);

        TitleLabel.text = title;
        DescriptionLabel.text = description;

        if (!string.IsNullOrEmpty(confirmText))
        {
            ConfirmLabel1.text = confirmText;
            ConfirmLabel2.text = confirmText;
        }
        else
        {
            ConfirmLabel1.text = ConfirmLabel2.text = controller.GetStringInfoText(5);  // 확인
        }

        if (!string.IsNullOrEmpty(cancelText))
        {
            CancelLabel.text = cancelText;           
        }
        else
        {
            CancelLabel.text = controller.GetStringInfoText(6); // 취소
        }
    }

    /// <summary>
    /// Only OnCancel is cleared here. A confirm callback set for this message therefore survives a
    /// cancel and will fire on the next confirm unless it is replaced.
    /// </summary>
    public void OnClickCancel()
    {        
        if (OnCancel != null)
        {
            OnCancel();
        }

        OnCancel = null;

        Hide();
    }
    
    public void OnClickConfirm()
    {
        if (OnConfirm != null)
        {
            OnConfirm();
        }

        OnConfirm = null;

        Hide();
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
        if (controller == null)
            return;

        SetupFixedLabel();
    }
    
    private void SetupFixedLabel()
    {
        CancelLabel.text = controller.GetStringInfoText(6); // 취소
        ConfirmLabel1.text = ConfirmLabel2.text = controller.GetStringInfoText(5);  // 확인
    }
}
