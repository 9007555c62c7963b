// Stand-in for the Heyzap ads SDK (namespace Heyzap): an ad service with nothing paid and no network. A fetch
// makes the tag's ad available at once; a show uses it up and reports "show", the incentivized result, then
// "hide" to the ad-display listener, or "failed" when nothing was fetched. A banner reports "loaded".
using System.Collections.Generic;
using UnityEngine;

namespace Heyzap
{
    public class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public static void Start(string publisher_id, int options) => Debug.Log("Heyzap: started for " + publisher_id);
    }

    public class HZShowOptions
    {
        public string Tag = HZAds.DefaultTag;
    }

    public class HZIncentivizedShowOptions : HZShowOptions { }

    public class HZBannerShowOptions : HZShowOptions
    {
        public const string POSITION_TOP = "top";
        public const string POSITION_BOTTOM = "bottom";
        public string Position = POSITION_BOTTOM;
    }

    /// <summary>The fetched tags of one ad type and its listener; shared by the ad classes below.</summary>
    internal class HZAds
    {
        public const string DefaultTag = "default";
        private readonly HashSet<string> fetched = new HashSet<string>();
        public System.Action<string, string> listener;

        public void Report(string state, string tag) => listener?.Invoke(state, tag);

        public void Fetch(string tag)
        {
            fetched.Add(tag);
            Report("available", tag);
        }

        public bool IsAvailable(string tag) => fetched.Contains(tag);

        public void Show(string tag, string result)
        {
            if (!fetched.Remove(tag))
            {
                Report("failed", tag);
                return;
            }
            Debug.Log("Heyzap: showing ad " + tag);
            Report("show", tag);
            if (result != null) Report(result, tag);
            Report("hide", tag);
        }
    }

    public class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        private static readonly HZAds ads = new HZAds();

        public static void SetDisplayListener(AdDisplayListener listener) => ads.listener = (s, t) => listener(s, t);
        public static void Fetch() => Fetch(HZAds.DefaultTag);
        public static void Fetch(string tag) => ads.Fetch(tag);
        public static bool IsAvailable() => IsAvailable(HZAds.DefaultTag);
        public static bool IsAvailable(string tag) => ads.IsAvailable(tag);
        public static void Show() => ShowWithOptions(new HZShowOptions());
        public static void ShowWithOptions(HZShowOptions options) => ads.Show(options.Tag, null);
    }

    public class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        private static readonly HZAds ads = new HZAds();

        public static void SetDisplayListener(AdDisplayListener listener) => ads.listener = (s, t) => listener(s, t);
        public static void Fetch() => Fetch(HZAds.DefaultTag);
        public static void Fetch(string tag) => ads.Fetch(tag);
        public static bool IsAvailable() => IsAvailable(HZAds.DefaultTag);
        public static bool IsAvailable(string tag) => ads.IsAvailable(tag);
        public static void Show() => ShowWithOptions(new HZIncentivizedShowOptions());
        /// <summary>The stand-in's viewer always watches to the end.</summary>
        public static void ShowWithOptions(HZIncentivizedShowOptions options) => ads.Show(options.Tag, "incentivized_result_complete");
    }

    public class HZBannerAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        private static readonly HZAds ads = new HZAds();

        public static void SetDisplayListener(AdDisplayListener listener) => ads.listener = (s, t) => listener(s, t);
        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            Debug.Log("Heyzap: banner at " + options.Position);
            ads.Report("loaded", options.Tag);
        }
        public static void Hide() => Debug.Log("Heyzap: banner hidden");
        public static void Destroy() => Debug.Log("Heyzap: banner destroyed");
    }
}
