using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WelbeVel.Ads.Api;
using Xunit;

/// <summary>
/// Interstitial and rewarded videos through CG_MediationHandler and the Google Mobile Ads
/// stand-in; the ad network adapters and the HeyzapTest screen over HeyzapHandler and the Heyzap stand-in.
/// </summary>
public class AdsTests
{
    public AdsTests()
    {
        Engine.Reset(); // xunit builds this class anew for each test
    }

    static T New<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();

    /// <summary>
    /// Wraps a counting action in a UnityEvent, for the VideoAdsManager fields that take
    /// UnityEvents.
    /// </summary>
    static UnityEvent Counter(Action count)
    {
        var e = new UnityEvent();
        e.AddListener(() => count());
        return e;
    }

    /// <summary>The loading screen's interstitial is tested with job 23 in WelbeVelTests.</summary>
    [Fact]
    public void ShowInterstitialAdShowsTheInterstitialAndTheNextIsRequested()
    {
        var ads = New<CG_MediationHandler>();

        New<ShowInterstitialAd>().ShowAd();

        // Assert.Single with a value also fails if that line was logged twice, so exactly one
        // interstitial is shown.
        Assert.Single(Engine.Logs, "GoogleMobileAds: interstitial shown");
        Assert.True(ads.interstitial.IsLoaded());
    }

    [Fact]
    public void RewardedVideoRunsTheRewardCallbackOnceAndTheFailCallbackWhenClosedEarly()
    {
        var ads = New<CG_MediationHandler>();
        var videos = New<VideoAdHandler>();
        int rewards = 0;

        // The video loaded at start pays once, raising rewards from 0 to 1.
        videos.ShowRewardVideo(() => rewards++);
        Assert.True(videos.IsRewardedVideoAvailable()); // requested again when the first one closed
        ads.rewardBasedVideo.Show(); // a later video shown by someone else pays nothing to this caller
        Assert.Equal(1, rewards);

        int fails = 0;
        // A replacement video that closes before the end; RequestRewardBasedVideo loads it so that
        // the next show takes the early-close path.
        ads.rewardBasedVideo = new GoogleMobileAds.Api.RewardBasedVideoAd { closedEarly = true };
        ads.RequestRewardBasedVideo();
        videos.ShowRewardVideo(() => rewards++, () => fails++);
        // rewards stays at 1 from the first part, and only the fail callback runs, taking fails
        // from 0 to 1.
        Assert.Equal((1, 1), (rewards, fails));
    }

    [Fact]
    public void UnloadedRewardedVideoIsRequestedInstead()
    {
        var ads = New<CG_MediationHandler>();
        var videos = New<VideoAdHandler>();
        ads.rewardBasedVideo.Show(); // the loaded video is used up
        int rewards = 0;

        // With nothing loaded, no reward is paid; a request is made instead, which is why
        // availability turns true afterwards.
        videos.ShowRewardVideo(() => rewards++);

        Assert.Equal(0, rewards);
        Assert.True(videos.IsRewardedVideoAvailable());
    }

    [Fact]
    public void ExampleHandlerRewardsOnceRequestsOnlyWhenAskedAgainAndFailsWhenClosedEarly()
    {
        var ads = New<CG_MediationHandler>();
        int rewards = 0;

        VideoAdHandlerExample.ShowRewardVideo(() => rewards++);
        Assert.False(VideoAdHandlerExample.IsRewardedVideoAvailable()); // no request after closing
        // This call finds nothing loaded, so rewards stays 1, but it does request a video, which
        // the next assert sees.
        VideoAdHandlerExample.ShowRewardVideo(() => rewards++);

        Assert.Equal(1, rewards);
        Assert.True(VideoAdHandlerExample.IsRewardedVideoAvailable());

        int fails = 0;
        ads.rewardBasedVideo = new GoogleMobileAds.Api.RewardBasedVideoAd { closedEarly = true };
        ads.RequestRewardBasedVideo();
        VideoAdHandlerExample.ShowRewardVideo(() => rewards++, () => fails++);
        Assert.Equal((1, 1), (rewards, fails));
    }

    [Fact]
    public void VideoAdsManagerReportsAvailabilityOnceThenTheRewardOrNotReady()
    {
        var ads = New<CG_MediationHandler>();
        New<VideoAdHandler>();
        var manager = New<VideoAdsManager>();
        int available = 0, complete = 0, notReady = 0;
        manager.OnAvailable = Counter(() => available++);
        manager.OnComplete = Counter(() => complete++);
        manager.OnNotReady = Counter(() => notReady++);

        // Two frames still give one available callback: availability is reported once, not on
        // every frame that finds a video.
        Engine.Frame();
        Engine.Frame();
        Assert.Equal(1, available);

        manager.ShowRewardedAd();
        // The loaded video pays through OnComplete; OnNotReady stays untouched.
        Assert.Equal((1, 0), (complete, notReady));

        ads.rewardBasedVideo.Show(); // used up elsewhere
        // With no video left, OnNotReady fires instead, taking notReady from 0 to 1 while complete
        // stays 1.
        manager.ShowRewardedAd();
        Assert.Equal((1, 1), (complete, notReady));
    }

