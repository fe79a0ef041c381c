// Stand-in for TwitterKit for Unity (not available here): log-in gives a session; composed tweets are kept
// and printed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TwitterKit.Unity
{
    public class TwitterSession
    {
    }

    public class ApiError
    {
        public int code;
        public string message;
    }

    public static class Twitter
    {
        public static TwitterSession Session { get; private set; }

        public static readonly List<string> Composed = new List<string>();

        // No session is stored here, so each start begins logged out.
        public static void Init()
        {
            Session = null;
            Debug.Log("[Twitter] Init");
        }

        public static void LogIn(Action<TwitterSession> onSuccess, Action<ApiError> onFailure)
        {
            Session = new TwitterSession();
            Debug.Log("[Twitter] LogIn");
            onSuccess(Session);
        }

        /// <summary>
        /// The session carries no e-mail address, so the request fails.
        /// </summary>
        public static void RequestEmail(TwitterSession session, Action<string> onSuccess, Action<ApiError> onFailure)
        {
            Debug.Log("[Twitter] RequestEmail");
            onFailure(new ApiError() { message = "no e-mail address for this session" });
        }

        /// <summary>
        /// Keeps the tweet; its id is its number among the tweets composed.
        /// </summary>
        public static void Compose(TwitterSession session, string imageUri, string text, string[] hashtags, Action<string> onSuccess, Action<ApiError> onFailure, Action onCancel)
        {
            string tweet = text + " " + string.Join(" ", hashtags) + " [" + imageUri + "]";
            Composed.Add(tweet);
            Debug.Log("[Twitter] Compose " + tweet);
            onSuccess(Composed.Count.ToString());
        }
    }
}
