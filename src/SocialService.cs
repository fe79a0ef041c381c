/*
 * Static front for the app's online services, most reached through GOS_AppHelper.Instance: helper
 * start-up and remote config, platform sign-in, rewarded and offerwall ads through a
 * ZalnotroManager supplied from outside, analytics, in-app purchases and the Twitter share flow.
 * InitHelper starts the helper and then fetches the config. The config values live in static
 * members that other code reads: the ad switch, more-game and review counts, interstitial setting,
 * and event flag and URL. Ad calls check reachability, platform, EnableAds and the manager before
 * showing anything. Most LogAnalytics overloads send the same event to both FA_LogEvent and
 * FB_LogEvent.
 */
using Firebase.Analytics;
using GameOnStore;
using System;
using System.Collections.Generic;
using TwitterKit.Unity;
using UnityEngine;
using UnityEngine.Purchasing;

public class SocialService
{
    private static readonly string _appId = "YOUR_APP_ID";

    /// <summary>
    /// Set through SetZalnotroManager; while it is null, ad calls return early and rewarded ads
    /// report false.
    /// </summary>
    protected static ZalnotroManager zalnotroMgr = null;

    private List<string> _testDevices = new List<string>()
    {
        "36F929015E67D5FD8A01ED332AFADF13",
        "39859f7f7346faa9084aa4d3277e270c",
        "E8A0AF15C297154327D9D570CAE48CE8",
        "ED406971308E57AA584F0C059FCC7AC8",
        "4D1CD592BC4903ED5EE191C5D218FD05",
        "E1C15D077DE19B7F17AC2E000F699AD2",
        "d395ef1398a4c2824f01c083987ce97a",
        "9a016198301cb97f11ff877aea39f82d",
        "97471de1c1be02d8ca729da613fe0d96",
        "570ac4c02387e67fcca3db4edbcc6d1d",
        "9139008f2b1e56649ba8163d9064cf9e",
        "806957A697CDB86752D86CE95771E385",
        "89239F849681F406DB2B574D1746F307",
        "1c2666d55e9f7f04f07a358f95b23652",
        "4e2d690c7950321e37e073071bbbbc13",
        "6EFC15EB6CCE9181781566701C2D095C",
        "122364D719F5C3E3C7ADB084D9172B13",
        "029de77a160ea234df3818690beafccb",
        "faedbc08bdb0ca8d3073c7cddbf14f70",
        "342bac296ad33beb9893875caa6dfc89",
        "a1a5531fb93cefb76c2371919938ad59",
        "c660e1942805464ea4b13cbdd3ef0198",
        "4b65927ebb84dd5b067047bb12910888",
        "628BE911AA86C4BB76827EA8788BFFBA",
        "805E09979DE84B4C86C0F052A582DCC8",
        "6EE27053D3DA8ECE709579AC5BD80304",
        "7C94A865A1B14B64B4ADAF4B83E3E324",
        "F9B226B11CB488258713ED76E7BABEB0",
        "2DC05D981DEF47FDFB90E0BBCEF3F77E",
        "D293426FDABCC665B673E06B15C1CB20"
    };

    /// <summary>
    /// Both are derived from counts in the remote config. A count of zero or less turns the feature
    /// off, as does having no config yet or a failed fetch.
    /// </summary>
    public static bool EnableMoreGame => MoreGameCount > 0;
    public static bool EnableReview => ReviewCount > 0;
    public static bool EnableAds { get; set; }

    public static string EventURL { get; set; }
    /// <summary>
    /// Raw config value; callers cast it to int for the HUD.
    /// </summary>
    public static long EventActive { get; set; } = 0;

    private static long MoreGameCount = 0;
    private static long ReviewCount = 0;

    /// <summary>
    /// These delegate caches are filled on first use by the "?? (field = …)" pattern, so repeated
    /// calls pass the same instance.
    /// </summary>
    private static Action<GOS_AppHelper.PurchaseResult, Product> unfinishedPurchaseHandler;
    private static Action<string> requestEmailHandler;

