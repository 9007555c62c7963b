/*
 * Fallback loading screen that shows nothing and reports progress 0, but still changes scenes.
 * Both load methods request an interstitial ad, log the scene name as a screen and load it in
 * Single mode. Init must be called first, since the load path uses the dependencies it stores.
 */
using UnityEngine;
using WelbeVel.Ads.Api;
using WelbeVel.Analytics.Api;

namespace WelbeVel.LoadingScreen.Api {
    public class NullLoadingScreen : ILoadingScreen {
        private ISceneLoader _sceneLoader;
        private IAdHandler _adHandler;
        private IAnalyticsHandler _analyticsHandler;

        public NullLoadingScreen () {

        }

        public float Progress {
            get {
                return 0;
            }
        }

        public void HideLoadingScreen() {

        }

        public void Init(ISceneLoader sceneLoader, IAdHandler adHandler, IAnalyticsHandler analyticsHandler) {
            _sceneLoader = sceneLoader;
            _adHandler = adHandler;
            _analyticsHandler = analyticsHandler;
        }

        public void LoadSceneAndShowLoadingScreen(string name, bool showAd) {
            // showAd is ignored, and the ad request happens on every call.
            LoadSceneWithoutLoadingScreen(name);
        }

        public void LoadSceneWithoutLoadingScreen(string name) {
            _adHandler.ShowInterstitialAd(() => {}, () => {});
            _analyticsHandler.LogScreen(name );
            _sceneLoader.LoadScene(name , LoadMode.Single);     
        }

        public void ShowFakeLoadingScreen(float duration, bool showAd) {

        }

        public void ShowLoadingScreen() {

        }
    }
}
