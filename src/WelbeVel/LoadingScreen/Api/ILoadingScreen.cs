using UnityEngine;
using WelbeVel.Ads.Api;
using WelbeVel.Analytics.Api;

namespace WelbeVel.LoadingScreen.Api {
    /// <summary>
    /// How a scene is loaded: replacing the open scenes or beside them.
    /// </summary>
    public enum LoadMode {
        Single,
        Additive
    }

    /// <summary>
    /// Loads scenes by name or build index and reports the loaded ones.
    /// </summary>
    public interface ISceneLoader {
        int LevelCount();
        int LoadedLevelIndex();
        string LoadedLevelName();
        void LoadScene(string name, LoadMode loadMode);
        void LoadScene(int index, LoadMode loadMode);
        AsyncOperation LoadSceneAsync(string name, LoadMode loadMode);
        AsyncOperation LoadSceneAsync(int index, LoadMode loadMode);
    }

    /// <summary>
    /// A loading screen that loads scenes, optionally behind its overlay and with an ad.
    /// </summary>
    public interface ILoadingScreen {
        float Progress { get; }
        void Init(ISceneLoader sceneLoader, IAdHandler adHandler, IAnalyticsHandler analyticsHandler);
        void HideLoadingScreen();
        void LoadSceneWithoutLoadingScreen(string name);
        void LoadSceneAndShowLoadingScreen(string name, bool showAd);
        void ShowFakeLoadingScreen(float duration, bool showAd);
        void ShowLoadingScreen();
    }

    /// <summary>
    /// Holds the current loading screen and forwards scene switches to it.
    /// </summary>
    public interface ILoadingScreenHandler {
        ILoadingScreen LoadingScreen { get; }
        float Progress { get; }
        void HideLoadingScreen();
        void LoadSceneWithoutLoadingScreen(string name);
        void LoadSceneAndShowLoadingScreen(string name, bool showAd);
        void ShowFakeLoadingScreen(float duration, bool showAd);
        void ShowLoadingScreen();
        void SetLoadingScreenInstance(ILoadingScreen instance);
    }
}