    private static Action<ApiError> requestEmailErrorHandler;

    public static void SetZalnotroManager(ZalnotroManager mgr)
    {
        zalnotroMgr = mgr;
    }

    public static void InitHelper(Action onComplete, Action refreshUI)
    {

        // Init_MoreGame, the config download, Twitter init and onComplete run only inside the
        // helper's ready callback.
        GOS_AppHelper.Instance.InitHelper(_appId, () =>
        {
            GOS_AppHelper.Instance.Init_MoreGame(680);

            // The config reply is handled in a callback, so onComplete below does not wait for it;
            // refreshUI runs only after a successful reply.
            DownloadConfig(refreshUI);
            Twitter.Init();
            if (onComplete != null)
            {
                onComplete();
            }
        });
    }

    public static void DownloadConfig(Action onComplete)
    {
        // These are reset before the request, so an offline, failed or partial fetch leaves ads
        // off and the counts at zero. EventActive, EventURL and InterAD keep their previous
        // values.
        MoreGameCount = 0;
        ReviewCount = 0;
        EnableAds = false;

        // When offline, onComplete is never called, so the HUD refresh is skipped.
        if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
            return;

        string _url = string.Empty;

        if (GOS_AppHelper.Instance.ServiceMode == ServiceMode.Live)
        {
            _url = "https://config.example/IdolTower/LIVE/config.json";
            Debug.Log("LIVE config---");
        }
        else
        {
            _url = "https://config.example/IdolTower/DEV/config.json";
            Debug.Log("DEV config---");
        }


        GOS_AppHelper.Instance.NetRequestUrl(_url, null, (bool result, object data) =>
        {
            // A failed or empty reply logs Account_Permission as False and skips onComplete.
            if (!result)
            {
                LogAnalytics("Account_Permission", "Success", "False");
                return;
            }

            Dictionary<string, object> res = data as Dictionary<string, object>;
            if (res == null || res.Count <= 0)
            {
                LogAnalytics("Account_Permission", "Success", "False");
                return;
            }
            LogAnalytics("Account_Permission", "Success", "True");

            // These direct casts need boxed long values; any other type throws
            // InvalidCastException.
            if (res.ContainsKey("moregame"))
                MoreGameCount = (long)res["moregame"];

            if (res.ContainsKey("Review"))
                ReviewCount = (long)res["Review"];

            if (res.ContainsKey("ad_active"))
            {
                long on = (long)res["ad_active"];
                // Any nonzero value, such as 1 or 2, turns ads on; 0 leaves them off.
                EnableAds = (on == 0) ? false : true;
            }

            if (res.ContainsKey("interad"))
                InterAD = (long)res["interad"];

            if (res.ContainsKey("event_active"))
                EventActive = (long)res["event_active"];

            if (res.ContainsKey("event_url"))
                EventURL = (string)res["event_url"];


            if (onComplete != null)
                onComplete();
        });
    }

    /// <summary>
    /// If the local user is already authenticated, onSuccess runs at once.
    /// </summary>
    public static void Authenticate(Action onSuccess, Action onFail)
    {
        // Offline fails at once, before the sign-in state is checked.
        if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
        {
            if (onFail != null)
                onFail();

            return;
        }

        if (!UnityEngine.Social.localUser.authenticated)
        {
            GOS_AppHelper.Instance.Init_GPGS_AGC((result) =>
            {
                if (result)
                {
                    if (onSuccess != null)
                        onSuccess();
                }
                else
                {
                    if (onFail != null)
                        onFail();
                }
            });
        }
        else if (onSuccess != null)
        {
            onSuccess();
        }
    }

    private static void InitializeADS()
    {
    }

    public static void SetupInterstitial()
    {
    }

    public static void ShowInterstitialAds(System.Action<bool> onClose = null)
    {
    }

