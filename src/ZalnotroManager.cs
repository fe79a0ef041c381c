/*
 * Wraps an ad SDK: Init sets up the SDK with a device-based user ID, fetches the offerwall and
 * rewarded-video instances, attaches handlers and requests the offline rewarded video. Callers
 * pick a unit by ADKey, which GetADKey turns into a unit ID string; an unmapped key becomes empty
 * and is skipped with a log. One reward callback, set by SetRewardVideoCallback, gets true when a
 * reward is granted or false when showing fails, and is cleared after either. Closed and
 * failed-to-show events request the same unit again, so a unit is reloaded after each use.
 */
using UnityEngine;
using Zalnotro;
using Zalnotro.Ads;
using Zalnotro.Cross;
using Zalnotro.Model;
using Zalnotro.Model.Cross;
using System;

/// <summary>
/// Thin wrapper over the Zalnotro SDK: Init must run before any other method, since the ad
/// instances it stores are used without null checks.
/// </summary>
public class ZalnotroManager
{
    #region ZalnotroAdsExample
    /// <summary>
    /// Passed to Sdk.Initialize with MEDIA_SECRET; the unit ID constants below are what GetADKey
    /// returns and what the SDK receives as unit names.
    /// </summary>
    const string MEDIA_ID = "YOUR_MEDIA_ID";
    const string MEDIA_SECRET = "YOUR_MEDIA_SECRET";


    // AD Key 
    const string OFFERWALL_AD_UNIT_ID = "OFFERWALL";
    /// <summary>
    /// 오프라인 광고
    /// </summary>
    private const string AD_UNIT_ID_OFFLINE = "RV_OFF";
    /// <summary>
    /// GNPC 30분 광고
    /// </summary>
    private const string AD_UNIT_ID_GNPC = "RV_EVENT";
    /// <summary>
    /// 아이돌 굿즈 판매 광고
    /// </summary>
    private const string AD_UNIT_ID_IDOL_GOODS = "RV_IDOL";
    /// <summary>
    /// 특별한 팬이
    /// </summary>
    private const string AD_UNIT_ID_SPECIAL_FAN = "RV_SPECIAL";
    /// <summary>
    /// 푸드트럭 콜라보 
    /// </summary>
    private const string AD_UNIT_ID_FOODTRUCK = "RV_SUPPORT";


    // Ads
    private OfferwallAd offerwallAd;
    /// <summary>
    /// Set in Init; every load, check and show below goes through this instance.
    /// </summary>
    private RewardedVideoAd rewardedVideoAd;

    // Cross Promotion
    private CrossPromotion crossPromotion;

    private int fontSize = 30;
    private string outputMessage;

    /// <summary>
    /// 보상형 광고에 액션 추가
    /// </summary>
    protected Action<bool> rewardVideoADComplete;
    ADKey lastShowKey { get; set; }

    /// <summary>
    /// Drops the pending callback so no later reward or failure event reaches it.
    /// </summary>
    public void ClearVideoADCallback()
    {
        rewardVideoADComplete = null;
    }

    /// <summary>
    /// Replaces any callback already pending; only one is held, so setting a new one before the
    /// last ad finishes means the earlier caller is never told the result.
    /// </summary>
    public void SetRewardVideoCallback(Action<bool> newCallback)
    {
        rewardVideoADComplete = newCallback;
    }

