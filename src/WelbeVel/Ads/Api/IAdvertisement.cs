/*
 * Exposes the game's ad calls: interstitial and rewarded shows, optionally tagged, report back
 * through closed, failed and (rewarded only) success callbacks, beside banner, preload and handler
 * access.
 */
using System;

namespace WelbeVel.Ads.Api
{
    /// <summary>
    /// The game's ad facade and the handler behind it.
    /// </summary>
    public interface IAdvertisement
    {
        IAdHandler AdHandler { get; }

        void ShowInterstitialAd(Action onClosed, Action onFailed);
        void ShowInterstitialAd(string tag, Action onClosed, Action onFailed);
        void ShowRewardedVideoAd(Action onSucces, Action onClosed, Action onFailed);
        void ShowRewardedVideoAd(string tag, Action onSucces, Action onClosed, Action onFailed);
        void ShowBannerAd();
        void HideBannerAd();
        void PreloadInterstitialAd();
        void PreloadRewardedVideoAd();
    }
}
