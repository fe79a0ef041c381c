/*
 * Top-of-screen HUD that shows Money, POP, diamonds and a debug DPS readout. Large values are
 * split into a number label and a separate digit-suffix label. It also handles taps that open the
 * shop, event web pages and Twitter screenshot sharing, and moves the camera back to the idol room
 * with a tween. A starter-pack timer stores its end time in the game stat on first setup, then
 * updates a countdown once per second until it expires. Several handlers are debug hooks that only
 * log or grant currency.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using Firebase.Analytics;
using System.Text;

public class DummyHUD : UIElement
{
    public UILabel Diamond;
    public UILabel TotalMoney;
    public UILabel Digit;
    public UILabel POP;
    public UILabel POPDigit;
    public UILabel DebugDPS;

    public GameObject StarterPack;
    public UILabel StarterPackRemainTimeLabel;

    public UIButton GoHomeButton;
    public Camera2D Camera2D;

    public Transform TopMid;

    public GameObject EventNode;
    private int eventType;

    private StringBuilder strBuffer = new StringBuilder(512);

    /// <summary>
    /// Static, so the BizGrade row index used by RemBizBoost is shared by all HUD instances and
    /// keeps rising with each call.
    /// </summary>
    static int testCounter = 1;


    public override void Init(UIManager myOwner)
    {
        base.Init(myOwner);
        if(TopMid != null)
        {
            var topMidPos = TopMid.localPosition;

            // Moves the top anchor down by half the top safe-area inset to clear notches.
            topMidPos.y -= (Screen.height - Screen.safeArea.y - Screen.safeArea.height) * 0.5f;
            TopMid.localPosition = topMidPos;
        }
    }

    public override void Refresh()
    {
        if (controller == null)
            return;

        GameStat stat = controller.GetStat();

        if (controller == null)
            return;

        

        // Formatted once and reused below; the raw amount is read again for the Log10 test.
        var moneyStr = CurrencyConverter.GetCurrencyIntoString(stat.GetMoney(MoneyType.Money));
        
        if (TotalMoney != null)
        {
            strBuffer.Remove(0, strBuffer.Length);
            strBuffer.Append(moneyStr);

            double moneyByDigit = Math.Log10(stat.GetMoney(MoneyType.Money));
            // Money strictly between 1,000 and 1,000,000 is shown whole with an empty digit label.
            // Otherwise the suffix goes to Digit and the rest to TotalMoney. Zero gives negative
            // infinity, so it takes the split path.
            if (3 < moneyByDigit && moneyByDigit < 6)
            {
                TotalMoney.text = strBuffer.ToString();

                if (Digit != null)
                {
                    Digit.text = string.Empty;
                }
            }
            else
            {
                if (Digit != null)
                {
                    Digit.text = CurrencyConverter.GetCurrentDigit(strBuffer.ToString());
                }

                TotalMoney.text = CurrencyConverter.RemoveCurrentDigit(strBuffer.ToString());
            }
        }


        if (POP != null)
        {
            strBuffer.Remove(0, strBuffer.Length);
            strBuffer.Append(CurrencyConverter.GetCurrencyIntoString(stat.POP));

            double popByDigit = Math.Log10(stat.POP);
            // POP follows the same whole-versus-split rule as Money.
            if (3 < popByDigit && popByDigit < 6)
            {
                POP.text = strBuffer.ToString();

                if (POPDigit != null)
                {
                    POPDigit.text = string.Empty;
                }
            }
            else
            {
                if (POPDigit != null)
                {
                    POPDigit.text = CurrencyConverter.GetCurrentDigit(strBuffer.ToString());
                }
                POP.text = CurrencyConverter.RemoveCurrentDigit(strBuffer.ToString());
            }
        }

        if (Diamond != null)
        {
            Diamond.text = controller.GetStat().GetMoney(MoneyType.Diamond).ToString();
        }

        if (DebugDPS != null)
        {
            // "N" format adds group separators and two decimals.
            DebugDPS.text = controller.GetDPS().ToString("N");
        }
    }

    public void BuyDiamond()
    {
        owner.OpenCrystalShopWindow();
    }

    public void ShowTimeBoost()
    {
        Debug.Log("show time boost");
        // Debug behavior: each tap grants 10000 Money.
        controller.AddMoney(MoneyType.Money, 10000);
    }

    public void ShowCashBonus()
    {

    }

    public void OnClickEventButton()
    {
        // The user ID is appended to the event URL. eventType 1 opens a windowed web view, 2 a
        // fullscreen one, and any other value does nothing.
        string eventURL = SocialService.EventURL + GOS_AppHelper.Instance.TORREREN_UserID;

        if (eventType == 1)
        {
            owner.OpenWebView(eventURL);
        }    
        else if(eventType == 2)
        {
            owner.OpenFullscreenWebView(eventURL);
        }
    }

    public void ShareTwitter()
    {                
        Debug.Log("show ShareTwitter");

        // Without a Twitter session it logs in first, with a completion handler in SocialService.
        // With a session it captures the screen and composes right away.
        if (TwitterKit.Unity.Twitter.Session == null)
        {
            TwitterKit.Unity.Twitter.LogIn(
                SocialService.LoginCompleteWithCompose, (error) => { Debug.Log(error.message); });
        }
        else
        {
            StartCoroutine(CaptureScreen());            
        }       
    }

    private IEnumerator CaptureScreen()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);

        string path = Path.Combine(Application.persistentDataPath, "Screenshot.png");

        Handheld.StartActivityIndicator();

        // An old screenshot is deleted first, so the existence check below only sees the new
        // capture.
        if (File.Exists(path))
        {
            File.Delete(path);
        }

        ScreenCapture.CaptureScreenshot("Screenshot.png");

        float time = 0;

        // Polls once per frame until the file appears or about 3 seconds of frame time pass. The
        // spinner then stops and the compose sheet opens in either case.
        while (true)
        {
            if (File.Exists(path))
            {
                break;
            }

            time += Time.deltaTime;

            if (time > 3f)
            { 
                break;
            }

            yield return new WaitForEndOfFrame();
        }

        Handheld.StopActivityIndicator();

        // Builds a file URI to the same persistent-data file.
        string imageUri = "file://" + Application.persistentDataPath + "/" + "Screenshot.png";

        TwitterKit.Unity.Twitter.Compose(TwitterKit.Unity.Twitter.Session, imageUri, "Welcome to",
            new string[] { " #IdolTower" },
            (tweedId) => { Debug.Log("Tweet Success, tweetId=" + tweedId); },
            (error) => { Debug.Log("Tweet Failed " + error.message); },
            () => { Debug.Log("Compose cancelled"); }
        );
    }

    public void ShowRanking()
    {
        Debug.Log("show ShowRanking");
    }

    public void ShowOption()
    {
        Debug.Log("show ShowOption");
    }

    public void NextUpgradeAmount()
    {
        Debug.Log("show NextUpgradeAmount");
    }

    public void BuyStarterPack()
    {
        Debug.Log("show BuyStarterPack");
    }

    public void dbgAddDiamond()
    {
        if (controller != null)
        {
            // Debug hook: grants 33 diamonds.
            controller.GetStat().AddMoney(MoneyType.Diamond, 33);
        }
    }

    public void addBizBoost()
    {
        
    }

    public void RemBizBoost()
    {
        // Reads the BizGrade row at testCounter and applies its level as a boost to all floors.
        var data = controller.GetDataTable(TableDataID.BizGradeInfo).GetData(testCounter) as BizGradeInfo;
        controller.GetCurrentBuilding().AddBoost(BoostOwner.BizGrade, data.Level, 1, Constants.AllFloor);

        testCounter++;
    }

    public void Prestage()
    {

    }

    public override void ChangeLanauge(LanguageType type)
    {
        if (controller == null)
            return;

        controller.GetStringInfoText(StableKey.AppTitle);
    }

    public void OnClickGoHome()
    {
        Floor idolFloor = controller.GetFloor(Constants.SpecialFloorIdolRoom);
        if(idolFloor == null)
            return;

        if(idolFloor.gameObject == null)
            return;

        // The button stays disabled and the camera flag set until the tween completes, which
        // blocks repeated taps during the move.
        GoHomeButton.isEnabled = false;

        Camera2D.IsClickGoHome = true;

        Vector2 artPos = (Vector2)idolFloor.transform.localPosition;
      
        // Tweens only the camera's local Y to the idol room's local Y over 0.5 seconds with an
        // overshooting ease, then clears the flag and re-enables the button.
        LeanTween.moveLocalY(
            Camera2D.gameObject,
            artPos.y,
            0.5f
            ).setEase(LeanTweenType.easeOutBack).setOnComplete(() =>
            {      
                GoHomeButton.isEnabled = true;
                Camera2D.IsClickGoHome = false;
            });
    }
    public void SetupStarterPackUI()
    {
        // Hidden first, so every early return leaves the starter pack hidden.
        StarterPack.gameObject.SetActive(false);
        long end = controller.GetStat().StarterPackEndTicks;

        // A stored end of 0 or less means the offer has not been scheduled. The end is then set to
        // now plus EventPackPeriod days from the config table, and a missing table or a
        // non-positive period leaves it unscheduled.
        if (controller.GetStat().StarterPackEndTicks <= 0)
        {
            var table = controller.GetDataTable(TableDataID.AppConfigInfo) as AppConfigInfoTable;
            if (table == null)
                return;

            int startPackPeriod = table.GetData("EventPackPeriod");

            if (startPackPeriod <= 0)
                return;

            controller.GetStat().StarterPackEndTicks = DateTime.Now.AddDays(startPackPeriod).Ticks;
        }
        // Shown only while the stored end lies in the future, with the countdown updated every
        // second starting immediately.
        if (DateTime.Now.Ticks < controller.GetStat().StarterPackEndTicks)
        {           
            StarterPack.gameObject.SetActive(true);
            InvokeRepeating("UpdateStarterPackTime", 0f, 1f);
        }
    }

    public void SetupEventUI(int newEventType)
    {
        this.eventType = newEventType;

        // Type 0 hides the event button, any other type shows it; the type also selects the web
        // view mode in OnClickEventButton.
        if(eventType == 0)
        {
            if (EventNode != null)
            {
                EventNode.SetActive(false);
            }
            
        }
        else
        {
            if (EventNode != null)
            {
                EventNode.SetActive(true);
            }
        }
    }

    private void UpdateStarterPackTime()
    {
        if (controller == null)
            return;

        var time = controller.GetStat().StarterPackEndTicks - DateTime.Now.Ticks;

        // At or past the end time the pack is hidden and the repeating update stops.
        if(time <= 0)
        {            
            StarterPack.gameObject.SetActive(false);
            CancelInvoke("UpdateStarterPackTime");
            return;
        }

        TimeSpan remainTime = TimeSpan.FromTicks(time);

        // Hours are total hours, so they can exceed 24, and minutes and seconds have no zero
        // padding. For example, 1 day 2h 5m 9s shows "26:5:9".
        StarterPackRemainTimeLabel.text = string.Format("{0:F0}:{1}:{2}", 
            Mathf.Max(0, (int)remainTime.TotalHours), remainTime.Minutes, remainTime.Seconds);
    }
}
