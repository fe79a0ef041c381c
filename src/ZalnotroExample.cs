/*
 * Drives a Unity demo of the SDK. Start initializes the SDK, sets a fixed user id, fetches the
 * offerwall, rewarded video and cross-promotion instances and attaches logging handlers to their
 * events, and OnDestroy detaches those same handlers. On every OnGUI pass the button list is
 * rebuilt, the message log is drawn, and the buttons are laid out in a grid whose placement
 * depends on screen orientation. Button actions and SDK callbacks all report through
 * AddOutputMessage, which logs to the console and appends to outputMessage. DrawOutputText trims
 * outputMessage from the front whenever it no longer fits its area.
 */
using System.Collections.Generic;
using Zalnotro;
using Zalnotro.Ads;
using Zalnotro.Cross;
using Zalnotro.Model;
using Zalnotro.Model.Cross;
using UnityEngine;

public class ZalnotroExample : MonoBehaviour
{
    /// <summary>
    /// Start passes the media id and secret to Sdk.Initialize; the two unit ids choose which
    /// offerwall and rewarded video ad the button actions act on.
    /// </summary>
    private const string MEDIA_ID = "YOUR_MEDIA_ID";
    private const string MEDIA_SECRET = "YOUR_MEDIA_SECRET";
    private const string OFFERWALL_AD_UNIT_ID = "YOUR_OFFERWALL_AD_UNIT_ID";
    private const string REWARDED_VIDEO_AD_UNIT_ID = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

    /// <summary>
    /// Set in Start and used by the button actions and OnDestroy; they stay null if Start returns
    /// early.
    /// </summary>
    private OfferwallAd offerwallAd;
    private RewardedVideoAd rewardedVideoAd;
    private CrossPromotion crossPromotion;

    /// <summary>
    /// Newline-separated log shown on screen; each message adds one line, and the oldest lines are
    /// removed first when the text overflows.
    /// </summary>
    private string outputMessage;

    /// <summary>
    /// Label/action pairs rebuilt on each OnGUI pass; list order alone decides each button's grid
    /// position.
    /// </summary>
    private List<KeyValuePair<string, System.Action>> buttons;
    /// <summary>
    /// Font size for buttons only; the output text area uses a fixed size of 20.
    /// </summary>
    private int fontSize = 30;

    private void Start()
    {
        // initialize Zalnotro
        // media_id and media_secret can be found in ZALNOTRO Admin Service
        Sdk.Initialize(MEDIA_ID, MEDIA_SECRET, string.Empty);

        // set a unique user id
        try
        {
            Sdk.SetUserId(GetUniqueUserId());
        }
        catch (System.ArgumentException e)
        {
            // user id must be shorter than the maximum length limit.
            Debug.LogError("user id is longer than the maximum length limit.");
            Debug.LogException(e);
            // Returning here skips fetching the ad instances and attaching handlers, so
            // offerwallAd, rewardedVideoAd, crossPromotion and outputMessage stay null.
            return;
        }

        // Handlers are attached as method groups, so the -= in OnDestroy removes equal delegates.
        offerwallAd = Sdk.GetOfferwallAdInstance();
        // register callbacks for OfferwallAd events
        offerwallAd.OnOpened += OnOfferwallAdOpenedCallback;
        offerwallAd.OnClosed += OnOfferwallAdClosedCallback;
        offerwallAd.OnFailedToShow += OnOfferwallAdFailedToShowCallback;

        rewardedVideoAd = Sdk.GetRewardedVideoAdInstance();
        // register callbacks for RewardedVideoAd events
        rewardedVideoAd.OnLoaded += OnRewardedVideoAdLoadedCallback;
        rewardedVideoAd.OnFailedToLoad += OnRewardedVideoAdFailedToLoadCallback;
        rewardedVideoAd.OnOpened += OnRewardedVideoAdOpenedCallback;
        rewardedVideoAd.OnClosed += OnRewardedVideoAdClosedCallback;
        rewardedVideoAd.OnRewarded += OnRewardedCallback;
        rewardedVideoAd.OnFailedToShow += OnRewardedVideoAdFailedToShowCallback;

        // The initialization handlers are attached before Initialize is called, so whichever
        // outcome it reports reaches a handler.
        crossPromotion = Sdk.GetCrossPromotionInstance();
        // register callbacks for CorssPromotion events
        crossPromotion.OnOpened += OnCrossPromotionOpenedCallback;
        crossPromotion.OnClosed += OnCrossPromotionClosedCallback;
        crossPromotion.OnFailedToShow += OnCrossPromotionFailedToShowCallback;
        crossPromotion.OnLeftApplication += OnCrossPromotionLeftApplicationCallback;
        crossPromotion.OnInitializationSucceeded += OnCrossPromotionInitializationSucceededCallback;
        crossPromotion.OnInitializationFailed += OnCrossPromotionInitializationFailedCallback;
        // initialize
        crossPromotion.Initialize();
        // set the tracking information.
        crossPromotion.SetTrackingInfo(GetUniqueUserId());

        // Resets the log after setup; a message a callback appended during the calls above is
        // discarded here.
        outputMessage = string.Empty;
    }