    public void Init()
    {

        lastShowKey = ADKey.None;
        Sdk.Initialize(MEDIA_ID, MEDIA_SECRET, string.Empty);

        // A rejected user ID ends Init here, before the ad instances are fetched or any handler
        // attached.
        try
		{
        	Sdk.SetUserId(GetUniqueUserId());
		} catch (ArgumentException e)
		{
			Debug.LogError("user id is longer than the maximum length limit.");
			Debug.LogException(e);
			return;
		}

        // Handlers are attached here once; attaching them a second time would run each handler
        // twice per event.
        offerwallAd = Sdk.GetOfferwallAdInstance();
        offerwallAd.OnOpened += OnOfferwallAdOpenedCallback;
        offerwallAd.OnClosed += OnOfferwallAdClosedCallback;
        offerwallAd.OnFailedToShow += OnOfferwallAdFailedToShowCallback;

        rewardedVideoAd = Sdk.GetRewardedVideoAdInstance();
        // OnRewarded drives the success path and OnFailedToShow the failure path of the reward
        // callback; OnClosed only logs and reloads.
        rewardedVideoAd.OnLoaded += OnRewardedVideoAdLoadedCallback;
        rewardedVideoAd.OnFailedToLoad += OnRewardedVideoAdFailedToLoadCallback;
        rewardedVideoAd.OnOpened += OnRewardedVideoAdOpenedCallback;
        rewardedVideoAd.OnClosed += OnRewardedVideoAdClosedCallback;
        rewardedVideoAd.OnRewarded += OnRewardedCallback;
        rewardedVideoAd.OnFailedToShow += OnRewardedVideoAdFailedToShowCallback;

        outputMessage = string.Empty;


        // Only the offline unit is requested at start; LoadAllADS requests the others.
        RewardedVideoAd_Load(ADKey.Offline);
    }



    public void LoadAllADS()
    {
        // Casts 1 to 5 to ADKey; a value GetADKey does not map yields an empty key and is skipped,
        // and a unit already loaded is not requested again.
        for (int i = 1; i < 6; i++)
        {
            RewardedVideoAd_Load((ADKey)i);
        }
    }

    /// <summary>
    /// Detaches exactly the handlers Init attached.
    /// </summary>
    void OnDisable()
    {
        offerwallAd.OnOpened -= OnOfferwallAdOpenedCallback;
        offerwallAd.OnClosed -= OnOfferwallAdClosedCallback;
        offerwallAd.OnFailedToShow -= OnOfferwallAdFailedToShowCallback;

        rewardedVideoAd.OnLoaded -= OnRewardedVideoAdLoadedCallback;
        rewardedVideoAd.OnFailedToLoad -= OnRewardedVideoAdFailedToLoadCallback;
        rewardedVideoAd.OnOpened -= OnRewardedVideoAdOpenedCallback;
        rewardedVideoAd.OnClosed -= OnRewardedVideoAdClosedCallback;
        rewardedVideoAd.OnRewarded -= OnRewardedCallback;
        rewardedVideoAd.OnFailedToShow -= OnRewardedVideoAdFailedToShowCallback;
    }

    private string GetUniqueUserId()
    {
        var userId = SystemInfo.deviceUniqueIdentifier;
        // Longer device IDs are cut to their first 32 characters before SetUserId sees them, e.g.
        // a 40-character ID keeps characters 0 to 31.
        if (userId.Length > 32)
        {
            userId = userId.Substring(0, 32);
        }

        return userId;
    }

    #region Offerwall Ad
    public void OfferwallAd_Show()
    {
        // A false return is logged as a duplicate request; nothing is retried.
        if (offerwallAd.Show(OFFERWALL_AD_UNIT_ID))
        {
            AddOutputMessage("ZalnotroManager - OfferwallAd.Show");
        }
        else
        {
            AddOutputMessage("ZalnotroManager - this Show request is duplicated");
        }
    }
    #endregion

    #region Rewarded Video Ad
    /// <summary>
    /// Loads every unit through the SDK at once, without the per-key loaded check.
    /// </summary>
    public void RewardedVideoAd_LoadAll()
    {
        rewardedVideoAd.LoadAll();
        AddOutputMessage("ZalnotroManager - RewardedVideoAd.LoadAll");
    }

    /// <summary>
    /// Skips empty keys and units already loaded, so repeated calls request a unit only until it
    /// has loaded.
    /// </summary>
    public void RewardedVideoAd_Load(ADKey key)
    {
        var strKey = GetADKey(key);
        if (!String.IsNullOrEmpty(strKey))
        {
            if (!RewardedVideoAd_IsLoaded(key))
            {
                RewardedVideoAd_Load(strKey);
            }
        }
    }

