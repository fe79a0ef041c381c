// Stand-in for the GameOnStore SDK (the game's server and store SDK, not available here): set-up, server
// requests answered from a server-data folder (never the network), sign-in, analytics and the CS mail.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Facebook.Unity;
using Firebase.Analytics;
using GameOnStore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public partial class GOS_AppHelper : MonoBehaviour
{
    private const string CSMailAddress = "cs@example.com";

    private static GOS_AppHelper instance;

    /// <summary>
    /// The SDK lives on its own hidden object that survives scene loads.
    /// </summary>
    public static GOS_AppHelper Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("GOS_AppHelper");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<GOS_AppHelper>();
            }
            return instance;
        }
    }

    /// <summary>
    /// The folder that holds the server's answers: a URL is answered with the file named as the URL's
    /// last path part. Default: GOS_SERVER_DATA, else stubs/GameOnStore/server of the repo. The engine's
    /// downloads (WWW) read the same folder.
    /// </summary>
    public static string ServerDataPath
    {
        get
        {
            if (EngineHost.ServerDataPath == null)
                EngineHost.ServerDataPath = DefaultServerDataPath();
            return EngineHost.ServerDataPath;
        }
        set { EngineHost.ServerDataPath = value; }
    }

    public ServiceMode ServiceMode { get { return ServiceMode.Live; } }

    public string AppId { get; private set; }

    public string TORREREN_UserID { get { return SystemInfo.deviceUniqueIdentifier; } }

    public void InitHelper(string appId, Action onComplete)
    {
        AppId = appId;
        Debug.Log("[GOS] InitHelper " + appId);
        Later(onComplete);
    }

    /// <summary>
    /// Answers the server's data for the URL as JSON objects (objects as Dictionary&lt;string, object&gt;,
    /// arrays as List&lt;object&gt;, integers as long); a URL with no data answers false.
    /// </summary>
    public void NetRequestUrl(string url, Dictionary<string, string> postData, Action<bool, object> onComplete)
    {
        Debug.Log("[GOS] NetRequestUrl " + url);
        Later(() =>
        {
            string text = ReadServerData(url);
            if (text == null)
            {
                onComplete(false, null);
                return;
            }

            object data;
            try
            {
                JsonTextReader reader = new JsonTextReader(new StringReader(text));
                reader.DateParseHandling = DateParseHandling.None;
                data = ToPlain(JToken.ReadFrom(reader));
            }
            catch (JsonException)
            {
                onComplete(false, null);
                return;
            }
            onComplete(true, data);
        });
    }

    public void Init_GPGS_AGC(Action<bool> onComplete)
    {
        Debug.Log("[GOS] Init_GPGS_AGC: signed in");
        Later(() => onComplete(true));
    }

    public void TORREREN_MailCS(string title, string userId, string version)
    {
        string body = "UserID: " + userId + "\nVersion: " + version;
        Application.OpenURL("mailto:" + CSMailAddress + "?subject=" + Uri.EscapeDataString(title) + "&body=" + Uri.EscapeDataString(body));
    }

    #region Analytics
    public void AppsFlyer_SendInfo(string devKey, string appleAppId, string bundleId)
    {
        Debug.Log("[AppsFlyer] SendInfo " + devKey + " " + appleAppId + " " + bundleId);
    }

    public void FA_Init()
    {
        Debug.Log("[Firebase] Init");
    }

    public void FA_LogEvent(string name, params Parameter[] parameters)
    {
        FirebaseAnalytics.LogEvent(name, parameters);
    }

    public void FA_LogEvent(string name, string parameterName, object parameterValue)
    {
        FirebaseAnalytics.LogEvent(name, new Parameter(parameterName, parameterValue));
    }

    public void FB_Init()
    {
        FB.Init();
    }

    public void FB_LogEvent(string name, string parameterName = null, object parameterValue = null)
    {
        Dictionary<string, object> parameters = null;
        if (parameterName != null)
            parameters = new Dictionary<string, object>() { { parameterName, parameterValue } };
        FB.LogAppEvent(name, parameters);
    }
    #endregion

    #region Server data
    /// <summary>
    /// Answers arrive on a later frame, as a network's would.
    /// </summary>
    private void Later(Action action)
    {
        StartCoroutine(NextFrame(action));
    }

    private IEnumerator NextFrame(Action action)
    {
        yield return null;
        action();
    }

    // ServerDataPath is read first so that the default folder is set before the engine looks in it.
    private static string ServerFile(string url)
    {
        return ServerDataPath == null ? null : EngineHost.ServerFile(url);
    }

    private static string ReadServerData(string url)
    {
        string file = ServerFile(url);
        if (file == null || !File.Exists(file))
            return null;
        return File.ReadAllText(file);
    }

    private static object ToPlain(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                Dictionary<string, object> dic = new Dictionary<string, object>();
                foreach (JProperty property in ((JObject)token).Properties())
                    dic[property.Name] = ToPlain(property.Value);
                return dic;
            case JTokenType.Array:
                List<object> list = new List<object>();
                foreach (JToken item in (JArray)token)
                    list.Add(ToPlain(item));
                return list;
            default:
                return ((JValue)token).Value;
        }
    }

    private static string DefaultServerDataPath()
    {
        string env = Environment.GetEnvironmentVariable("GOS_SERVER_DATA");
        if (!string.IsNullOrEmpty(env))
            return env;

        DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Game.slnx")))
            dir = dir.Parent;
        return (dir == null) ? null : Path.Combine(dir.FullName, "stubs", "GameOnStore", "server");
    }
    #endregion
}