    public static void SetupRewardedVideo()
    {
    }
    public static void ShowOfferwallAds(string analyticsShowLog, string analyticsCompleteLog)
    {
        // Each failed check returns silently, with no callback.
        if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
            return;

        if (Application.isMobilePlatform == false)
            return;

        if (EnableAds == false)
            return;

        if (zalnotroMgr == null)
            return;

        zalnotroMgr.OfferwallAd_Show();
    }
    public static void ShowRewardAds(ADKey adType, string analyticsShowLog, string analyticsCompleteLog, System.Action<bool> onComplete = null)
    {
        if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
        {
            if (onComplete != null)
                onComplete(false);

            return;
        }

        // Off mobile, for example in the editor, the reward is granted with true and no ad is
        // shown. Offline, ads off or a missing manager report false.
        if (Application.isMobilePlatform == false)
        {
            if (onComplete != null)
                onComplete(true);

            return;
        }

        if (EnableAds == false)
        {
            if (onComplete != null)
                onComplete(false);

            return;
        }

        if (zalnotroMgr == null)
        {
            if (onComplete != null)
                onComplete(false);

            return;
        }

        // The callback is re-set on every call. Every result is forwarded; only a true one is
        // logged.
        zalnotroMgr.SetRewardVideoCallback((result) =>
        {
            if (result)
            {
                LogAnalytics(analyticsCompleteLog);
            }
            if (onComplete != null)
                onComplete(result);
        });
        zalnotroMgr.RewardedVideoAd_Show(adType);
        // The show event is logged right after the request, before any result arrives.
        LogAnalytics(analyticsShowLog);
    }


    public void ShowBannerAds()
    {
    }

    public static void InitializeAnalytics()
    {
        GOS_AppHelper.Instance.AppsFlyer_SendInfo("YOUR_APPSFLYER_DEV_KEY", "YOUR_APPLE_APP_ID", Application.identifier);
        GOS_AppHelper.Instance.FA_Init();
        GOS_AppHelper.Instance.FB_Init();
    }
    public static void LogAnalytics(string name)
    {
        GOS_AppHelper.Instance.FA_LogEvent(name);
        GOS_AppHelper.Instance.FB_LogEvent(name);
    }
    /// <summary>
    /// The parameters go only to FA_LogEvent; FB_LogEvent receives just the name.
    /// </summary>
    public static void LogAnalytics(string name, params Parameter[] parameters)
    {
        GOS_AppHelper.Instance.FA_LogEvent(name, parameters);
        GOS_AppHelper.Instance.FB_LogEvent(name);
    }
    public static void LogAnalytics(string name, string parameterName, int parameterValue)
    {
        GOS_AppHelper.Instance.FA_LogEvent(name, parameterName, parameterValue);
        GOS_AppHelper.Instance.FB_LogEvent(name, parameterName, parameterValue);
    }
    public static void LogAnalytics(string name, string parameterName, long parameterValue)
    {
        GOS_AppHelper.Instance.FA_LogEvent(name, parameterName, parameterValue);
        GOS_AppHelper.Instance.FB_LogEvent(name, parameterName, parameterValue);
    }
    public static void LogAnalytics(string name, string parameterName, double parameterValue)
    {
        GOS_AppHelper.Instance.FA_LogEvent(name, parameterName, parameterValue);
        GOS_AppHelper.Instance.FB_LogEvent(name, parameterName, parameterValue);
    }
    public static void LogAnalytics(string name, string parameterName, string parameterValue)
    {
        GOS_AppHelper.Instance.FA_LogEvent(name, parameterName, parameterValue);
        GOS_AppHelper.Instance.FB_LogEvent(name, parameterName, parameterValue);
    }

