/*
 * Drives a vg_banner component, and the MoreGames and BannerItem links, against a local
 * HouseAdsServer, pumping engine frames until the server has recorded the expected requests. The
 * constructor gives each test a fresh engine and a started server, and points vg_interstitial's
 * banner base URL and bundle id at that server. Dispose stops the server. Assertions compare the
 * server's recorded loads, impressions and clicks with the engine's opened URLs, logs and
 * exceptions.
 */
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.HouseAds.Api;
using Xunit;

/// <summary>
/// vg_banner against the house-ads stand-in server on this machine; MoreGames and BannerItem links.
/// </summary>
public class HouseAdsTests : IDisposable
{
    /// <summary>
    /// xunit builds a new instance for each test, so each test gets its own server and the recorded
    /// requests never carry over.
    /// </summary>
    readonly HouseAdsServer server = new HouseAdsServer();

    public HouseAdsTests()
    {
        Engine.Reset(); // xunit builds this class anew for each test
        server.Start();
        vg_interstitial.houseadslinkbanner = server.BaseUrl;
        // The first test checks that the load request carries this value as its bid parameter.
        vg_interstitial.GBundleId = "com.example.kitchen";
    }

    public void Dispose()
    {
        server.Stop();
    }

    /// <summary>Runs frames until done() holds, for at most 10 s of real time.</summary>
    static void FrameUntil(Func<bool> done)
    {
        var clock = Stopwatch.StartNew();
        // Thread.Sleep gives real time for replies to arrive between frames. The final Assert
        // turns a 10 s timeout into a test failure instead of an endless loop.
        while (!done() && clock.Elapsed < TimeSpan.FromSeconds(10))
        {
            Engine.Frame();
            Thread.Sleep(1);
        }
        Assert.True(done());
    }

    static vg_banner NewBanner()
    {
        var go = new GameObject("banner");
        var banner = go.AddComponent<vg_banner>();
        // The banner's sprite is read back from this Image to check the downloaded picture's size.
        banner.instImage = go.AddComponent<Image>();
        return banner;
    }

    [Fact]
    public void BannerLoadsShowsImageAndReportsImpression()
    {
        var banner = NewBanner();

        FrameUntil(() => server.Impressions.Count == 1);

        Assert.StartsWith("/loadbannerrec.php?load=0&bid=com.example.kitchen", Assert.Single(server.Loads));
        Assert.Equal(HouseAdsServer.ImageWidth, banner.instImage.sprite.texture.width);
        Assert.Equal(HouseAdsServer.ImageHeight, banner.instImage.sprite.rect.height);
        Assert.Contains("spotid=" + HouseAdsServer.SpotId + "&adid=" + HouseAdsServer.AdId, server.Impressions[0]);
        Assert.Empty(Engine.OpenedURLs);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ClickIsRecordedBeforeLinkOpensThenNextBannerLoads()
    {
        var banner = NewBanner();
        FrameUntil(() => server.Impressions.Count == 1);

        server.Delay = 200; // a slow server: the link waits for the click to be recorded
        banner.clicked();
        int clicksWhenOpened = -1;
        // The assignment inside the condition samples the click count on every check. When the
        // loop stops at the first opened URL, clicksWhenOpened holds the count at that moment, so
        // a link opened before the slow click request was recorded would leave it at 0.
        FrameUntil(() => (clicksWhenOpened = server.Clicks.Count) >= 0 && Engine.OpenedURLs.Count == 1);

        Assert.Equal(1, clicksWhenOpened);
        Assert.Contains("clicked=1&spotid=" + HouseAdsServer.SpotId, Assert.Single(server.Clicks));
        Assert.Equal(server.Link, Engine.OpenedURLs[0]);
        // After the click, a second load request carrying load=1 follows.
        FrameUntil(() => server.Loads.Count == 2);
        Assert.Contains("load=1", server.Loads[1]);
    }

    [Fact]
    public void ZeroShowsNothing()
    {
        server.Packed = "zero";
        var banner = NewBanner();

        // The test waits for the install-check log, then runs one more second to show that no
        // second load, sprite or impression follows.
        FrameUntil(() => Engine.Logs.Exists(line => line.Contains("Install check zero")));
        Engine.Run(1f);

        Assert.Single(server.Loads);
        Assert.Null(banner.instImage.sprite);
        Assert.Empty(server.Impressions);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CloseNowRemovesTheBanner()
    {
        var banner = NewBanner();
        banner.closenow();
        Engine.Run(0.1f);
        // Destroy takes effect at the end of a frame. Unity's overloaded == makes a destroyed
        // component equal null, hence Assert.True(banner == null) rather than Assert.Null.
        Assert.True(banner == null);
    }

    [Fact]
    public void MoreGamesAndBannerItemOpenTheirLinks()
    {
        var go = new GameObject("more games");
        var button = go.AddComponent<Button>();
        go.AddComponent<MoreGames>();
        button.onClick.Invoke();

        var item = new GameObject("item").AddComponent<BannerItem>();
        item.GameURL = "https://example.com/game";
        item.OnClicked();

        // Both links land in Engine.OpenedURLs in click order.
        Assert.Equal(new[] { "market://search?q=pub:Sample+Studio", "https://example.com/game" }, Engine.OpenedURLs);
    }
}
