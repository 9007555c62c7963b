/*
 * A do-nothing ad network that reports no ad as available. Its preload and show calls fail at once
 * by raising the matching failure event with the text "NullAdNetwork", and every other member is
 * empty. The parameterless preload and show methods forward to their tagged overloads with an
 * empty tag, so both forms behave the same.
 */
using System;

namespace WelbeVel.Ads.Api
{
    public class NullAdNetwork : IAdNetwork
    {
        #region Properties.

        /// <summary>
        /// Fixed identifier that names this network among the others.
        /// </summary>
        public string Identifier { get { return "Null"; } }

        #endregion

        #region Constructors.

        public NullAdNetwork() { }


        #endregion

        #region IAdNetworkInit implementation.

        /// <summary>
        /// Any parameters are ignored, and no setup is needed before the other calls.
        /// </summary>
        public void Init(params object[] parameters) { }

        #endregion

        #region IBannerAd Implementation.

        /// <summary>
        /// Neither banner event is ever raised by this class, so banner subscribers never hear from
        /// it.
        /// </summary>
        public event Action<string> OnBannerAdError;
        public event Action<string> OnBannerAdLoaded;

        public void DestroyBannerAd() { }

        public void HideBannerAd() { }

        /// <summary>
        /// Always false, even after ShowBannerAd, because nothing is ever loaded.
        /// </summary>
        public bool IsBannerAdAvailable()
        {
            return false;
        }

        public void ShowBannerAd() { }

        #endregion

        #region IInterstitialAd implementation.

        /// <summary>
        /// Only FetchFailed and ShowFailed are raised here, so Available, Show and Hide subscribers
        /// never run.
        /// </summary>
        public event Action<string> OnInterstitialAdAvailable;
        public event Action<string> OnInterstitialAdFetchFailed;
        public event Action<string> OnInterstitialAdHide;
        public event Action<string> OnInterstitialAdShow;
        public event Action<string> OnInterstitialAdShowFailed;

        public bool IsInterstitialAdAvailable()
        {
            return false;
        }

        public bool IsInterstitialAdAvailable(string tag)
        {
            return false;
        }

        public void PreloadInterstitialAd()
        {
            PreloadInterstitialAd(string.Empty);
        }

        /// <summary>
        /// The tag is ignored. The failure is raised synchronously inside this call, before it
        /// returns, and only when there is at least one subscriber.
        /// </summary>
        public void PreloadInterstitialAd(string tag)
        {
            if (OnInterstitialAdFetchFailed != null)
                OnInterstitialAdFetchFailed("NullAdNetwork");
        }

        public void ShowInterstitialAd()
        {
            ShowInterstitialAd(string.Empty);
        }

        /// <summary>
        /// No ad is shown. Subscribers get ShowFailed right away, within this call.
        /// </summary>
        public void ShowInterstitialAd(string tag)
        {
            if (OnInterstitialAdShowFailed != null)
                OnInterstitialAdShowFailed("NullAdNetwork");
        }

        #endregion

        #region IRewardedVideoAd implementation.

        public event Action<string> OnRewardedVideoAdAvailable;
        public event Action<string> OnRewardedVideoAdFetchFailed;
        public event Action<string> OnRewardedVideoAdHide;
        /// <summary>
        /// Never raised, so a caller that waits for this event to grant a reward never grants it
        /// through this network.
        /// </summary>
        public event Action<string> OnRewardedVideoAdResultComplete;
        public event Action<string> OnRewardedVideoAdShow;
        public event Action<string> OnRewardedVideoAdShowFailed;

        public bool IsRewardedVideoAvailable()
        {
            return false;
        }

        public bool IsRewardedVideoAvailable(string tag)
        {
            return false;
        }

        public void PreloadRewardedVideoAd()
        {
            PreloadRewardedVideoAd(string.Empty);
        }

        /// <summary>
        /// The tag is ignored, and fetching always fails.
        /// </summary>
        public void PreloadRewardedVideoAd(string tag)
        {
            if (OnRewardedVideoAdFetchFailed != null)
                OnRewardedVideoAdFetchFailed("NullAdNetwork");
        }

        public void ShowRewardedVideoAds()
        {
            ShowRewardedVideoAds(string.Empty);
        }
        /// <summary>
        /// Always raises ShowFailed and never ResultComplete.
        /// </summary>
        public void ShowRewardedVideoAds(string tag)
        {
            if (OnRewardedVideoAdShowFailed != null)
                OnRewardedVideoAdShowFailed("NullAdNetwork");
        }

        #endregion
    }
}
