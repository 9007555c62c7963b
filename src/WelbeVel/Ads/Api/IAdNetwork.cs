namespace WelbeVel.Ads.Api
{
    /// <summary>
    /// One ad network with banner, interstitial and rewarded video ads.
    /// </summary>
    public interface IAdNetwork : IBannerAd, IInterstitialAd, IRewardedVideoAd
    {
        string Identifier { get; }
    }

    /// <summary>
    /// A network that takes the factory's extra parameters after lookup.
    /// </summary>
    public interface IAdNetworkInit
    {
        void Init(params object[] parameters);
    }

    /// <summary>
    /// Banner ads of a network.
    /// </summary>
    public interface IBannerAd : IBannerAdEvents
    {
        void DestroyBannerAd();
        void HideBannerAd();
        bool IsBannerAdAvailable();
        void ShowBannerAd();
    }

    /// <summary>
    /// Interstitial ads of a network; an empty tag means untagged.
    /// </summary>
    public interface IInterstitialAd : IInterstitialAdEvents
    {
        bool IsInterstitialAdAvailable();
        bool IsInterstitialAdAvailable(string tag);
        void PreloadInterstitialAd();
        void PreloadInterstitialAd(string tag);
        void ShowInterstitialAd();
        void ShowInterstitialAd(string tag);
    }

    /// <summary>
    /// Rewarded video ads of a network; an empty tag means untagged.
    /// </summary>
    public interface IRewardedVideoAd : IRewardedVideoAdEvents
    {
        bool IsRewardedVideoAvailable();
        bool IsRewardedVideoAvailable(string tag);
        void PreloadRewardedVideoAd();
        void PreloadRewardedVideoAd(string tag);
        void ShowRewardedVideoAds();
        void ShowRewardedVideoAds(string tag);
    }
}
