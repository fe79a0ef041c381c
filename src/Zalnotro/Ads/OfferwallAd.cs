using Zalnotro.Internal.Interface;
using Zalnotro.Internal.Platform;
using Zalnotro.Model;
using System;

namespace Zalnotro.Ads
{
    /// <summary>
    /// This is the public API class of <code>OfferwallAd</code>.
    /// </summary>
    public class OfferwallAd
    {
        #region Callback for ad events

        /// <summary>
        /// Occurs when an ad is opened.
        /// </summary>
        /// <remarks>
        /// This callback occurs when an ad is opened.
        /// </remarks>
        public event EventHandler<ShowResult> OnOpened;

        /// <summary>
        /// Occurs when an ad is closed. 
        /// </summary>
        /// <remarks>
        /// This callback occurs when an ad is closed.
        /// </remarks>
        public event EventHandler<ShowResult> OnClosed;

        /// <summary>
        /// Occurs the ad when is failed to be opened. 
        /// </summary>
        /// <remarks>
        /// This callback occurs when the ad is failed to be opened. 
        /// 'ShowFailure' which has the reason is passed with the parameter.
        /// </remarks>
        public event EventHandler<ShowFailure> OnFailedToShow;

        /// <summary>
        /// Occurs when an ad is opened in background by server API invocation.
        /// </summary>
        /// <remarks>
        /// This callback occurs when an ad is opened in background by server API invocation.
        /// </remarks>
        public event EventHandler<ShowResult> OnOpenedBackground;

        /// <summary>
        /// Occurs when an ad is closed in background by server API invocation.
        /// </summary>
        /// <remarks>
        /// This callback occurs when an ad is closed in background by server API invocation.
        /// </remarks>
        public event EventHandler<ShowResult> OnClosedBackground;

        /// <summary>
        /// Occurs the ad when is failed to be opened in background by server API invocation.
        /// </summary>
        /// <remarks>
        /// This callback occurs when the ad is failed to be opened in background by server API invocation.
        /// 'ShowFailure' which has the error code and the message is passed with the parameter.
        /// Error code is defined in 'Zalnotro.Model.ZalnotroError'.
        /// </remarks>
        public event EventHandler<ShowFailure> OnFailedToShowBackground;

        #endregion

        /// <summary>
        /// Gets the singleton instance of the <code>OfferwallAd</code>.
        /// </summary>
        /// <value>
        /// This is the singleton instance of the <code>OfferwallAd</code>.
        /// </value>
        public static OfferwallAd Instance
        {
            get
            {
                return InitializationOnDemandHolderIdiom.SingletonInstance;
            }
        }

        /// <summary>
        /// <para>The inner class for Initialization on Demand Holder (IODH) idiom.</para>
        /// <para>See the article below to get the details of this: https://en.wikipedia.org/wiki/Initialization_on_demand_holder_idiom</para>
        /// </summary>
        private static class InitializationOnDemandHolderIdiom
        {
            /// <summary>
            /// The static readonly field in a nested class is created on first access to Instance,
            /// and the runtime creates it only once.
            /// </summary>
            public static readonly OfferwallAd SingletonInstance = new OfferwallAd();
        }

        private IOfferwallAdClient client;

        /// <summary>
        /// <para>The constructor of <see cref="OfferwallAd"/>.</para>
        /// <para>Since the <see cref="OfferwallAd"/> is implemented with the singleton pattern, this is not visible.</para>
        /// </summary>
        private OfferwallAd()
        {
            // The platform client is built once for the whole process. It lives as long as this
            // singleton does.
            client = ClientBuilder.BuildOfferwallAdClient();

            // Injects action functions for the ad events.
            client.OnOpened += (sender, args) =>
            {
                OnOpened?.Invoke(sender, args);
            };
            client.OnClosed += (sender, args) =>
            {
                OnClosed?.Invoke(sender, args);
            };
            client.OnFailedToShow += (sender, args) =>
            {
                OnFailedToShow?.Invoke(sender, args);
            };

            // The background events are forwarded in the same way as the foreground ones, through
            // separate public events.
            client.OnOpenedBackground += (sender, args) =>
            {
                OnOpenedBackground?.Invoke(sender, args);
            };
            client.OnClosedBackground += (sender, args) =>
            {
                OnClosedBackground?.Invoke(sender, args);
            };
            client.OnFailedToShowBackground += (sender, args) =>
            {
                OnFailedToShowBackground?.Invoke(sender, args);
            };
        }

        /// <summary>
        /// Shows the ad whose unit ID is <code>unitId</code>.
        /// </summary>
        /// <param name="unitId">The ad unit ID corresponding to the ad you want to show.</param>
        /// <returns><code>true</code> if ad starts to show, <code>false</code> otherwise.</returns>
        public bool Show(string unitId)
        {
            // A false result from the client is passed straight back to the caller.
            return client.Show(unitId);
        }
    }
}
