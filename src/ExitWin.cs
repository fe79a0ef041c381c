/*
 * Exit-confirmation dialog: cancel hides it, and confirm forces a garbage collection and quits the
 * application. Its labels are filled from localized strings when the language changes.
 */
using System;
using UnityEngine;

public class ExitWin : UIElement
{
    public UILabel TitleLabel;
    public UILabel DescriptionLabel;
    public UILabel CancelLabel;
    public UILabel ConfirmLabel;
    
    public void OnClickCancel()
    {
        this.Hide();
    }

    public void OnClickConfirm()
    {
        // Forces a full collection right before quitting.
        GC.Collect();

        Application.Quit();
    }

    public override void Refresh()
    {
    }

    public override void ChangeLanauge(LanguageType type)
    {
        if (controller == null)
            return;

        SetupFixedLabel();
    }

    private void SetupFixedLabel()
    {
        // The title is left blank; only the message and both buttons get localized text.
        TitleLabel.text = string.Empty;
        DescriptionLabel.text = controller.GetStringInfoText(StableKey.ExitMessage);
        CancelLabel.text = controller.GetStringInfoText(StableKey.ExitCancel);
        ConfirmLabel.text = controller.GetStringInfoText(StableKey.ExitConfirm);
    }
}