    /// <summary>
    /// Detaches the offerwall, rewarded video and cross-promotion handlers that Start attached, when
    /// this object goes; while it is only disabled they stay, as Start runs once.
    /// </summary>
    private void OnDestroy()
    {
        // unregister callbacks for OfferwallAd events
        offerwallAd.OnOpened -= OnOfferwallAdOpenedCallback;
        offerwallAd.OnClosed -= OnOfferwallAdClosedCallback;
        offerwallAd.OnFailedToShow -= OnOfferwallAdFailedToShowCallback;

        // unregister callbacks for RewardedVideoAd events
        rewardedVideoAd.OnLoaded -= OnRewardedVideoAdLoadedCallback;
        rewardedVideoAd.OnFailedToLoad -= OnRewardedVideoAdFailedToLoadCallback;
        rewardedVideoAd.OnOpened -= OnRewardedVideoAdOpenedCallback;
        rewardedVideoAd.OnClosed -= OnRewardedVideoAdClosedCallback;
        rewardedVideoAd.OnRewarded -= OnRewardedCallback;
        rewardedVideoAd.OnFailedToShow -= OnRewardedVideoAdFailedToShowCallback;

        // unregister callbacks for CrossPromotion events
        crossPromotion.OnOpened -= OnCrossPromotionOpenedCallback;
        crossPromotion.OnClosed -= OnCrossPromotionClosedCallback;
        crossPromotion.OnFailedToShow -= OnCrossPromotionFailedToShowCallback;
        crossPromotion.OnLeftApplication -= OnCrossPromotionLeftApplicationCallback;
        crossPromotion.OnInitializationSucceeded -= OnCrossPromotionInitializationSucceededCallback;
        crossPromotion.OnInitializationFailed -= OnCrossPromotionInitializationFailedCallback;
    }

    // This method returns the user id used in this example.
    private string GetUniqueUserId()
    {
        // The same fixed id is used both for Sdk.SetUserId and for the cross-promotion tracking
        // info.
        return "testUserId";
    }

    // Shows an OfferwallAd which unit id is OFFERWALL_AD_UNIT_ID
    private void OfferwallAd_Show()
    {
        // A false return is reported as a duplicated request; the show outcome itself arrives
        // later through the offerwall handlers attached in Start.
        if (offerwallAd.Show(OFFERWALL_AD_UNIT_ID))
        {
            AddOutputMessage("ZalnotroExample - OfferwallAd.Show");
        }
        else
        {
            AddOutputMessage("ZalnotroExample - this Show request is duplicated");
        }
    }

    // Load all RewardedVideoAds which can be preloaded
    private void RewardedVideoAd_LoadAll()
    {
        // The outcome of each load is reported through OnLoaded or OnFailedToLoad, not by this
        // call.
        rewardedVideoAd.LoadAll();
        AddOutputMessage("ZalnotroExample - RewardedVideoAd.LoadAll");
    }