    /// <summary>
    /// Requests the named unit without checking whether it is already loaded; the closed and
    /// failed-to-show handlers call this with the event's unit ID.
    /// </summary>
    public void RewardedVideoAd_Load(string key)
    {
        rewardedVideoAd.Load(key);
        AddOutputMessage("ZalnotroManager - Try RewardedVideoAd.Load  " + key);
    }

    /// <summary>
    /// Returns false both for an unloaded unit and for a key GetADKey cannot map; only the log
    /// tells the two apart.
    /// </summary>
    public bool RewardedVideoAd_IsLoaded(ADKey key)
    {
        var strKey = GetADKey(key);
        bool isLoaded = false;
        if (!String.IsNullOrEmpty(strKey))
        {
            isLoaded = rewardedVideoAd.IsLoaded(strKey);
            AddOutputMessage("ZalnotroManager - RewardedVideoAd.IsLoaded - : " + strKey + " : " + isLoaded);
        }
        else
        {
            AddOutputMessage("ZalnotroManager - RewardedVideoAd.IsLoaded - key is error : " + key);
        }
        return isLoaded;
    }

    /// <summary>
    /// Shows only a loaded unit; an unloaded one starts a load instead and leaves the reward
    /// callback pending, so the caller hears nothing until a later show succeeds or fails.
    /// </summary>
    public void RewardedVideoAd_Show(ADKey key)
    {
        var strKey = GetADKey(key);
        if (!String.IsNullOrEmpty(strKey))
        {
            // Asks the SDK directly, so this check adds no log line of its own.
            if (rewardedVideoAd.IsLoaded(strKey))
            {
                // Show takes no unit ID; a false return is logged as a duplicate request.
                if (rewardedVideoAd.Show())
                {
                    AddOutputMessage("ZalnotroManager - RewardedVideoAd.Show");
                }
                else
                {
                    AddOutputMessage("ZalnotroManager - this Show request is duplicated");
                }
            }
            else
            {
                AddOutputMessage("ZalnotroManager - RewardedVideoAd is not loaded: " + strKey);
                RewardedVideoAd_Load(key);
            }
        }
        else
        {
            AddOutputMessage("ZalnotroManager - RewardedVideoAd - key is error : " + key);
        }
    }

    #endregion

    #region GetUnitStatus

    /// <summary>
    /// The status arrives later through the lambda, which logs either the error or the result.
    /// </summary>
    private void getUnitStatus(ADKey key)
    {
        var strKey = GetADKey(key);
        if (!String.IsNullOrEmpty(strKey))
        {
            AddOutputMessage("ZalnotroManager - GetUnitStatus call");
            Sdk.GetUnitStatus(strKey, (error, result) =>
            {
                if (error != null)
                {
                    AddOutputMessage("error : " + error);
                }
                else
                {
                    AddOutputMessage("result : " + result);
                }
            });
        }
        else
        {
            AddOutputMessage("ZalnotroManager - GetUnitStatus - key is error : " + key);
        }
    }

    #endregion

