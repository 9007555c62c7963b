/*
 * A thin facade over an IAdHandler. Each show, banner and preload call is passed unchanged, with
 * its callbacks, to the handler given at construction. The handler is also exposed, so code such
 * as the debugger can subscribe to its events.
 */
using System;

namespace WelbeVel.Ads.Api
{
    public class WelbeVelAdvertisement : IAdvertisement
    {
        #region Attributes.

        private IAdHandler _adHandler;

        #endregion

        #region Properties.

        /// <summary>
        /// Gives access to the handler's events, which this facade does not wrap.
        /// </summary>
        public IAdHandler AdHandler { get { return _adHandler; } }

        #endregion

        /// <summary>
        /// The handler is stored without a null check, so a null one fails only at the first
        /// forwarded call.
        /// </summary>
        public WelbeVelAdvertisement(IAdHandler adHandler)
        {
            _adHandler = adHandler;
        }

        #region Methods.

        public void ShowInterstitialAd(Action onClosed, Action onFailed)
        {
            _adHandler.ShowInterstitialAd(onClosed, onFailed);
        }

        public void ShowInterstitialAd(string tag, Action onClosed, Action onFailed)
        {
            _adHandler.ShowInterstitialAd(tag, onClosed, onFailed);
        }

        /// <summary>
        /// The three callbacks are handed over as they are. When each one runs is up to the
        /// handler.
        /// </summary>
        public void ShowRewardedVideoAd(Action onSucces, Action onClosed, Action onFailed)
        {
            _adHandler.ShowRewardedVideoAd(onSucces, onClosed, onFailed);
        }

        public void ShowRewardedVideoAd(string tag, Action onSucces, Action onClosed, Action onFailed)
        {
            _adHandler.ShowRewardedVideoAd(tag, onSucces, onClosed, onFailed);
        }

        public void ShowBannerAd()
        {
            _adHandler.ShowBannerAd();
        }

        public void HideBannerAd()
        {
            _adHandler.HideBannerAd();
        }

        public void PreloadInterstitialAd()
        {
            _adHandler.PreloadInterstitialAd();
        }

        public void PreloadRewardedVideoAd()
        {
            _adHandler.PreloadRewardedVideoAd();
        }

        #endregion

    }
}
