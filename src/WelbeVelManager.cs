using WelbeVel.Ads.Api;
using WelbeVel.Analytics.Api;
using WelbeVel.LoadingScreen.Api;

/// <summary>
/// Service locator of the WelbeVel library: the ad facade, the analytics handler and the loading
/// screen handler, built from the project's factories on first use, so they are ready before any
/// Start reads them.
/// </summary>
public static class WelbeVelManager
{
    public static IAdvertisement Advertisement { get; private set; }
    public static IAnalyticsHandler AnalyticsHandler { get; private set; }
    public static ILoadingScreenHandler LoadingScreenHandler { get; private set; }

    static WelbeVelManager()
    {
        var adHandler = new AdHandlerFactory().GetService(AdHandlerFactory.Default);
        Advertisement = new WelbeVelAdvertisement(adHandler);
        AnalyticsHandler = new AnalyticsHandler(new AnalyticsServiceFactory().GetService(AnalyticsServiceFactory.Default));

        var sceneLoader = new SceneLoaderFactory().GetService(SceneLoaderFactory.Default);
        LoadingScreenHandler = new LoadingScreenHandler(sceneLoader, adHandler, AnalyticsHandler);
        // Scene switches go through the null screen until a LoadingScreen registers in its Start.
        var loadingScreenFactory = new LoadingScreenFactory();
        LoadingScreenHandler.SetLoadingScreenInstance(loadingScreenFactory.Get(loadingScreenFactory.GetNullIdentifier()));
    }
}
