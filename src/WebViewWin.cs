/*
 * Hosts a web view inside a UI window. Init sets up the view and fits it by margins to the
 * viewAreaWidget rectangle, and Refresh repeats that fit. Show(string) loads a URL and makes the
 * view visible, and Hide turns the view off before closing the window.
 */
using UnityEngine;
using System;

public class WebViewWin : UIElement
{
    public WebViewObject webViewObject;

    public Transform ViewAreaLT;        // 보이는 영역 (LeftTop)
    public Transform ViewAreaRB;        // 보이는 영역 (RightBottom)

    public UIWidget viewAreaWidget;
    private static Action<string> jsCallback;

    public override void Init(UIManager myOwner)
    {
        base.Init(myOwner);

        if (webViewObject != null)
        {
            // Messages sent from page scripts are only logged.
            webViewObject.Init((msg) =>
            {
                Debug.Log(string.Format("CallFromJS[{0}]", msg));
            },false, string.Empty,null,null,null, false, null);



            repositionMargin();
        }
    }

    /// <summary>
    /// Margins are distances in screen pixels from each screen edge to the widget, measured from
    /// its world corners 0 and 2. Screen y grows upwards, so top is the screen height minus the
    /// upper corner's y. On a 1080 by 1920 screen with corners at (100, 200) and (980, 1700), this
    /// gives left 100, top 220, right 100, bottom 200.
    /// </summary>
    private void repositionMargin()
    {
        if( webViewObject != null)
        {
            Vector3 pos = viewAreaWidget.transform.localPosition;
            Vector3 scale = viewAreaWidget.transform.localScale;

            Vector3 vec1 = new Vector3(pos.x - viewAreaWidget.width * 0.5f * scale.x,
                                        pos.y - viewAreaWidget.height * 0.5f * scale.y,
                                        0);

            Vector3 vec2 = new Vector3(pos.x + viewAreaWidget.width * 0.5f * scale.x,
                                        pos.y + viewAreaWidget.height * 0.5f * scale.y,
                                        0);
            

            Vector3 bottomLeft = viewAreaWidget.worldCorners[0];
            Vector3 topRight = viewAreaWidget.worldCorners[2];

            Vector3 scrPos1 = UICamera.mainCamera.WorldToScreenPoint(bottomLeft);
            Vector3 scrPos2 = UICamera.mainCamera.WorldToScreenPoint(topRight);
  

            int left = (int) scrPos1.x;
            int top = (int) (Screen.height - scrPos2.y);
            int right = (int) (Screen.width - scrPos2.x);
            int bottom = (int) scrPos1.y;


            webViewObject.SetMargins(left, top, right, bottom);
        }
        
    }

    public void Show(string URL)
    {
        if (webViewObject != null)
        {
            base.Show();

            webViewObject.LoadURL(URL);
            webViewObject.SetVisibility(true);
        }
    }

    public override void Refresh()
    {
        repositionMargin();

    }

    public override void ChangeLanauge(LanguageType type)
    {

    }

    /// <summary>
    /// The web view's visibility is set separately from the window's, so it is switched off before
    /// base.Hide.
    /// </summary>
    public override void Hide()
    {
        if( webViewObject != null)
            webViewObject.SetVisibility(false);

        base.Hide();
    }

    
}
