/*
 * A debug component that logs every ad event. On Start it takes the ad handler from
 * WelbeVelManager.Advertisement and subscribes a logging lambda to each banner, interstitial and
 * rewarded video event. Each log line starts with the event name, followed by the message the
 * handler passed, so the console shows which event fired and its payload.
 */
using UnityEngine;
using WelbeVel.Ads.Api;

namespace WelbeVel.Ads.Debugging
{
    public class AdHandlerDebugger : MonoBehaviour
    {
               /// <summary>
               /// Runs in Start, so WelbeVelManager.Advertisement and its AdHandler must be set up
               /// before this component's first frame.
               /// </summary>
               void Start()
        {
            // Static lookup through the manager. Subscribing here, rather than on first use,
            // catches events that fire from the very first frame onward.
            var adHandler = WelbeVelManager.Advertisement.AdHandler;
            // The three groups are independent, so the order of these calls does not matter.
            SubscribeBannerEvents(adHandler);
            SubscribeInterstitialEvents(adHandler);
            SubscribeRewardedVideoEvents(adHandler);
        }

        /// <summary>
        /// Two banner events: error and loaded.
        /// </summary>
        private void SubscribeBannerEvents(IAdHandler adHandler)
        {
            // Anonymous lambdas cannot be removed later with -=, so these subscriptions last as
            // long as the handler.
            adHandler.OnBannerAdError += (string mssg) =>
            {
                Debug.Log("OnBannerAdError " + mssg);
            };
            adHandler.OnBannerAdLoaded += (string mssg) =>
            {
                Debug.Log("OnBannerAdLoaded " + mssg);
            };
        }

        /// <summary>
        /// Covers all five interstitial events, including both failure paths, fetch and show.
        /// </summary>
        private void SubscribeInterstitialEvents(IAdHandler adHandler)
        {
            adHandler.OnInterstitialAdAvailable += (string mssg) =>
            {
                Debug.Log("OnInterstitialAdAvailable " + mssg);
            };
            adHandler.OnInterstitialAdFetchFailed += (string mssg) =>
            {
                Debug.Log("OnInterstitialAdFetchFailed " + mssg);
            };
            adHandler.OnInterstitialAdHide += (string mssg) =>
            {
                Debug.Log("OnInterstitialAdHide " + mssg);
            };
            adHandler.OnInterstitialAdShow += (string mssg) =>
            {
                Debug.Log("OnInterstitialAdShow " + mssg);
            };
            adHandler.OnInterstitialAdShowFailed += (string mssg) =>
            {
                Debug.Log("OnInterstitialAdShowFailed " + mssg);
            };
        }

        /// <summary>
        /// Covers all six rewarded video events. ResultComplete is the only one that signals a
        /// finished view.
        /// </summary>
        private void SubscribeRewardedVideoEvents(IAdHandler adHandler)
        {
            adHandler.OnRewardedVideoAdAvailable += (string mssg) =>
            {
                Debug.Log("OnRewardedVideoAdAvailable " + mssg);
            };
            adHandler.OnRewardedVideoAdFetchFailed += (string mssg) =>
            {
                Debug.Log("OnRewardedVideoAdFetchFailed " + mssg);
            };
            adHandler.OnRewardedVideoAdHide += (string mssg) =>
            {
                Debug.Log("OnRewardedVideoAdHide " + mssg);
            };
            adHandler.OnRewardedVideoAdResultComplete += (string mssg) =>
            {
                Debug.Log("OnRewardedVideoAdResultComplete " + mssg);
            };
            adHandler.OnRewardedVideoAdShow += (string mssg) =>
            {
                Debug.Log("OnRewardedVideoAdShow " + mssg);
            };
            adHandler.OnRewardedVideoAdShowFailed += (string mssg) =>
            {
                Debug.Log("OnRewardedVideoAdShowFailed " + mssg);
            };
        }
    }
}