    // Load a RewardedVideoAd which unit id is REWARDED_VIDEO_AD_UNIT_ID
    private void RewardedVideoAd_Load()
    {
        rewardedVideoAd.Load(REWARDED_VIDEO_AD_UNIT_ID);
        AddOutputMessage("ZalnotroExample - RewardedVideoAd.Load");
    }

    // Check state of a RewardedVideoAd which unit id is REWARDED_VIDEO_AD_UNIT_ID
    private void RewardedVideoAd_IsLoaded()
    {
        // Only queries state; nothing is loaded or shown here.
        bool isLoaded = rewardedVideoAd.IsLoaded(REWARDED_VIDEO_AD_UNIT_ID);
        AddOutputMessage($"ZalnotroExample - RewardedVideoAd.IsLoaded - returned isLoaded: {isLoaded}");
    }

    // Shows a RewardedVideoAd which unit id is REWARDED_VIDEO_AD_UNIT_ID
    private void RewardedVideoAd_Show()
    {
        // Check the state of ad. If ad is not loaded, ad will not be shown.
        if (rewardedVideoAd.IsLoaded(REWARDED_VIDEO_AD_UNIT_ID))
        {
            // Shows the ad.
            if (rewardedVideoAd.Show())
            {
                AddOutputMessage("ZalnotroExample - RewardedVideoAd.Show");
            }
            else
            {
                AddOutputMessage("ZalnotroExample - this Show request is duplicated");
            }
        }
        else
        {
            // Reached when IsLoaded is false for the unit id, so Show is never called in that
            // case.
            AddOutputMessage("ZalnotroExample - RewardedVideoAd is not loaded");
        }
        
    }   

    // unit상태를 알려주는 함수 추가
    private void getUnitStatus() {

        // Logged before the request; the result is logged inside the callback.
        AddOutputMessage("ZalnotroExample - GetUnitStatus call");

        // The callback logs the error and stops when error is non-null, and logs the result
        // otherwise.
        Sdk.GetUnitStatus(REWARDED_VIDEO_AD_UNIT_ID, (ZalnotroError error, UnitStatus result) => {
            if (error != null) {
                AddOutputMessage("error : " + error);
                return;
            }
            AddOutputMessage("result : " + result);
        });
    }

    private void showMoreGames()
    {
        // The display outcome reaches the OnCrossPromotion handlers attached in Start.
        crossPromotion.ShowMoreGames();
        
    }
    private void showFullScreenPopup()
    {
        crossPromotion.ShowFullScreenPopup();
    }

    private void showEndingPopup()
    {
        crossPromotion.ShowEndingPopup();
    }

    // scene을 바꾸는 기능 2개 추가
    

    private void Change_Scene_1()
    {
        // Loading a scene this way replaces the current scene, so this object is destroyed unless
        // it is marked to persist, which runs OnDestroy and detaches its handlers.
        UnityEngine.SceneManagement.SceneManager.LoadScene("ZalnotroExampleScene01");
    }

