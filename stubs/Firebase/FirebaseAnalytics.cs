// Stand-in for Firebase Analytics (not available here): keeps and prints each event logged.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public string Name { get; private set; }
        public object Value { get; private set; }

        public Parameter(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public override string ToString()
        {
            return Name + "=" + Value;
        }
    }

    public static class FirebaseAnalytics
    {
        public static readonly List<string> LoggedEvents = new List<string>();

        /// <summary>
        /// Nothing is sent anywhere, unlike the Firebase SDK, which uploads the event to Analytics.
        /// </summary>
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            string line = name + ((parameters.Length > 0) ? " " + string.Join(", ", (object[])parameters) : string.Empty);
            LoggedEvents.Add(line);
            Debug.Log("[Firebase] " + line);
        }
    }
}