    #region Cross Promotion
    private void showMoreGames()
    {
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
    #endregion

    #region Helper

    /// <summary>
    /// Turns each listed error code into its own log line; a code not listed logs nothing.
    /// </summary>
    private void HandleError(ZalnotroError error)
    {
        switch (error.Code)
        {
            case ZalnotroError.ErrorCode.INTERNAL_ERROR:
                {
                    Debug.Log("zalnotro err: INTERNAL_ERROR");
                    break;
                }
            case ZalnotroError.ErrorCode.MEDIATION_ERROR:
                {
                    Debug.Log("zalnotro err: MEDIATION_ERROR");
                    break;
                }
            case ZalnotroError.ErrorCode.INITIALIZE_ERROR:
                {
                    Debug.Log("zalnotro err: INITIALIZE_ERROR");
                    break;
                }
            case ZalnotroError.ErrorCode.SERVER_SETTING_ERROR:
                {
                    Debug.Log("zalnotro err: SERVER_SETTING_ERROR");
                    break;
                }
            case ZalnotroError.ErrorCode.INVALID_REQUEST:
                {
                    Debug.Log("zalnotro err: INVALID_REQUEST");
                    break;
                }
            case ZalnotroError.ErrorCode.NETWORK_ERROR:
                {
                    Debug.Log("zalnotro err: NETWORK_ERROR");
                    break;
                }
            case ZalnotroError.ErrorCode.NO_FILL:
                {
                    Debug.Log("zalnotro err: NO_FILL");
                    break;
                }
            case ZalnotroError.ErrorCode.TIME_LIMIT:
                {
                    Debug.Log("zalnotro err: TIME_LIMIT");
                    break;
                }
            case ZalnotroError.ErrorCode.UNKNOWN_ERROR:
                {
                    Debug.Log("zalnotro err: UNKNOWN_ERROR");
                    break;
                }
        }
    }
    #endregion

    #region Offerwall ad callbacks
    private void OnOfferwallAdOpenedCallback(object sender, ShowResult args)
    {
        // Opened and closed offerwall events only log; no reward callback is involved.
        AddOutputMessage("ZalnotroManager.OnOfferwallAdOpenedCallback - sender: " + sender + ", args: "
            + args);
    }

    private void OnOfferwallAdClosedCallback(object sender, ShowResult args)
    {
        AddOutputMessage("ZalnotroManager.OnOfferwallAdClosedCallback - sender: " + sender + ", args: "
            + args);
    }

    /// <summary>
    /// Logs the failure and its error code; the offerwall is not retried.
    /// </summary>
    private void OnOfferwallAdFailedToShowCallback(object sender, ShowFailure args)
    {
        AddOutputMessage("ZalnotroManager.OnOfferwallAdFailedToShowCallback  - sender: " + sender + ", args: "
            + args);

        HandleError(args.Error);

    }
    #endregion

    #region RewardVideo ad callbacks
    private void OnRewardedVideoAdLoadedCallback(object sender, EventArgs args)
    {
        // Only logs; callers learn a unit is ready by asking RewardedVideoAd_IsLoaded.
        AddOutputMessage("ZalnotroManager.OnRewardedVideoAdLoadedCallback - sender: " + sender + ", args: "
            + args);
    }
    private void OnRewardedVideoAdClosedCallback(object sender, ShowResult args)
    {
        AddOutputMessage("ZalnotroManager.OnRewardedVideoAdClosedCallback - sender: " + sender + ", args: "
            + args);


        // Requests the closed unit again by its ID so a later show can find it loaded.
        RewardedVideoAd_Load(args.UnitId);
    }
    /// <summary>
    /// Passes true to the pending callback once, then clears it so a repeated reward event cannot
    /// grant twice.
    /// </summary>
    private void OnRewardedCallback(object sender, RewardItem args)
    {

        AddOutputMessage("ZalnotroManager.OnRewardedCallback - sender: " + sender + ", args: "
            + args);
        if (rewardVideoADComplete != null)
        {
            rewardVideoADComplete.Invoke(true);
            ClearVideoADCallback();
        }
    }

    /// <summary>
    /// Only logs; the failed unit is not requested again here.
    /// </summary>
    private void OnRewardedVideoAdFailedToLoadCallback(object sender, LoadFailure args)
    {
        AddOutputMessage("ZalnotroManager.OnRewardedVideoAdFailedToLoadCallback - sender: " + sender + ", args: "
            + args);

        HandleError(args.Error);
    }
    private void OnRewardedVideoAdOpenedCallback(object sender, ShowResult args)
    {
        AddOutputMessage("ZalnotroManager.OnRewardedVideoAdOpenedCallback - sender: " + sender + ", args: "
            + args);
    }
    /// <summary>
    /// Unlike a failed load, a failed show also requests the same unit again after the callback
    /// runs.
    /// </summary>
    private void OnRewardedVideoAdFailedToShowCallback(object sender, ShowFailure args)
    {
        AddOutputMessage("ZalnotroManager.OnRewardedVideoAdFailedToShowCallback - sender: " + sender + ", args: "
            + args);
        HandleError(args.Error);


        // On a failed show the callback is told false, then dropped.
        if (rewardVideoADComplete != null)
        {
            rewardVideoADComplete.Invoke(false);
            ClearVideoADCallback();
        }

        RewardedVideoAd_Load(args.UnitId);
    }
    #endregion

    #region Cross Promotion Callbacks
    /// <summary>
    /// Logs sender and args only; Init does not attach this or the other cross promotion handlers
    /// below.
    /// </summary>
    private void OnCrossPromotionOpenedCallback(object sender, BannerResult args)
    {
        AddOutputMessage("ZalnotroManager.OnCrossPromotionOpenedCallback - sender: " + sender + ", args: "
            + args);
    }

    private void OnCrossPromotionClosedCallback(object sender, BannerCloseResult args)
    {

        AddOutputMessage("ZalnotroManager.OnCrossPromotionClosedCallback - sender: " + sender + ", args: "
            + args);
    }

    private void OnCrossPromotionFailedToShowCallback(object sender, BannerFailure args)
    {

        AddOutputMessage("ZalnotroManager.OnCrossPromotionFailedToShowCallback - sender: " + sender + ", args: "
            + args);
    }

    private void OnCrossPromotionLeftApplicationCallback(object sender, BannerResult args)
    {

        AddOutputMessage("ZalnotroManager.OnCrossPromotionLeftApplicationCallback - sender: " + sender + ", args: "
            + args);
    }

    private void OnCrossPromotionInitializationSucceededCallback(object sender, EventArgs args)
    {

        AddOutputMessage("ZalnotroManager.OnCrossPromotionInitializationSucceededCallback - sender: " + sender + ", args: "
            + args);
    }

    private void OnCrossPromotionInitializationFailedCallback(object sender, InitializationFailure args)
    {

        AddOutputMessage("ZalnotroManager.OnCrossPromotionInitializationFailedCallback - sender: " + sender + ", args: "
            + args);
    }
    #endregion

    #region Output

    /// <summary>
    /// All status text is sent straight to the Unity log.
    /// </summary>
    private void AddOutputMessage(string message)
    {
        Debug.Log(message);
    }

    #endregion

    #region Key

    /// <summary>
    /// enum 값을 광고 유닛 Key 로 변환하여 반환
    /// </summary>
    string GetADKey(ADKey enumKey)
    {
        string strKey;
        // Maps each named ADKey to its unit ID constant; any other value, such as None, becomes
        // String.Empty, which every caller checks before use.
        switch (enumKey)
        {
            case ADKey.OfferWall:
                {
                    strKey = OFFERWALL_AD_UNIT_ID;
                    break;
                }
            case ADKey.Offline:
                {
                    strKey = AD_UNIT_ID_OFFLINE;
                    break;
                }
            case ADKey.GlobalNPC:
                {
                    strKey = AD_UNIT_ID_GNPC;
                    break;
                }
            case ADKey.IdolGoods:
                {
                    strKey = AD_UNIT_ID_IDOL_GOODS;
                    break;
                }
            case ADKey.SpecialFan:
                {
                    strKey = AD_UNIT_ID_SPECIAL_FAN;
                    break;
                }
            case ADKey.FoodTruck:
                {
                    strKey = AD_UNIT_ID_FOODTRUCK;
                    break;
                }
            default:
                {
                    strKey = String.Empty;
                    break;
                }
        }

        return strKey;
    }
    #endregion

    #endregion





}
