using System;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Persistent singleton over the Google Mobile Ads plugin. Requests a rewarded video and an interstitial when
/// it wakes; a new interstitial is requested after each one closes, while VideoAdHandler requests the videos.
/// </summary>
public class CG_MediationHandler : MonoBehaviour
{
    public static CG_MediationHandler Instance;

    public string rewardedVideoAdUnitId, interstitialAdUnitId;

    public RewardBasedVideoAd rewardBasedVideo;
    public InterstitialAd interstitial;

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        RequestRewardBasedVideo();
        RequestInterstitial();
    }

    public void RequestRewardBasedVideo()
    {
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), rewardedVideoAdUnitId);
    }

    private void RequestInterstitial()
    {
        interstitial = new InterstitialAd(interstitialAdUnitId);
        interstitial.OnAdClosed += OnInterstitialClosed;
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    private void OnInterstitialClosed(object sender, EventArgs args)
    {
        interstitial.Destroy();
        RequestInterstitial();
    }

    /// <summary>
    /// The plugin shows nothing while no video is loaded.
    /// </summary>
    public void ShowRewardBasedVideo()
    {
        rewardBasedVideo.Show();
    }

    /// <summary>
    /// Likewise nothing while the interstitial is still loading.
    /// </summary>
    public void ShowInterstitial()
    {
        interstitial.Show();
    }
}