    public static void InitializeIAP(Dictionary<string, bool> iap_products, System.Action onComplete)
    {
        // Off mobile, nothing is initialized and onComplete is not called.
        if (Application.isMobilePlatform == false)
            return;

        // onComplete is stored on the helper rather than called here, and it replaces any earlier
        // handler.
        GOS_AppHelper.Instance.OnNonConsumItemLoaded = onComplete;
        // Check_UnFinishedPurchase is cached in unfinishedPurchaseHandler on the first call and
        // reused after that.
        GOS_AppHelper.Instance.IAP_Init(iap_products, unfinishedPurchaseHandler ?? (unfinishedPurchaseHandler = Check_UnFinishedPurchase));
    }

    private static void Check_UnFinishedPurchase(GOS_AppHelper.PurchaseResult _ckResult, Product _UnFinish)
    {
        // Only a completed result with a product is finished; every other result is ignored.
        if (_ckResult == GOS_AppHelper.PurchaseResult.Complete && _UnFinish != null)
        {
            string _id = _UnFinish.definition.id;
            string _finishData = _UnFinish.receipt;

            GOS_AppHelper.Instance.IAP_FinishPurchase(_id);
        }
    }

    public static void BuyItem(string _itemID, string usdPrice, Action<GOS_AppHelper.PurchaseResult> onComplete)
    {
        // A completed purchase is finished by product ID before onComplete runs. Every result,
        // including cancel and failure, is then passed to onComplete, which must not be null.
        GOS_AppHelper.Instance.IAP_BuyProductID(_itemID, (GOS_AppHelper.PurchaseResult _iapResult, Product _data) =>
        {
            if (_iapResult == GOS_AppHelper.PurchaseResult.Complete)
            {
                string _id = _data.definition.id;
                string _finishData = _data.receipt;

                GOS_AppHelper.Instance.IAP_FinishPurchase(_id);
            }
            else if (_iapResult == GOS_AppHelper.PurchaseResult.Cancel)
            {
            }
            else if (_iapResult == GOS_AppHelper.PurchaseResult.Failed)
            {
            }
            else if (_iapResult == GOS_AppHelper.PurchaseResult.SignatureInvalid)
            {
            }
            else if (_iapResult == GOS_AppHelper.PurchaseResult.NotInitialized)
            {
            }
            onComplete(_iapResult);
        });
    }

    public static void IOS_Restore_NonConsumable(Action<GOS_AppHelper.PurchaseResult, string> onComplete)
    {
        // Each Complete result finishes the product and reports its ID. Failed, NotInitialized and
        // other results do not call onComplete.
        GOS_AppHelper.Instance.IAP_RestorePurchase((result, data) =>
        {
            if (result == GOS_AppHelper.PurchaseResult.Complete)
            {
                string id = data.definition.id;
                string receipt = data.receipt;
                GOS_AppHelper.Instance.IAP_FinishPurchase(id);
                onComplete(result, id);
            }
            else if (result == GOS_AppHelper.PurchaseResult.Failed)
            {
            }
            else if (result == GOS_AppHelper.PurchaseResult.NotInitialized)
            {
            }
        });
    }

    public static void LoginCompleteWithEmail(TwitterSession session)
    {
        Debug.Log("LoginCompleteWithEmail()");
        // Both handlers are cached on first use. On success the email is logged and the compose
        // step runs; on error the message is logged.
        Twitter.RequestEmail(session, requestEmailHandler ?? (requestEmailHandler = RequestEmailComplete), requestEmailErrorHandler ?? (requestEmailErrorHandler = (ApiError error) => { Debug.Log(error.message); }));
    }

    public static void RequestEmailComplete(String email)
    {
        Debug.Log("email=" + email);
        LoginCompleteWithCompose(Twitter.Session);
    }

    public static void LoginCompleteWithCompose(TwitterSession session)
    {
        // FindObjectOfType returns null when the scene has no DummyHUD, and the call then throws.
        UnityEngine.Object.FindObjectOfType<DummyHUD>().ShareTwitter();
    }

    /// <summary>
    /// Set from the config key "interad", and not reset before a fetch.
    /// </summary>
    public static long InterAD { get; set; }
}
