// Stand-in for the Zalnotro ads SDK (not available here): cross promotion; each popup opens and closes.
using System;
using Zalnotro.Model.Cross;

namespace Zalnotro.Cross
{
    public class CrossPromotion
    {
        public event EventHandler<BannerResult> OnOpened;
        public event EventHandler<BannerCloseResult> OnClosed;
        public event EventHandler<BannerFailure> OnFailedToShow;
        public event EventHandler<BannerResult> OnLeftApplication;
        public event EventHandler OnInitializationSucceeded;
        public event EventHandler<InitializationFailure> OnInitializationFailed;

        public static CrossPromotion Instance { get; } = new CrossPromotion();

        public string TrackingInfo { get; private set; }

        private CrossPromotion()
        {
        }

        public void Initialize()
        {
            OnInitializationSucceeded?.Invoke(this, EventArgs.Empty);
        }

        public void SetTrackingInfo(string userId)
        {
            TrackingInfo = userId;
        }

        public void ShowMoreGames()
        {
            Show("MoreGames");
        }

        public void ShowFullScreenPopup()
        {
            Show("FullScreenPopup");
        }

        public void ShowEndingPopup()
        {
            Show("EndingPopup");
        }

        private void Show(string type)
        {
            OnOpened?.Invoke(this, new BannerResult(type));
            OnClosed?.Invoke(this, new BannerCloseResult(type));
        }
    }
}
