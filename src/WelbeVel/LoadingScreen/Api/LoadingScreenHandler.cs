/*
 * Forwards every loading-screen call to an ILoadingScreen that is supplied later, while the
 * constructor fixes the scene loader, ad handler and analytics handler. SetLoadingScreenInstance
 * must run before any other member, because until then _loadingScreen is null and each forwarding
 * call would throw.
 */
using UnityEngine;
using WelbeVel.Ads.Api;
using WelbeVel.Analytics.Api;

namespace WelbeVel.LoadingScreen.Api {
    public class LoadingScreenHandler : ILoadingScreenHandler {
        private ILoadingScreen _loadingScreen;
        private ISceneLoader _sceneLoader;
        private IAdHandler _adHandler;
        private IAnalyticsHandler _analyticsHandler;
        
        public LoadingScreenHandler (ISceneLoader sceneLoader, IAdHandler adHandler, IAnalyticsHandler analyticsHandler) {
            _sceneLoader = sceneLoader;
            _adHandler = adHandler;
            _analyticsHandler = analyticsHandler;
        }

        /// <summary>
        /// Null until SetLoadingScreenInstance has been called.
        /// </summary>
        public ILoadingScreen LoadingScreen { 
            get {
                return _loadingScreen;
            }
        }

        public float Progress {
            get {
                return _loadingScreen.Progress;
            }
        }

        public void HideLoadingScreen() {
            _loadingScreen.HideLoadingScreen();
        }

        public void LoadSceneWithoutLoadingScreen(string name) {
            _loadingScreen.LoadSceneWithoutLoadingScreen(name);
        }

        public void LoadSceneAndShowLoadingScreen(string name, bool showAd) {
            _loadingScreen.LoadSceneAndShowLoadingScreen(name, showAd);
        }

        public void ShowFakeLoadingScreen(float duration, bool showAd) {
            _loadingScreen.ShowFakeLoadingScreen(duration, showAd);
        }

        public void ShowLoadingScreen() {
            _loadingScreen.ShowLoadingScreen();
        }

        /// <summary>
        /// Replacing the instance runs Init on the new one with the same stored dependencies;
        /// LoadingScreen.Start calls this with itself.
        /// </summary>
        public void SetLoadingScreenInstance(ILoadingScreen instance) {
            _loadingScreen = instance;
            _loadingScreen.Init(_sceneLoader, _adHandler, _analyticsHandler);
        }
    }
}
