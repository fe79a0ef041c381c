/*
 * Consent dialog that opens privacy-policy and terms pages in the external browser. It runs an
 * optional OnConfirm callback and then hides itself when the user accepts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class GDPRWin : UIElement
{
    /// <summary>
    /// Set by the opener; it runs before the window hides and may be left null.
    /// </summary>
    public Action OnConfirm;

    public void OnClickPrivacyPolicies()
    {
        Application.OpenURL("https://policies.example/privacy-policy");
    }

    public void OnClickEula()
    {
        Application.OpenURL("https://policies.example/terms-of-use");
    }

    public void OnClickConfirm()
    {
        if (OnConfirm != null)
        {
            OnConfirm();
        }

        Hide();
    }

    public override void Refresh()
    {
    }

    public override void ChangeLanauge(LanguageType type)
    {
    }
}
