/*
 * Exercises scene switching, the loading screen, the ad and analytics handlers, and a small common
 * library of conditions, arithmetic, bitwise operators, extensions and factories. Scene tests
 * build the loading screen's object tree, set its private fields by reflection, load scenes
 * through SwitchScene or the manager's LoadingScreenHandler and step frames. They then check the
 * active scene, the screen's percent progress, the analytics hit list and the logged
 * interstitials. The manager's static handlers outlive each test, so the constructor clears shared
 * state, and some tests register their own screen or count relative to listeners that earlier
 * tests left attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.Ads.Api;
using WelbeVel.Ads.Debugging;
using WelbeVel.Analytics.Api;
using WelbeVel.Analytics.Impl;
using WelbeVel.Common.Api;
using WelbeVel.Common.Extentions;
using WelbeVel.Common.Impl;
using WelbeVel.HouseAds.Api;
using WelbeVel.LoadingScreen.Api;
using Xunit;

/// <summary>
/// Scene switching, AdHandlerDebugger, analytics and the common library, through the
/// handlers of WelbeVelManager as a scene joins them. The manager's statics live for the whole run.
/// </summary>
public class WelbeVelTests
{
    public WelbeVelTests()
    {
        // Built once per run; built before the fresh start so that its session object belongs to no test.
        RuntimeHelpers.RunClassConstructor(typeof(WelbeVelManager).TypeHandle);
        Engine.Reset();
        // Hits is the shared analytics record, and clearing it here makes each test's expected hit
        // list start empty.
        GoogleAnalyticsV4.instance.Hits.Clear();
    }

    static List<string> Hits => GoogleAnalyticsV4.instance.Hits;

    static int InterstitialsShown => Engine.Logs.Count(l => l == "GoogleMobileAds: interstitial shown");

    /// <summary>The handler's screen before any LoadingScreen registers; an earlier test's screen stays registered otherwise.</summary>
    static void UseNullLoadingScreen()
    {
        var factory = new LoadingScreenFactory();
        // The null identifier yields a screen that still loads scenes without showing anything,
        // and setting it replaces any screen registered by an earlier test.
        WelbeVelManager.LoadingScreenHandler.SetLoadingScreenInstance(factory.Get(factory.GetNullIdentifier()));
    }

    class Screen
    {
        public WelbeVel.LoadingScreen.Impl.LoadingScreen component;
        public GameObject canvas, blackOverlay, background;
    }

    /// <summary>The persistent loading screen as its scene holds it (hidden canvas with overlay and background), after its Start
    /// unless a scene load is building it.</summary>
    static Screen LoadingScreenInScene(bool start = true)
    {
        var s = new Screen();
        var root = TestKit.Obj("LoadingScreen");
        s.canvas = TestKit.Obj("Canvas", root, false);
        s.blackOverlay = TestKit.Obj("BlackOverlay", s.canvas, false);
        s.background = TestKit.Obj("Background", s.canvas, false);
        s.component = root.AddComponent<WelbeVel.LoadingScreen.Impl.LoadingScreen>();
        // The fields are private, so reflection fills them by name; if a name stops matching,
        // GetField returns null and SetValue throws NullReferenceException.
        foreach (var (field, value) in new[] { ("_canvas", s.canvas), ("_blackOverlay", s.blackOverlay), ("_background", s.background) })
            typeof(WelbeVel.LoadingScreen.Impl.LoadingScreen).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(s.component, value);
        TestKit.Obj("Mediation").AddComponent<CG_MediationHandler>();
        // The frame runs the component's startup, which registers it with the manager's handler,
        // as the next test checks; when a scene load is building it, the load's own frames do
        // that.
        if (start) Engine.Frame();
        return s;
    }

    static SwitchScene SwitchSceneInScene() => TestKit.Obj("SwitchScene").AddComponent<SwitchScene>();

    // ---- scene switching ----

    [Fact]
    public void SwitchSceneLoadsThroughTheNullLoadingScreen()
    {
        Engine.SetScenes("Menu", "Kitchen", "Shop", "Home");
        UseNullLoadingScreen();
        TestKit.Obj("Mediation").AddComponent<CG_MediationHandler>();

        SwitchSceneInScene().LoadLevel("Kitchen");
        Engine.Frame();
        Assert.Equal("Kitchen", SceneManager.GetActiveScene().name);

        SwitchSceneInScene().LoadLevelWithLoadingScreen("Shop");
        Engine.Frame();
        Assert.Equal("Shop", SceneManager.GetActiveScene().name);

        SwitchSceneInScene().LoadLevelWithLoadingScreenAndAd("Home");
        Engine.Frame();
        Assert.Equal("Home", SceneManager.GetActiveScene().name);

        // Every loading route logs the new scene as one screen hit, in load order.
        Assert.Equal(new[] { "LogScreen: Kitchen", "LogScreen: Shop", "LogScreen: Home" }, Hits);
        Assert.Equal(0, InterstitialsShown); // the null screen's ad goes to the null ad handler
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LoadingScreenShowsReportsProgressLogsScreenAndShowsInterstitial()
    {
        Engine.SetScenes("Menu", "Kitchen");
        var s = LoadingScreenInScene();
        Assert.Same(s.component, WelbeVelManager.LoadingScreenHandler.LoadingScreen);

        SwitchSceneInScene().LoadLevelWithLoadingScreenAndAd("Kitchen");
        // The canvas, the overlay and the background are all shown as soon as the load is
        // requested, before any frame runs.
        Assert.True(s.canvas.activeSelf && s.blackOverlay.activeSelf && s.background.activeSelf);

        var progress = new List<float>();
        for (int i = 0; i < 200; i++)
        {
            Engine.Frame();
            // A value is recorded only when it changes, leaving the distinct steps the screen
            // passes through.
            if (progress.Count == 0 || progress[^1] != s.component.Progress) progress.Add(s.component.Progress);
        }

        Assert.Equal("Kitchen", SceneManager.GetActiveScene().name);
        // Progress runs 0, 30, 60, 90 and then 100 in percent rather than as a 0–1 fraction, and
        // rounding to three places removes float noise.
        Assert.Equal(new[] { 0f, 30f, 60f, 90f, 100f }, progress.Select(p => (float)Math.Round(p, 3))); // percent, as FakeWait
        Assert.Equal(new[] { "LogScreen: Kitchen" }, Hits);
        // With an ad requested and no GAME_NOADS key stored, exactly one interstitial is logged,
        // and at the end the screen hides all three objects.
        Assert.Equal(1, InterstitialsShown);
        Assert.False(s.canvas.activeSelf || s.blackOverlay.activeSelf || s.background.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HomeWithTheLoadingScreenIsEnteredAgainAndTheHandlerReadsTheScreensProgress()
    {
        Engine.SetScenes("Home", "Menu");
        // Each load of Home builds a fresh screen without a frame, as the loaded scene would hold
        // it, so on re-entry the handler meets a new screen.
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "Home") LoadingScreenInScene(false); };
        LoadingScreenInScene();
        var progress = new List<float>();
        foreach (var scene in new[] { "Menu", "Home", "Menu" })
        {
            SwitchSceneInScene().LoadLevelWithLoadingScreen(scene);
            // The handler's Progress is sampled each frame for 200 frames per load; seeing 60
            // along the way and ending at 100 shows that it follows the screen's own progress.
            for (int i = 0; i < 200; i++, Engine.Frame()) progress.Add(WelbeVelManager.LoadingScreenHandler.Progress);
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
        }
        Assert.Contains(60f, progress.Select(p => (float)Math.Round(p, 3)));
        Assert.Equal(100f, progress[^1]);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LoadingScreenCoversTheOldSceneAndDropsASecondLoad()
    {
        Engine.SetScenes("Menu", "Kitchen", "Shop");
        var s = LoadingScreenInScene();
        var handler = WelbeVelManager.LoadingScreenHandler;

        handler.LoadSceneAndShowLoadingScreen("Kitchen", false);
        // The first request is still running, so Kitchen, not Shop, becomes the active scene.
        handler.LoadSceneAndShowLoadingScreen("Shop", false); // still loading: dropped
        Engine.Run(0.9f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name); // 1 s of black fade first
        Assert.True(s.background.activeSelf);
        // No screen hit exists until the scene has actually changed.
        Assert.Empty(Hits);

        Engine.Run(2f);
        Assert.Equal("Kitchen", SceneManager.GetActiveScene().name);
        Assert.Equal(new[] { "LogScreen: Kitchen" }, Hits);
        Assert.False(s.canvas.activeSelf);
        // With false as the second argument, no interstitial is logged.
        Assert.Equal(0, InterstitialsShown);
    }

    [Fact]
    public void LoadingScreenFinishesWhileTheGameIsPaused()
    {
        Engine.SetScenes("Menu", "Kitchen");
        var s = LoadingScreenInScene();
        // With the time scale at zero, scaled time stands still, so both the load and the fake
        // screen below must advance without it to finish within their frames.
        Time.timeScale = 0;

        WelbeVelManager.LoadingScreenHandler.LoadSceneAndShowLoadingScreen("Kitchen", true);
        Engine.Run(3f);
        Assert.Equal("Kitchen", SceneManager.GetActiveScene().name);
        Assert.False(s.canvas.activeSelf || s.blackOverlay.activeSelf);

        WelbeVelManager.LoadingScreenHandler.ShowFakeLoadingScreen(1f, false);
        Engine.Run(2f);
        Assert.False(s.canvas.activeSelf);
    }

    [Theory]
    [InlineData(null, 1)]
    [InlineData(0, 1)]
    [InlineData(1, 0)]
    public void GameNoAdsNonzeroSkipsTheInterstitial(int? noAds, int shown)
    {
        Engine.SetScenes("Menu", "Kitchen");
        LoadingScreenInScene();
        // A null row leaves the key unset; an unset key or 0 lets one interstitial show, while 1
        // shows none.
        if (noAds.HasValue) PlayerPrefs.SetInt("GAME_NOADS", noAds.Value);

        SwitchSceneInScene().LoadLevelWithLoadingScreenAndAd("Kitchen");
        Engine.Run(3f);

        Assert.Equal("Kitchen", SceneManager.GetActiveScene().name);
        Assert.Equal(shown, InterstitialsShown);
    }

    [Fact]
    public void LoadingScreenLoadWithoutScreenLeavesCanvasHidden()
    {
        Engine.SetScenes("Menu", "Kitchen");
        var s = LoadingScreenInScene();

        SwitchSceneInScene().LoadLevel("Kitchen");
        // LoadLevel keeps the registered screen's canvas hidden, yet its progress still ends at
        // 100 and the screen hit is logged.
        Assert.False(s.canvas.activeSelf);
        Engine.Run(0.2f);

        Assert.Equal("Kitchen", SceneManager.GetActiveScene().name);
        Assert.Equal(100f, s.component.Progress);
        Assert.Equal(new[] { "LogScreen: Kitchen" }, Hits);
        Assert.Equal(0, InterstitialsShown);
    }

    [Fact]
    public void FakeLoadingScreenLastsAtLeastOneSecondInPercent()
    {
        var s = LoadingScreenInScene();

        // Asked for 0.2 s, the fake screen still runs about 1 s: at 0.5 s progress sits near 50
        // percent, and by 1.7 s it is at 100 and hidden, with no screen hit logged.
        WelbeVelManager.LoadingScreenHandler.ShowFakeLoadingScreen(0.2f, false);
        Engine.Run(0.5f);
        Assert.InRange(s.component.Progress, 45f, 55f);
        Assert.True(s.canvas.activeSelf);

        Engine.Run(1.2f);
        Assert.Equal(100f, s.component.Progress);
        Assert.False(s.canvas.activeSelf);
        Assert.Empty(Hits);
    }

    [Fact]
    public void AutomaticSceneSwitchLoadsHomeAfterItsWait()
    {
        Engine.SetScenes("Splash", "Home");
        UseNullLoadingScreen();
        TestKit.Obj("Splash").AddComponent<AutomaticSceneSwitch>(); // brings its SwitchScene

        // The splash scene is still active at 0.9 s and Home is active by 1.1 s, so the wait lasts
        // about one second.
        Engine.Run(0.9f);
        Assert.Equal("Splash", SceneManager.GetActiveScene().name);
        Engine.Run(0.2f);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Equal(new[] { "LogScreen: Home" }, Hits);
    }

    // ---- AdHandlerDebugger; the null handler ----

    [Fact]
    public void AdHandlerDebuggerLogsEveryEventOfTheManagersHandler()
    {
        var adHandler = WelbeVelManager.Advertisement.AdHandler;
        // The null handler's events are private Action<string> fields, which Raise reads and
        // invokes by reflection.
        Assert.IsType<NullAdHandler>(adHandler); // the only handler the factory finds
        // The events are gathered from the interfaces IAdHandler extends, and the test expects
        // thirteen of them.
        var events = typeof(IAdHandler).GetInterfaces().SelectMany(i => i.GetEvents()).Select(e => e.Name).ToArray();
        Assert.Equal(13, events.Length);
        // Raise invokes one event with "tag" and returns how many new "<event> tag" log lines
        // appeared, that is, how many attached listeners log it.
        int Raise(string name)
        {
            var handlers = (Action<string>)typeof(NullAdHandler).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(adHandler);
            int before = Engine.Logs.Count(l => l == name + " tag");
            handlers?.Invoke("tag");
            return Engine.Logs.Count(l => l == name + " tag") - before;
        }
        // This baseline is compared after the debugger is added, so the check is that the new
        // debugger adds exactly one line per event.
        var alreadyLogged = events.ToDictionary(e => e, Raise); // debuggers of earlier runs stay attached

        TestKit.Obj("Debug").AddComponent<AdHandlerDebugger>();
        // The frame runs the debugger's startup, where it attaches to the manager's handler.
        Engine.Frame();

        foreach (var e in events) Assert.Equal(alreadyLogged[e] + 1, Raise(e));
    }

    [Fact]
    public void AdvertisementRunsClosedAndFailedButNeverTheReward()
    {
        var calls = new List<string>();
        var ad = WelbeVelManager.Advertisement;

        ad.ShowInterstitialAd(() => calls.Add("closed"), () => calls.Add("failed"));
        ad.ShowRewardedVideoAd("tag", () => calls.Add("reward"), () => calls.Add("closed"), () => calls.Add("failed"));
        ad.ShowInterstitialAd(null, null);

        // The null handler calls closed and then failed for each interstitial or rewarded request
        // and never calls the reward; null callbacks do not throw.
        Assert.Equal(new[] { "closed", "failed", "closed", "failed" }, calls);
    }

    // ---- analytics ----

    [Fact]
    public void AnalyticsSessionStartsAndStopsThroughGoogleAnalytics()
    {
        Engine.SetScenes("Menu", "Kitchen");
        Assert.IsType<GoogleAnalyticsService>(((AnalyticsHandler)WelbeVelManager.AnalyticsHandler).AnalyticsService);
        var session = TestKit.Obj("AnalyticsBehaviourSession"); // as AnalyticsHandler makes it
        session.AddComponent<AnalyticsBehaviourSession>();

        // StartSession arrives by the first frame, the load keeps the object alive, and only
        // destroying it sends StopSession.
        Engine.Frame();
        SceneManager.LoadScene("Kitchen");
        Engine.Frame();
        Assert.Equal(new[] { "StartSession" }, Hits);
        Assert.True(session != null); // kept through the load

        UnityEngine.Object.Destroy(session);
        Engine.Frame();
        Assert.Equal(new[] { "StartSession", "StopSession" }, Hits);
    }

    [Fact]
    public void HouseAdBannerAndMoreGamesClicksAreLoggedAsEvents()
    {
        Button Clickable<T>() where T : HouseAdAnalyticsBase
        {
            var go = TestKit.Obj(typeof(T).Name);
            go.AddComponent<T>(); // brings its Button
            go.SendMessage("Reset"); // the editor's defaults, saved with the scene
            return go.GetComponent<Button>();
        }
        var banner = Clickable<HouseAdBannerAnalytics>();
        var moreGames = Clickable<MoreGamesAnalytics>();
        Engine.Frame();

        banner.onClick.Invoke();
        moreGames.onClick.Invoke();

        // Each click logs one event hit in click order, with an empty third part and −1 last.
        Assert.Equal(new[] { "LogEvent: House Ad - Banner Ad, Click, , -1", "LogEvent: More Games, Click, , -1" }, Hits);
    }

    [Fact]
    public void AnalyticsHandlerForwardsEveryCall()
    {
        var analytics = WelbeVelManager.AnalyticsHandler;

        analytics.LogException("boom", true);
        analytics.LogSocial("net", "like", "page");
        analytics.LogScreen("Menu");

        // Each call becomes one hit in call order, with its arguments joined as shown.
        Assert.Equal(new[] { "LogException: boom, True", "LogSocial: net, like, page", "LogScreen: Menu" }, Hits);
    }

    // ---- common library ----

    class Command : ICommand
    {
        public int runs;
        public void Execute() => runs++;
    }

    [Fact]
    public void CommonLibraryComputesAsItsCommentsSay()
    {
        // WithEquality fills the builder's single condition, and since 5 > 3, When runs the then
        // branch.
        var builder = new ConditionBuilder().WithEquality(EqualityOperator.GreaterThan, 5, 3);
        string branch = null;
        builder.When(builder.Build(), b => branch = "then", b => branch = "otherwise");
        Assert.Equal("then", branch);

        var yes = new Command();
        var no = new Command();
        // Reusing the builder rewrites that same condition to 5 < 3, which is false, so only the
        // no command runs.
        new ConditionResult().Result(builder.WithEquality(EqualityOperator.LessThan, 5, 3).Build(), yes, no);
        Assert.Equal((0, 1), (yes.runs, no.runs));

        // Integer division truncates 7/2 to 3, and Not on byte 0x0F flips all eight bits to 0xF0.
        Assert.Equal(3, ((IMathematical<int>)new Mathematical()).Calculate(MathematicalOperator.Divide, 7, 2));
        Assert.Equal((byte)0xF0, ((IBitwise<byte>)new Bitwise()).Not(0x0F));

        int raised = 0;
        Action action = null;
        // Raise on a null delegate does nothing; once one handler is added, it runs exactly once.
        action.Raise();
        action += () => raised++;
        action.Raise();
        Assert.Equal(1, raised);
    }

    [Theory]
    [InlineData(EqualityOperator.Equal, 5, 5, true)]
    [InlineData(EqualityOperator.Equal, 5, 3, false)]
    [InlineData(EqualityOperator.NotEqual, 5, 3, true)]
    [InlineData(EqualityOperator.GreaterThan, 5, 3, true)]
    [InlineData(EqualityOperator.GreaterThan, 3, 5, false)]
    [InlineData(EqualityOperator.LessThan, 3, 5, true)]
    [InlineData(EqualityOperator.GreaterThanOrEqual, 5, 5, true)]
    [InlineData(EqualityOperator.LessThanOrEqual, 6, 5, false)]
    [InlineData((EqualityOperator)99, 5, 5, true)] // unknown operator compares for equality
    [InlineData((EqualityOperator)99, 5, 3, false)]
    public void ConditionComparesValue1WithValue2(EqualityOperator op, int value1, int value2, bool expected)
    {
        var condition = new Condition<int>(new EqualityComparer());
        condition.SetType(op);
        condition.SetValue1(value1);
        condition.SetValue2(value2);
        Assert.Equal(expected, condition.Check());
    }

    [Fact]
    public void UnsetConditionComparesDefaultsForEquality()
    {
        // An unset int condition compares 0 with 0 and passes.
        Assert.True(new Condition<int>(new EqualityComparer()).Check());
        Assert.Throws<NullReferenceException>(() => new Condition<string>(new EqualityComparer()).Check()); // null value1
    }

    [Fact]
    public void ConditionBuilderBuildsOneConditionThatTheLastCallSets()
    {
        var builder = new ConditionBuilder();
        var condition = builder.WithEquality(EqualityOperator.Equal, 1, 1).Build();
        Assert.True(condition.Check());

        builder.WithEquality(EqualityOperator.Equal, 1, 2);
        // Build returns the same object each time, so a later WithEquality changes conditions
        // already handed out; here 1 == 2 makes the earlier one fail.
        Assert.Same(condition, builder.Build());
        Assert.False(condition.Check());
    }

    [Fact]
    public void WhenRunsOneBranchAndOtherwiseMayBeLeftOut()
    {
        var builder = new ConditionBuilder();
        var runs = new List<string>();
        // When returns the builder for chaining and runs only the branch the bool selects; with
        // false and no otherwise branch nothing runs, and a null then branch throws when it is
        // chosen.
        Assert.Same(builder, builder.When(true, b => runs.Add("then1"), b => runs.Add("else1")));
        builder.When(false, b => runs.Add("then2"), b => runs.Add("else2"));
        builder.When(false, b => runs.Add("then3"));
        Assert.Equal(new[] { "then1", "else2" }, runs);
        Assert.Throws<NullReferenceException>(() => builder.When(true, null));
    }

    [Fact]
    public void ConditionResultRunsOneActionAndNeedsBoth()
    {
        var result = new ConditionResult();
        var condition = new ConditionBuilder().WithEquality(EqualityOperator.NotEqual, 1, 2).Build();
        string ran = null;
        result.Result(condition, () => ran = "true", () => ran = "false");
        Assert.Equal("true", ran);
        // A null action throws when the condition selects it.
        Assert.Throws<NullReferenceException>(() => result.Result(condition, null, () => { }));
    }

    [Fact]
    public void MathematicalFollowsEachTypesArithmetic()
    {
        var m = new Mathematical();
        var i = (IMathematical<int>)m;
        // Division truncates toward zero, so −7/2 = −3, and int.MaxValue·2 wraps unchecked:
        // 0x7FFFFFFF·2 = 0xFFFFFFFE, which is −2.
        Assert.Equal(-3, i.Divide(-7, 2));
        Assert.Equal(-2, i.Multiply(int.MaxValue, 2));
        Assert.Equal(2, i.Calculate(MathematicalOperator.Subtract, 5, 3));
        Assert.Equal(8, i.Calculate((MathematicalOperator)99, 5, 3)); // unknown operator adds
        Assert.Throws<DivideByZeroException>(() => i.Calculate(MathematicalOperator.Divide, 1, 0));

        var f = (IMathematical<float>)m;
        // Floats follow IEEE rules, so 1/0 is +∞ and 0/0 is NaN, with no exception.
        Assert.Equal(float.PositiveInfinity, f.Divide(1f, 0f));
        Assert.True(float.IsNaN(f.Calculate(MathematicalOperator.Divide, 0f, 0f)));
        Assert.Equal(7.5, ((IMathematical<double>)m).Multiply(2.5, 3));

        var b = (IMathematical<byte>)m;
        // Byte results wrap modulo 256: 200+100 = 300−256 = 44, 5−10 = −5+256 = 251 and 20·20 =
        // 400−256 = 144, while byte division by zero still throws.
        Assert.Equal(44, b.Add(200, 100));
        Assert.Equal(251, b.Subtract(5, 10));
        Assert.Equal(144, b.Calculate(MathematicalOperator.Multiply, 20, 20));
        Assert.Throws<DivideByZeroException>(() => b.Divide(1, 0));
    }

    [Fact]
    public void BitwiseFollowsEachTypesOperators()
    {
        var bits = new Bitwise();
        Assert.True(((IBitwise<bool>)bits).Xor(true, false));
        Assert.False(((IBitwise<bool>)bits).And(true, false));
        // Not on sbyte 0x80 (−128) gives 0x7F (127), and on long 0 it gives −1 with all bits set.
        Assert.Equal(0x7F, ((IBitwise<sbyte>)bits).Not(unchecked((sbyte)0x80)));
        Assert.Equal(0x0E, ((IBitwise<byte>)bits).Or(0x0C, 0x0A));
        Assert.Equal(0x06, ((IBitwise<int>)bits).Xor(0x0C, 0x0A));
        Assert.Equal(0x08u, ((IBitwise<uint>)bits).And(0x0C, 0x0A));
        Assert.Equal(-1L, ((IBitwise<long>)bits).Not(0L));
        Assert.Equal(ulong.MaxValue, ((IBitwise<ulong>)bits).Or(ulong.MaxValue, 1));
    }

    [Fact]
    public void EventAndCollectionExtensions()
    {
        object sender = "none";
        EventHandler handler = null;
        // Raise does nothing on a null handler and passes null as the sender to attached ones, so
        // sender changes from "none" to null.
        handler.Raise(EventArgs.Empty);
        handler += (s, e) => sender = s;
        handler.Raise(EventArgs.Empty);
        Assert.Null(sender);

        var list = new List<int> { 4 };
        // With one element, the random pick is that element and PopRandomElement removes it; on
        // the empty list the pick throws ArgumentOutOfRangeException.
        Assert.Equal(4, list.GetRandomElement());
        Assert.Equal(4, new[] { 4 }.GetRandomElement());
        Assert.Equal(4, list.PopRandomElement());
        Assert.Empty(list);
        Assert.Throws<ArgumentOutOfRangeException>(() => list.GetRandomElement());
    }

    [Fact]
    public void FactoryDefaultTakesFirstAKeyItselfOtherTakesLastAndNullIsTheFallback()
    {
        var factory = new SampleServiceFactory();
        // The keys are the lowercased names of the sample types below; their order is not fixed,
        // so the check sorts them, while the later lines rely on the list's own first and last.
        var options = factory.Types.Keys.Where(k => k != "nullsampleservice").ToList();
        Assert.Equal(new[] { "alphasampleservice", "betasampleservice" }, options.OrderBy(k => k));

        // "default" and the empty key choose the first non-null key, a known key chooses its own
        // type, the unknown key "gamma" chooses the last, and a null key throws.
        Assert.Equal(options[0], factory.GetService("default").GetType().Name.ToLower());
        Assert.Equal(options[0], factory.GetService("").GetType().Name.ToLower());
        foreach (var key in options) Assert.Equal(key, factory.GetService(key).GetType().Name.ToLower());
        Assert.Equal(options[^1], factory.GetService("gamma").GetType().Name.ToLower());
        Assert.Throws<NullReferenceException>(() => factory.GetService(null));

        // With only a null implementation, any key gives it; Get matches names regardless of case
        // but throws KeyNotFoundException for an unknown key and ArgumentNullException for null.
        Assert.IsType<NullAdHandler>(new AdHandlerFactory().GetService("anything")); // only the null option
        Assert.IsType<NullSceneLoader>(new SceneLoaderFactory().Get("NullSceneLoader")); // any case
        Assert.Throws<KeyNotFoundException>(() => factory.Get("gamma"));
        Assert.Throws<ArgumentNullException>(() => factory.Get(null));
    }
}

/// <summary>A service kind with a null option and two others, for the factory's choice rules.</summary>
public interface ISampleService { }
public class NullSampleService : ISampleService { }
public class AlphaSampleService : ISampleService { }
public class BetaSampleService : ISampleService { }

/// <summary>
/// Only the null identifier is given here, and the base class supplies the key table seen as Types.
/// </summary>
public class SampleServiceFactory : DefaultFactoryBase<ISampleService>
{
    public override string GetNullIdentifier() => "nullsampleservice";
}
