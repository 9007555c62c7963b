// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api, legacy RewardBasedVideoAd API): an ad service
// with no network. An ad loads when asked, IsLoaded says so, and Show plays it at once, raising the plugin's
// events in order and using the ad up.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    /// <summary>What a watched rewarded video pays out.</summary>
    public class Reward : EventArgs { }

    /// <summary>The plugin's single rewarded video.</summary>
    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        private bool loaded;
        /// <summary>Set by a test: the viewer closes each video before its end, as a real user may.</summary>
        public bool closedEarly;

        public void LoadAd(AdRequest request, string adUnitId) => loaded = true;

        public bool IsLoaded() => loaded;

        /// <summary>Does nothing unless a video is loaded; a video watched to its end pays its reward, then closes.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("GoogleMobileAds: rewarded video shown");
            if (!closedEarly) OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>One interstitial for one ad unit; shown once.</summary>
    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdClosed;

        private bool loaded;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) => loaded = true;

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("GoogleMobileAds: interstitial shown");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() => loaded = false;
    }
}
