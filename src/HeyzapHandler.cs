/*
 * Bridges the Heyzap ad SDK to C# events, as a singleton kept across scene loads. Awake registers
 * three display listeners that turn the SDK's state strings into this handler's events, each
 * raised with the ad's tag; state strings not matched are ignored. Init starts the SDK with the
 * serialized publisher id. The remaining methods pass fetch, show and availability calls to the
 * SDK, and the tagged show overloads carry the tag inside show options.
 */
using System;
using Heyzap;
using UnityEngine;
using WelbeVel.Common.Extentions;

/// <summary>
/// Persistent singleton over the Heyzap SDK: the SDK's ad reports come back as this handler's events with
/// the ad tag; Init starts the SDK and the other calls pass straight to it.
/// </summary>
public class HeyzapHandler : MonoBehaviour
{
    public enum BannerPosition
    {
        Top,
        Bottom
    }

    /// <summary>
    /// Each Awake overwrites this, so the most recently woken handler is the one returned.
    /// </summary>
    public static HeyzapHandler Instance { get; private set; }

    /// <summary>
    /// This id is passed to HeyzapAds.Start by Init.
    /// </summary>
    [SerializeField] private string _publisherId;

    public event Action<string> OnBannerAdError;
    public event Action<string> OnBannerAdLoaded;

    public event Action<string> OnInterstitialAdAvailable;
    public event Action<string> OnInterstitialAdFetchFailed;
    public event Action<string> OnInterstitialAdHide;
    public event Action<string> OnInterstitialAdShow;
    public event Action<string> OnInterstitialAdShowFailed;

    public event Action<string> OnRewardedVideoAdAvailable;
    public event Action<string> OnRewardedVideoAdFetchFailed;
    public event Action<string> OnRewardedVideoAdHide;
    public event Action<string> OnRewardedVideoAdResultComplete;
    public event Action<string> OnRewardedVideoAdResultIncomplete;
    public event Action<string> OnRewardedVideoAdShow;
    public event Action<string> OnRewardedVideoAdShowFailed;

    /// <summary>
    /// The listeners are registered here, before Init starts the SDK. DontDestroyOnLoad keeps the
    /// whole GameObject across scene loads.
    /// </summary>
    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        HZBannerAd.SetDisplayListener(BannerListener);
        HZInterstitialAd.SetDisplayListener(InterstitialListener);
        HZIncentivizedAd.SetDisplayListener(RewardedVideoListener);
    }

    public void Init()
    {
        HeyzapAds.Start(_publisherId, HeyzapAds.FLAG_NO_OPTIONS);
    }

    /// <summary>
    /// Banners report only "loaded" and "error"; any other state string raises nothing.
    /// </summary>
    private void BannerListener(string state, string tag)
    {
        switch (state)
        {
            case "loaded": OnBannerAdLoaded.Raise(tag); break;
            case "error": OnBannerAdError.Raise(tag); break;
        }
    }

    private void InterstitialListener(string state, string tag)
    {
        switch (state)
        {
            case "available": OnInterstitialAdAvailable.Raise(tag); break;
            case "fetch_failed": OnInterstitialAdFetchFailed.Raise(tag); break;
            case "show": OnInterstitialAdShow.Raise(tag); break;
            case "hide": OnInterstitialAdHide.Raise(tag); break;
            // "failed" is a failure to show. Fetch failures arrive as "fetch_failed" instead.
            case "failed": OnInterstitialAdShowFailed.Raise(tag); break;
        }
    }

    private void RewardedVideoListener(string state, string tag)
    {
        switch (state)
        {
            case "available": OnRewardedVideoAdAvailable.Raise(tag); break;
            case "fetch_failed": OnRewardedVideoAdFetchFailed.Raise(tag); break;
            case "show": OnRewardedVideoAdShow.Raise(tag); break;
            case "hide": OnRewardedVideoAdHide.Raise(tag); break;
            case "failed": OnRewardedVideoAdShowFailed.Raise(tag); break;
            // Rewarded results come in two forms, complete and incomplete, and each raises its own
            // event.
            case "incentivized_result_complete": OnRewardedVideoAdResultComplete.Raise(tag); break;
            case "incentivized_result_incomplete": OnRewardedVideoAdResultIncomplete.Raise(tag); break;
        }
    }

    public void ShowBannerAd(BannerPosition position)
    {
        var options = new HZBannerShowOptions();
        // Any value other than Top maps to the bottom position.
        options.Position = position == BannerPosition.Top ? HZBannerShowOptions.POSITION_TOP : HZBannerShowOptions.POSITION_BOTTOM;
        HZBannerAd.ShowWithOptions(options);
    }

    public void HideBannerAd()
    {
        HZBannerAd.Hide();
    }

    public void DestroyBannerAd()
    {
        HZBannerAd.Destroy();
    }

    public bool IsInterstitialAvailable()
    {
        return HZInterstitialAd.IsAvailable();
    }

    public bool IsInterstitialAvailable(string tag)
    {
        return HZInterstitialAd.IsAvailable(tag);
    }

    public void PreloadInterstitialAd()
    {
        HZInterstitialAd.Fetch();
    }

    public void PreloadInterstitialAd(string tag)
    {
        HZInterstitialAd.Fetch(tag);
    }

    public void ShowInterstitialAd()
    {
        HZInterstitialAd.Show();
    }

    /// <summary>
    /// The tag reaches the SDK through HZShowOptions rather than as an argument to Show.
    /// </summary>
    public void ShowInterstitialAd(string tag)
    {
        var options = new HZShowOptions();
        options.Tag = tag;
        HZInterstitialAd.ShowWithOptions(options);
    }

    public bool IsRewardedVideoAvailable()
    {
        return HZIncentivizedAd.IsAvailable();
    }

    public bool IsRewardedVideoAvailable(string tag)
    {
        return HZIncentivizedAd.IsAvailable(tag);
    }

    public void PreloadRewardedVideoAd()
    {
        HZIncentivizedAd.Fetch();
    }

    public void PreloadRewardedVideoAd(string tag)
    {
        HZIncentivizedAd.Fetch(tag);
    }

    public void ShowRewardedVideoAds()
    {
        HZIncentivizedAd.Show();
    }

    public void ShowRewardedVideoAds(string tag)
    {
        // The tag reaches the SDK through HZIncentivizedShowOptions in the same way.
        var options = new HZIncentivizedShowOptions();
        options.Tag = tag;
        HZIncentivizedAd.ShowWithOptions(options);
    }
}
