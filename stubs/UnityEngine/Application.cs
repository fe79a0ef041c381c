// Stand-in for the Unity engine (not available here): Application — frame rate, data folder, platform facts, Quit and OpenURL (reported to the host and printed).
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        public static string persistentDataPath
        {
            get { return EngineHost.DataPath; }
        }

        public static string dataPath
        {
            get { return Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory); }
        }

        // The game runs as on a phone: store, ads and billing go through their SDKs.
        public static bool isMobilePlatform
        {
            get { return true; }
        }

        // The SDK stand-ins answer as a network would.
        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static string identifier
        {
            get { return "com.example.game"; }
        }

        public static void Quit()
        {
            EngineHost.quitRequested = true;
            Console.WriteLine("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            EngineHost.openedURLs.Add(url);
            Console.WriteLine("Application.OpenURL " + url);
        }
    }
}