    [Fact]
    public void AdNetworkFactoryGivesHeyzapThatStartsTheSdkAndForwardsEveryEvent()
    {
        New<HeyzapHandler>();
        // The "default" service is a HeyzapAdNetwork, and obtaining it starts the SDK, as the
        // "Heyzap: started" log line shows.
        var network = Assert.IsType<HeyzapAdNetwork>(new AdNetworkFactory().GetService("default"));
        Assert.Contains(Engine.Logs, l => l.StartsWith("Heyzap: started"));
        var seen = new List<string>();
        // Each listener records its event kind with the tag it is given, so the final list shows
        // both order and tags.
        Action<string> Log(string kind) => tag => seen.Add(kind + " " + tag);
        network.OnInterstitialAdAvailable += Log("available");
        network.OnInterstitialAdShow += Log("show");
        network.OnInterstitialAdHide += Log("hide");
        network.OnInterstitialAdShowFailed += Log("failed");
        network.OnRewardedVideoAdResultComplete += Log("reward");
        network.OnBannerAdLoaded += Log("banner");

        network.PreloadInterstitialAd();
        Assert.True(network.IsInterstitialAdAvailable());
        network.ShowInterstitialAd();
        network.ShowInterstitialAd("level"); // nothing fetched for that tag
        network.PreloadInterstitialAd("level");
        Assert.True(network.IsInterstitialAdAvailable("level"));
        network.ShowInterstitialAd("level"); // a second interstitial is forwarded too
        // Two preload-and-show rounds give two "reward default" entries; the second show leaves
        // nothing loaded, hence the false availability below.
        for (int i = 0; i < 2; i++) { network.PreloadRewardedVideoAd(); network.ShowRewardedVideoAds(); }
        network.ShowBannerAd();

        // "failed level" comes before "available level" because the "level" tag was shown before
        // it was preloaded.
        Assert.Equal(new[] { "available default", "show default", "hide default", "failed level", "available level", "show level",
            "hide level", "reward default", "reward default", "banner default" }, seen);
        Assert.False(network.IsRewardedVideoAvailable());
    }

    [Fact]
    public void NullAdNetworkAndNullAdHandlerOnlyFail()
    {
        var network = new AdNetworkFactory().Get("nulladnetwork");
        var seen = new List<string>();
        // The null network passes its own name as the tag, so ShowRewardedVideoAds("level") is
        // recorded as "show NullAdNetwork".
        network.OnInterstitialAdFetchFailed += tag => seen.Add("fetch " + tag);
        network.OnRewardedVideoAdShowFailed += tag => seen.Add("show " + tag);
        network.PreloadInterstitialAd();
        network.ShowRewardedVideoAds("level");
        Assert.False(network.IsInterstitialAdAvailable() || network.IsRewardedVideoAvailable());

        var ads = new WelbeVelAdvertisement(new AdHandlerFactory().GetService("default"));
        Assert.IsType<NullAdHandler>(ads.AdHandler);
        // Of the three callbacks only closed and then failed run; the reward one never does.
        ads.ShowRewardedVideoAd(() => seen.Add("reward"), () => seen.Add("closed"), () => seen.Add("failed"));

        Assert.Equal(new[] { "fetch NullAdNetwork", "show NullAdNetwork", "closed", "failed" }, seen);
    }

    [Fact]
    public void HeyzapTestScreenButtonsPrintEachEventInPooledLabels()
    {
        New<HeyzapHandler>();
        var go = new GameObject("HeyzapTest");
        // The object stays inactive until the private fields are filled by reflection, so the
        // screen is first enabled with them in place.
        go.SetActive(false);
        var screen = go.AddComponent<HeyzapTest>();
        var content = new GameObject("Content").transform;
        var label = new GameObject("Label");
        label.AddComponent<Text>();
        var fields = typeof(HeyzapTest).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).ToDictionary(f => f.Name);
        fields["_labelPrefab"].SetValue(screen, label);
        fields["_contentParent"].SetValue(screen, content);
        // At most 7 labels are shown; older ones go back to the pool.
        fields["_limit"].SetValue(screen, 7);
        // Every Button field gets its own new button, so each click below reaches exactly one
        // handler.
        foreach (var f in fields.Values.Where(f => f.FieldType == typeof(Button)))
            f.SetValue(screen, New<Button>());
        go.SetActive(true);
        Engine.Frame();
        go.SetActive(false); // the panel is closed and opened again
        go.SetActive(true);
        // Clicks by invoking the button's onClick directly, found by the field's name.
        void Click(string button) => ((Button)fields[button].GetValue(screen)).onClick.Invoke();

        // These eight clicks print 8 labels: showing a rewarded video prints two (show and result
        // complete) and hiding the banner prints none. With a limit of 7, the label from this
        // first click is recycled.
        Click("_preloadInterstitialButton");
        Click("_isInterstitialAvailableButton");
        Click("_showInterstitialButton");
        Click("_preloadRewardedVideoButton");
        Click("_showRewardedVideoButton");
        Click("_showBannerButton");
        Click("_hideBannerButton");
        Click("_isRewardedVideoAvailablelButton");

        // Reads content's children in order; Assert.Equal on the sequence also requires exactly 7
        // of them, the limit.
        var shown = Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetComponent<Text>().text);
        Assert.Equal(new[] { "IsInterstitialAvailable : True", "Show InterstitialAd with ad tag : default",
            "Preloaded RewardedVideoAd with ad tag : default", "Show RewardedVideoAd with ad tag : default",
            "Result Complete RewardedVideoAd with ad tag : default", "Loaded BannerAd with ad tag : default",
            "IsRewardedVideoAvailable : False" }, shown); // the oldest of 8 went back to the pool
        Assert.Equal(5, go.transform.childCount); // 7 + 5 labels made up front; the unused ones stay parked
    }
}