    private void Change_Scene_2()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("ZalnotroExampleScene02");
    }

    // error들을 정리하고 실패했을때 불리는 함수들을 정리
    private void HandleError(ZalnotroError error)
    {
        // Called by the offerwall and rewarded video failure handlers with args.Error; error.Code
        // picks one branch per listed ZalnotroError.ErrorCode value.
        switch (error.Code)
        {
        case ZalnotroError.ErrorCode.INTERNAL_ERROR:
            break;
        case ZalnotroError.ErrorCode.MEDIATION_ERROR:
            break;
        case ZalnotroError.ErrorCode.INITIALIZE_ERROR:
            break;
        case ZalnotroError.ErrorCode.SERVER_SETTING_ERROR:
            break;
        case ZalnotroError.ErrorCode.INVALID_REQUEST:
            break;
        case ZalnotroError.ErrorCode.NETWORK_ERROR:
            break;
        case ZalnotroError.ErrorCode.NO_FILL:
            break;
        case ZalnotroError.ErrorCode.TIME_LIMIT:
            break;
        case ZalnotroError.ErrorCode.UNKNOWN_ERROR:
            break;
        }
    }

    /// <summary>
    /// Each handler below only formats sender and args into one log line.
    /// </summary>
    private void OnOfferwallAdOpenedCallback(object sender, ShowResult args)
    {
        AddOutputMessage($"ZalnotroExample.OnOfferwallAdOpenedCallback - sender: {sender}, args: {args}");
    }

    private void OnOfferwallAdClosedCallback(object sender, ShowResult args)
    {
        AddOutputMessage($"ZalnotroExample.OnOfferwallAdClosedCallback - sender: {sender}, args: {args}");
    }

    private void OnOfferwallAdFailedToShowCallback(object sender, ShowFailure args)
    {
        AddOutputMessage($"ZalnotroExample.OnOfferwallAdFailedToShowCallback  - sender: {sender}, args: {args}");
        // Failure handlers also pass the error on to HandleError; the cross-promotion handlers do
        // not.
        HandleError(args.Error);
    }

    private void OnRewardedVideoAdLoadedCallback(object sender, System.EventArgs args)
    {
        AddOutputMessage($"ZalnotroExample.OnRewardedVideoAdLoadedCallback - sender: {sender}, args: {args}");
    }

    private void OnRewardedVideoAdFailedToLoadCallback(object sender, LoadFailure args)
    {
        AddOutputMessage($"ZalnotroExample.OnRewardedVideoAdFailedToLoadCallback - sender: {sender}, args: {args}");
        HandleError(args.Error);
    }

    private void OnRewardedVideoAdOpenedCallback(object sender, ShowResult args)
    {
        AddOutputMessage($"ZalnotroExample.OnRewardedVideoAdOpenedCallback - sender: {sender}, args: {args}");
    }

    private void OnRewardedVideoAdClosedCallback(object sender, ShowResult args)
    {
        AddOutputMessage($"ZalnotroExample.OnRewardedVideoAdClosedCallback - sender: {sender}, args: {args}");
    }

    private void OnRewardedCallback(object sender, RewardItem args)
    {
        AddOutputMessage($"ZalnotroExample.OnRewardedCallback - sender: {sender}, args: {args}");
    }

    private void OnRewardedVideoAdFailedToShowCallback(object sender, ShowFailure args)
    {
        AddOutputMessage($"ZalnotroExample.OnRewardedVideoAdFailedToShowCallback - sender: {sender}, args: {args}");
        HandleError(args.Error);
    }

    private void OnCrossPromotionOpenedCallback(object sender, BannerResult args)
    {
        AddOutputMessage($"ZalnotroExample.OnCrossPromotionOpenedCallback - sender: {sender}, args: {args}");
    }

    private void OnCrossPromotionClosedCallback(object sender, BannerCloseResult args)
    {
        AddOutputMessage($"ZalnotroExample.OnCrossPromotionClosedCallback - sender: {sender}, args: {args}");
    }

    private void OnCrossPromotionFailedToShowCallback(object sender, BannerFailure args)
    {
        AddOutputMessage($"ZalnotroExample.OnCrossPromotionFailedToShowCallback - sender: {sender}, args: {args}");
    }

    private void OnCrossPromotionLeftApplicationCallback(object sender, BannerResult args)
    {
        AddOutputMessage($"ZalnotroExample.OnCrossPromotionLeftApplicationCallback - sender: {sender}, args: {args}");
    }

    private void OnCrossPromotionInitializationSucceededCallback(object sender, System.EventArgs args)
    {
        AddOutputMessage($"ZalnotroExample.OnCrossPromotionInitializationSucceededCallback - sender: {sender}, args: {args}");
    }

    private void OnCrossPromotionInitializationFailedCallback(object sender, InitializationFailure args)
    {
        AddOutputMessage($"ZalnotroExample.OnCrossPromotionInitializationFailedCallback - sender: {sender}, args: {args}");
    }

    // 버튼들 정리한걸 보여줌
    private void OnGUI()
    {
        // OnGUI can run several times per frame, so the list is cleared and refilled each pass to
        // keep exactly these eleven entries.
        ClearButtons();
        AddButton("Video - LoadAll", RewardedVideoAd_LoadAll);
        AddButton("Video - Load", RewardedVideoAd_Load);
        AddButton("Video - IsLoaded", RewardedVideoAd_IsLoaded);
        AddButton("Video - Show", RewardedVideoAd_Show);
        AddButton("Offerwall - Show", OfferwallAd_Show);
        AddButton("Change Scene #1", Change_Scene_1);
        AddButton("Change Scene #2", Change_Scene_2);
        AddButton("getUnitStatus", getUnitStatus);
        AddButton("MoreGames", showMoreGames);
        AddButton("FullScreenPopup", showFullScreenPopup);
        AddButton("EndingPopup", showEndingPopup);
        // Drawn before the buttons; the two use separate halves of the screen.
        DrawOutputText();
        DrawButtons();
    }

    private void ClearButtons()
    {
        // The list is created lazily on the first OnGUI pass and reused afterwards.
        if (buttons == null)
        {
            buttons = new List<KeyValuePair<string, System.Action>>();
        }
        else
        {
            buttons.Clear();
        }
    }

    private void AddButton(string name, System.Action function)
    {
        KeyValuePair<string, System.Action> button = new KeyValuePair<string, System.Action>(name, function);
        buttons.Add(button);
    }

    private void DrawButtons()
    {
        GUIStyle style = new GUIStyle(GUI.skin.button);
        style.fontSize = fontSize;

        float height = 20f;
        float width = 20f;
        // The screen is treated as a 20 by 20 grid of units; for example, a 1080-pixel-wide screen
        // gives 54 pixels per unit.
        float unitWidth = Screen.width / width;
        float unitHeight = Screen.height / height;
        
        // unit
        float leftOffset;
        float topOffset;
        float leftMargin;
        float topMargin;
        float horizontalMargin;
        float verticalMargin;
        int columnCount;
        
        // vertical
        if (Screen.orientation == ScreenOrientation.Portrait ||
            Screen.orientation == ScreenOrientation.PortraitUpsideDown)
        {
            // In portrait the buttons occupy the lower half (units 10 to 20 of the height), under
            // the output text.
            leftOffset = 0;
            topOffset = 10;
            columnCount = 6;
            topMargin = 1;
            leftMargin = 0.5f;
            horizontalMargin = 0.5f;
            verticalMargin = 0.5f;
        }
        // horizontal
        else
        {
            // In landscape the buttons occupy the right half (units 10 to 20 of the width), beside
            // the output text.
            leftOffset = 10;
            topOffset = 0;
            columnCount = 4;
            topMargin = 0.5f;
            leftMargin = 1;
            horizontalMargin = 0.5f;
            verticalMargin = 0.5f;
        }

        int buttonCount = buttons.Count;
        // Ceiling division that counts groups of columnCount buttons, each stacked vertically at
        // one x position; for example, 11 buttons with 4 per group give 2 + 1 = 3.
        int rowCount = (buttonCount / columnCount) + (buttonCount % columnCount > 0 ? 1 : 0);

        // the area for both sides are [0, 10] and [10, 20], respectively.
        float buttonWidth = (width - leftOffset - (2 * leftMargin) - ((rowCount - 1) * horizontalMargin)) / rowCount;
        // Landscape with 11 buttons gives rowCount 3: width (20 - 10 - 2 - 1) / 3 ≈ 2.33 units and
        // height (20 - 0 - 1 - 1.5) / 4 = 4.375 units. Portrait gives rowCount 2: width 9.25 and
        // height (20 - 10 - 2 - 2.5) / 6 ≈ 0.92.
        float buttonHeight = (height - topOffset - (2 * topMargin) - ((columnCount - 1) * verticalMargin)) / columnCount;

        int drawCount = 0;
        for (int i = 0; i < rowCount; i++)
        {
            for (int j = 0; j < columnCount; j++)
            {
                // Stops inside the last, partly filled group; for example, with 11 buttons the
                // third group draws only 3.
                if (drawCount == buttonCount)
                {
                    break;
                }
                // Equals drawCount here, because groups are filled in order with no gaps.
                int buttonIndex = (i * columnCount) + j;
                // The outer index i moves along x and the inner index j moves down y, so each
                // group fills one column from top to bottom.
                float x = leftMargin + (i * (buttonWidth + horizontalMargin));
                float y = topMargin + (j * (buttonHeight + verticalMargin));
                // GUI.Button returns true on the pass that handles the click, so the action runs
                // inside OnGUI and may add a log message right away.
                if (GUI.Button(new Rect((x + leftOffset) * unitWidth, (y + topOffset) * unitHeight, buttonWidth * unitWidth, buttonHeight * unitHeight), buttons[buttonIndex].Key, style))
                {
                    Debug.Log("ZalnotroExample - pressed button: " + buttons[buttonIndex].Key);
                    buttons[buttonIndex].Value();
                }
                drawCount++;
            }
        }
    }

    private void AddOutputMessage(string message)
    {
        Debug.Log(message);
        // The null check covers calls made before Start sets outputMessage or after Start returns
        // early.
        if (outputMessage == null || outputMessage.Length == 0)
        {
            outputMessage = message;
        }
        else
        {
            // The newline separator lets DrawOutputText drop the oldest message by cutting at the
            // first "\n".
            outputMessage = outputMessage + "\n" + message;
        }
    }

    private void DrawOutputText()
    {
        GUIStyle style = new GUIStyle(GUI.skin.textArea);
        style.fontSize = 20;
        
        float height = 20f;
        float width = 20f;
        // Uses the same 20 by 20 unit grid as DrawButtons, so the text and buttons share the
        // screen without overlap.
        float unitWidth = Screen.width / width;
        float unitHeight = Screen.height / height;

        // unit area
        float topMargin;
        float leftMargin;
        float widthInUnitArea;
        float heightInUnitArea;

        // vertical
        if (Screen.orientation == ScreenOrientation.Portrait ||
            Screen.orientation == ScreenOrientation.PortraitUpsideDown)
        {
            // Portrait text area covers the upper half: 20 - 1 = 19 units wide and 10 - 2 = 8
            // units tall.
            topMargin = 1;
            leftMargin = 0.5f;
            widthInUnitArea = width - (2 * leftMargin);
            heightInUnitArea = height / 2 - (2 * topMargin);
        }
        // horizontal
        else
        {
            // Landscape text area covers the left half: 10 - 2 = 8 units wide and 20 - 1 = 19
            // units tall.
            topMargin = 0.5f;
            leftMargin = 1;
            widthInUnitArea = width / 2 - (2 * leftMargin);
            heightInUnitArea = height - (2 * topMargin);
        }

        // Measures the wrapped height at the area's pixel width, so long lines count as several
        // rows.
        float outputMessageHeight = style.CalcHeight(new GUIContent(outputMessage), widthInUnitArea * unitWidth);
        // print output message sliding
        while (outputMessageHeight > heightInUnitArea * unitHeight)
        {
            int newLineIndex = -1;
            try
            {
                newLineIndex = outputMessage.IndexOf("\n");
            }
            catch (System.Exception e)
            {
                Debug.Log("can't find new line character: " + e);
            }
            // With no newline left, index 0 makes Substring(1) remove one character per pass,
            // trimming a single long message from the front until it fits.
            if (newLineIndex < 0)
            {
                newLineIndex = 0;
            }
            // Drops everything up to and including the first newline; for example, "ab\ncd" gives
            // index 2, which leaves "cd".
            outputMessage = outputMessage.Substring(newLineIndex + 1);
            outputMessageHeight = style.CalcHeight(new GUIContent(outputMessage), widthInUnitArea * unitWidth);
        }

        // Converts the unit-based margins and size to pixels and draws the trimmed log.
        GUI.Label(new Rect(leftMargin * unitWidth, topMargin * unitHeight, widthInUnitArea * unitWidth, heightInUnitArea * unitHeight), outputMessage, style);
    }
}
