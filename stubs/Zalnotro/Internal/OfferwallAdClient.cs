// Stand-in for the Zalnotro ads SDK (not available here): the platform client behind
// src/Zalnotro/Ads/OfferwallAd.cs; the offerwall opens and closes at once.
using System;
using Zalnotro.Model;

namespace Zalnotro.Internal.Interface
{
    public interface IOfferwallAdClient
    {
        event EventHandler<ShowResult> OnOpened;
        event EventHandler<ShowResult> OnClosed;
        event EventHandler<ShowFailure> OnFailedToShow;
        event EventHandler<ShowResult> OnOpenedBackground;
        event EventHandler<ShowResult> OnClosedBackground;
        event EventHandler<ShowFailure> OnFailedToShowBackground;

        bool Show(string unitId);
    }
}

namespace Zalnotro.Internal.Platform
{
    using Zalnotro.Internal.Interface;

    public static class ClientBuilder
    {
        public static IOfferwallAdClient BuildOfferwallAdClient()
        {
            return new OfferwallAdClient();
        }
    }

    internal class OfferwallAdClient : IOfferwallAdClient
    {
        public event EventHandler<ShowResult> OnOpened;
        public event EventHandler<ShowResult> OnClosed;
        public event EventHandler<ShowFailure> OnFailedToShow;
        public event EventHandler<ShowResult> OnOpenedBackground;
        public event EventHandler<ShowResult> OnClosedBackground;
        public event EventHandler<ShowFailure> OnFailedToShowBackground;

        private bool showing = false;

        /// <summary>
        /// False while the offerwall is open.
        /// </summary>
        public bool Show(string unitId)
        {
            if (showing)
                return false;

            ShowResult result = new ShowResult(unitId);
            showing = true;
            OnOpened?.Invoke(this, result);
            showing = false;
            OnClosed?.Invoke(this, result);
            return true;
        }
    }
}
