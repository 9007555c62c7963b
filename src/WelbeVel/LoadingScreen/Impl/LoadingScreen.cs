/*
 * Persistent Unity loading overlay that loads scenes asynchronously or runs a timed fake load, and
 * exposes progress as 0 to 100. Awake keeps one instance alive across scenes, and Start registers
 * it with WelbeVelManager.LoadingScreenHandler, which passes in the scene loader, ad handler and
 * analytics handler through Init; the loading coroutines need those set first. Loading and
 * FakeLoading share one sequence: show the canvas, background and black overlay, then wait or
 * load, hide the background, optionally show an interstitial, wait half a second, and hide
 * everything. _isLoading keeps a second overlapping sequence from starting.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Ads.Api;
using WelbeVel.Analytics.Api;
using WelbeVel.LoadingScreen.Api;

namespace WelbeVel.LoadingScreen.Impl {
    public class LoadingScreen : MonoBehaviour, ILoadingScreen {
        /// <summary>
        /// Set by the first instance to wake; later copies destroy themselves in Awake.
        /// </summary>
        private static LoadingScreen _instance;
        public static LoadingScreen Instance {
            get {
                return _instance;
            }
        }

        /// <summary>
        /// Pause, in unscaled seconds, between finishing the load or ad and hiding the black
        /// overlay.
        /// </summary>
        public const float _waitTime = 0.5f;
        /// <summary>
        /// Unscaled seconds that ShowAd waits after requesting the interstitial before the sequence
        /// continues.
        /// </summary>
        public const float _adTimeOut = 0.5f;

        [SerializeField]
        private GameObject _canvas;
        [SerializeField]
        private GameObject _blackOverlay;
        [SerializeField]
        private GameObject _background;

        private bool _isShowingAd;

        /// <summary>
        /// Percentage from 0 to 100, reset to 0 at the start of each sequence and set to 100 when
        /// its load or fake wait ends.
        /// </summary>
        private float _currentProgress;

        private ISceneLoader _sceneLoader;
        private IAdHandler _adHandler;
        private IAnalyticsHandler _analyticsHandler;

        /// <summary>
        /// True from the first step of Loading or FakeLoading until its last;
        /// LoadSceneWithoutLoadingScreen does not check it.
        /// </summary>
        private bool _isLoading;

        public float Progress {
            get {
                return _currentProgress;
            }
        }

        public void Init (ISceneLoader sceneLoader, IAdHandler adHandler, IAnalyticsHandler analyticsHandler) {
            _sceneLoader = sceneLoader;
            _adHandler = adHandler;
            _analyticsHandler = analyticsHandler;
        }

        public void LoadSceneWithoutLoadingScreen(string name) {
            // Runs only the async load and progress tracking, with no canvas, overlay or ad, and
            // is not blocked by _isLoading.
            StartCoroutine(LoadScene(name));
        }

        public void LoadSceneAndShowLoadingScreen(string name, bool showAd) {
            // Calls made while a sequence runs are dropped rather than queued.
            if (! _isLoading) {
                StartCoroutine(Loading(name, showAd));
            }
        }

        public void ShowFakeLoadingScreen(float duration, bool showAd) {
            if (! _isLoading) {
                StartCoroutine(FakeLoading(duration, showAd));
            }
        }

        public void ShowLoadingScreen() {
            if (_canvas != null) {
                _canvas.SetActive(true);
            }
            ShowBackground();
        }

        public void HideLoadingScreen() {
            if (_canvas != null) {
                _canvas.SetActive(false);
            }
        }

        private void Awake() {
            if (_instance != null) {
                // The whole duplicate GameObject is destroyed, so any other components on it go
                // too.
                Destroy(gameObject);
                return;
            }
            _instance = this;
            DontDestroyOnLoad(this);
        }

        private void Start() {
            // WelbeVelManager must have created its handler by this point; this call is what
            // supplies the dependencies that LoadScene uses.
            WelbeVelManager.LoadingScreenHandler.SetLoadingScreenInstance(this);
        }

        private void ShowBlackOverlay() {
            if (_blackOverlay != null) {
                _blackOverlay.SetActive(true);
            }
        }

        private void HideBlackOverlay() {
            if (_blackOverlay != null) {
                _blackOverlay.SetActive(false);
            }
        }

        private void ShowBackground() {
            if (_background != null) {
                _background.SetActive(true);
            }
        }

        private void HideBackground() {
            if (_background != null) {
                _background.SetActive(false);
            }
        }

        private IEnumerator Loading(string name, bool showAd) {
            _isLoading = true;
            ShowLoadingScreen();
            ShowBlackOverlay();

            _currentProgress = 0f;
            
            //Wait until we fade the black out
            yield return StartCoroutine(Wait(1f));
            
            //Load Scene Async
            yield return StartCoroutine(LoadScene(name));
            // The background goes away once the new scene is loaded, leaving the black overlay to
            // cover the ad and the final wait.
            HideBackground();
            if (showAd) {
                yield return StartCoroutine(ShowAd());
            }

            //Fade in after 0.5 seconds
            yield return StartCoroutine(Wait(_waitTime));
            HideBlackOverlay();

            HideLoadingScreen();
            _isLoading = false;
        }

        private IEnumerator FakeLoading(float duration, bool showAd) {
            _isLoading = true;
            ShowLoadingScreen();
            ShowBlackOverlay();

            _currentProgress = 0f;
            yield return StartCoroutine(FakeWait(duration));
            HideBackground();
            if (showAd) {
                yield return StartCoroutine(ShowAd());
            }
            //Fade in after 0.5 seconds
            yield return StartCoroutine(Wait(_waitTime));
            HideBlackOverlay();

            HideLoadingScreen();
            _isLoading = false;
        }

        private IEnumerator LoadScene(string name) {
            _analyticsHandler.LogScreen(name);
            // Single mode replaces the loaded scenes, and this object survives the load because of
            // DontDestroyOnLoad.
            AsyncOperation async = _sceneLoader.LoadSceneAsync(name, LoadMode.Single);
            while (!async.isDone) {
                // Scaled to a percentage, e.g. an async.progress of 0.45 gives 45.
                _currentProgress = async.progress * 100;
                yield return async.isDone;
            }
            _currentProgress = 100;
        }

        private IEnumerator FakeWait(float duration) {
            float counter = 0;
            bool isDone = false;

            // Durations under one second are stretched to one, e.g. 0.3 becomes 1.
            if(duration < 1f) {
                duration = 1f;
            }

            while (! isDone) {
                counter += Time.unscaledDeltaTime;
                // Example with duration 2: after 0.5 s the value is 25. The last frame can pass
                // 100 briefly, e.g. 2.03 s gives 101.5, before the value is set to exactly 100.
                _currentProgress = (counter / duration) * 100;
                if (counter > duration) {
                    isDone = true;
                }
                yield return isDone;
            }
            _currentProgress = 100;
        }

        /// <summary>
        /// Counts Time.unscaledDeltaTime, so it also finishes while Time.timeScale is 0.
        /// </summary>
        private IEnumerator Wait(float waitTime) {
            float counter = 0;
            // A waitTime of zero or less ends at once without yielding a frame.
            while (counter < waitTime) {
                counter += Time.unscaledDeltaTime;
                yield return 0;
            }
        }

        private IEnumerator ShowAd() {

            System.Action onClosed = null;
            System.Action onFailed = null;
            float counter = 0;
            onClosed = () => {
                counter = _adTimeOut;

            };
            onFailed = () => {
                counter = _adTimeOut;

            };
            
            CG_MediationHandler.Instance.ShowInterstitial();


            // Holds the sequence for _adTimeOut (0.5 s) of unscaled time after ShowInterstitial is
            // called.
            while (counter < _adTimeOut) {
                counter += Time.unscaledDeltaTime;
                yield return 0;
            }
        }       
    }
}
