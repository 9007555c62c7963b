using System;

namespace WelbeVel.Ads.Api
{
    /// <summary>
    /// Shows interstitial, rewarded video and banner ads and raises every ad event.
    /// </summary>
    public interface IAdHandler : IBannerAdEvents, IInterstitialAdEvents, IRewardedVideoAdEvents
    {
        void ShowInterstitialAd(Action onClosed, Action onFailed);
        void ShowInterstitialAd(string tag, Action onClosed, Action onFailed);
        void ShowRewardedVideoAd(Action onSucces, Action onClosed, Action onFailed);
        void ShowRewardedVideoAd(string tag, Action onSucces, Action onClosed, Action onFailed);
        void ShowBannerAd();
        void HideBannerAd();
        void PreloadInterstitialAd();
        void PreloadRewardedVideoAd();
    }

    /// <summary>
    /// Banner ad events; the string names the source.
    /// </summary>
    public interface IBannerAdEvents
    {
        event Action<string> OnBannerAdError;
        event Action<string> OnBannerAdLoaded;
    }

    /// <summary>
    /// Interstitial ad events; the string names the source.
    /// </summary>
    public interface IInterstitialAdEvents
    {
        event Action<string> OnInterstitialAdAvailable;
        event Action<string> OnInterstitialAdFetchFailed;
        event Action<string> OnInterstitialAdHide;
        event Action<string> OnInterstitialAdShow;
        event Action<string> OnInterstitialAdShowFailed;
    }

    /// <summary>
    /// Rewarded video ad events; the string names the source.
    /// </summary>
    public interface IRewardedVideoAdEvents
    {
        event Action<string> OnRewardedVideoAdAvailable;
        event Action<string> OnRewardedVideoAdFetchFailed;
        event Action<string> OnRewardedVideoAdHide;
        event Action<string> OnRewardedVideoAdResultComplete;
        event Action<string> OnRewardedVideoAdShow;
        event Action<string> OnRewardedVideoAdShowFailed;
    }
}
