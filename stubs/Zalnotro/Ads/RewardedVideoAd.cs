// Stand-in for the Zalnotro ads SDK (not available here): rewarded videos. A loaded video plays at once:
// Show raises OnOpened, OnRewarded and OnClosed before it returns.
using System;
using System.Collections.Generic;
using Zalnotro.Model;

namespace Zalnotro.Ads
{
    public class RewardedVideoAd
    {
        public event EventHandler OnLoaded;
        public event EventHandler<LoadFailure> OnFailedToLoad;
        public event EventHandler<ShowResult> OnOpened;
        public event EventHandler<ShowResult> OnClosed;
        public event EventHandler<RewardItem> OnRewarded;
        public event EventHandler<ShowFailure> OnFailedToShow;

        public static RewardedVideoAd Instance { get; } = new RewardedVideoAd();

        // Units ever asked for, and the loaded ones in the order they loaded.
        private readonly List<string> requested = new List<string>();
        private readonly List<string> loaded = new List<string>();
        private bool showing = false;

        private RewardedVideoAd()
        {
        }

        /// <summary>
        /// Loads again every unit asked for before that is not loaded now.
        /// </summary>
        public void LoadAll()
        {
            foreach (string unitId in requested.ToArray())
            {
                if (!loaded.Contains(unitId))
                    Load(unitId);
            }
        }

        public void Load(string unitId)
        {
            if (!requested.Contains(unitId))
                requested.Add(unitId);
            if (!loaded.Contains(unitId))
                loaded.Add(unitId);
            OnLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded(string unitId)
        {
            return loaded.Contains(unitId);
        }

        /// <summary>
        /// Plays the video loaded first; false while one is playing or when none is loaded.
        /// </summary>
        public bool Show()
        {
            if (showing || loaded.Count == 0)
                return false;

            string unitId = loaded[0];
            loaded.RemoveAt(0);
            ShowResult result = new ShowResult(unitId);

            showing = true;
            OnOpened?.Invoke(this, result);
            OnRewarded?.Invoke(this, new RewardItem(unitId));
            showing = false;
            OnClosed?.Invoke(this, result);
            return true;
        }
    }
}
