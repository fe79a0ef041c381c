// Stand-in for the Zalnotro ads SDK (not available here): set-up, user id, the ad instances and unit status.
using System;
using Zalnotro.Ads;
using Zalnotro.Cross;
using Zalnotro.Model;

namespace Zalnotro
{
    public static class Sdk
    {
        private const int MaxUserIdLength = 32;

        public static string MediaId { get; private set; }
        public static string UserId { get; private set; }

        public static void Initialize(string mediaId, string mediaSecret, string option)
        {
            MediaId = mediaId;
            UnityEngine.Debug.Log("[Zalnotro] Initialize " + mediaId);
        }

        /// <summary>
        /// Throws ArgumentException for an id longer than 32 characters.
        /// </summary>
        public static void SetUserId(string userId)
        {
            if (userId.Length > MaxUserIdLength)
                throw new ArgumentException("user id is longer than " + MaxUserIdLength + " characters", "userId");
            UserId = userId;
        }

        public static OfferwallAd GetOfferwallAdInstance()
        {
            return OfferwallAd.Instance;
        }

        public static RewardedVideoAd GetRewardedVideoAdInstance()
        {
            return RewardedVideoAd.Instance;
        }

        public static CrossPromotion GetCrossPromotionInstance()
        {
            return CrossPromotion.Instance;
        }

        public static void GetUnitStatus(string unitId, Action<ZalnotroError, UnitStatus> onResult)
        {
            onResult(null, new UnitStatus(unitId, RewardedVideoAd.Instance.IsLoaded(unitId)));
        }
    }
}
