// Stand-in for the Facebook SDK (Facebook.Unity, not available here): keeps and prints each app event logged.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static readonly List<string> LoggedEvents = new List<string>();

        public static void Init()
        {
            Debug.Log("[Facebook] Init");
        }

        public static void LogAppEvent(string logEvent, Dictionary<string, object> parameters = null)
        {
            string line = logEvent + ((parameters != null) ? " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) : string.Empty);
            LoggedEvents.Add(line);
            Debug.Log("[Facebook] " + line);
        }
    }
}
