/*
 * A background-only loading window whose language and refresh overrides do nothing.
 */
using UnityEngine;

public class LoadingWin : UIElement
{
    public UISprite BackgroundSprite;

    #region override function...

    public override void ChangeLanauge(LanguageType type)
    {
    }

    public override void Refresh()
    {
    }
    #endregion
}
