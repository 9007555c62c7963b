/*
 * Adapts the HeyzapHandler singleton to the ad-network interfaces from WelbeVel.Ads.Api. Nearly
 * every call first runs Check, which on its first success caches HeyzapHandler.Instance and
 * attaches wrappers that forward the handler's banner, interstitial and rewarded-video events to
 * this adapter's own events. Until then, calls do nothing and availability queries return false.
 * Each parameterless overload passes string.Empty to its tagged overload. The tagged overload
 * sends a null or empty tag to the handler's untagged method and any other tag to the tagged one.
 */
using System;
using WelbeVel.Ads.Api;

public class HeyzapAdNetwork : IAdNetwork, IAdNetworkInit, IInterstitialAd, IRewardedVideoAd, IBannerAd, IInterstitialAdEvents, IRewardedVideoAdEvents, IBannerAdEvents
{
	/// <summary>
	/// Stays null until Check sees a non-null HeyzapHandler.Instance. Nothing in this class sets it
	/// back, so once bound the adapter keeps using that handler object and Check takes its fast
	/// path.
	/// </summary>
	private HeyzapHandler _handler;

	public string Identifier { get { return "Heyzap"; } }

	/// <summary>
	/// Clears only this adapter's own events. Wrappers attached to the handler keep referencing
	/// this object for as long as the handler lives.
	/// </summary>
	~HeyzapAdNetwork()
	{
		UnSubscribeBannerEvents();
		UnSubscribeInterstitialEvents();
		UnSubscribeRewardedVideoEvents();
	}

	/// <summary>
	/// The parameters are ignored. If the handler does not exist yet, Init does nothing, and a
	/// later Init can still bind and start it.
	/// </summary>
	public void Init(params object[] parameters)
	{
		if (Check())
		{
			_handler.Init();
		}
	}

	/// <summary>
	/// These events fire only through the wrappers attached when Check first binds the handler, so
	/// subscribers hear nothing from banner activity before that.
	/// </summary>
	public event Action<string> OnBannerAdError;

	public event Action<string> OnBannerAdLoaded;

	public void DestroyBannerAd()
	{
		if (Check())
		{
			_handler.DestroyBannerAd();
		}
	}

	public void HideBannerAd()
	{
		if (Check())
		{
			_handler.HideBannerAd();
		}
	}

	/// <summary>
	/// Answers false without calling Check or asking the handler, whatever the banner's state.
	/// </summary>
	public bool IsBannerAdAvailable()
	{
		return false;
	}

	/// <summary>
	/// The position is fixed to Top, so callers of this interface cannot choose another.
	/// </summary>
	public void ShowBannerAd()
	{
		if (Check())
		{
			_handler.ShowBannerAd(HeyzapHandler.BannerPosition.Top);
		}
	}

	private void SubscribeBannerEvents()
	{
		if (Check())
		{
			// Declared before assignment, as in the other Subscribe methods.
			Action<string> onBannerError = null;
			Action<string> onBannerLoaded = null;
			// The wrappers stay attached, so every banner error and banner load after binding
			// reaches OnBannerAdError and OnBannerAdLoaded. Subscription happens only once in Check.
			onBannerError = (mssg) =>
			{
				if (OnBannerAdError != null) OnBannerAdError(mssg);
			};
			onBannerLoaded = (mssg) =>
			{
				if (OnBannerAdLoaded != null) OnBannerAdLoaded(mssg);
			};
			_handler.OnBannerAdError += onBannerError;
			_handler.OnBannerAdLoaded += onBannerLoaded;
		}
	}

	/// <summary>
	/// Nulling the events drops every outside subscriber. The wrappers on the handler stay, and
	/// their null checks turn later forwards into no-ops until someone subscribes again.
	/// </summary>
	private void UnSubscribeBannerEvents()
	{
		OnBannerAdError = null;
		OnBannerAdLoaded = null;
	}

	public event Action<string> OnInterstitialAdAvailable;

	public event Action<string> OnInterstitialAdFetchFailed;

	public event Action<string> OnInterstitialAdHide;

	public event Action<string> OnInterstitialAdShow;

	public event Action<string> OnInterstitialAdShowFailed;

	public bool IsInterstitialAdAvailable()
	{
		return IsInterstitialAdAvailable(string.Empty);
	}

	/// <summary>
	/// Example: a null or empty tag calls the handler's untagged IsInterstitialAvailable, while
	/// "menu" calls IsInterstitialAvailable("menu"). With no handler the result stays false.
	/// </summary>
	public bool IsInterstitialAdAvailable(string tag)
	{
		bool result = false;
		if (Check())
		{
			if (string.IsNullOrEmpty(tag))
			{
				result = _handler.IsInterstitialAvailable();
			}
			else
			{
                result = _handler.IsInterstitialAvailable(tag);
            }
		}
		return result;
	}

	public void PreloadInterstitialAd()
	{
		PreloadInterstitialAd(string.Empty);
	}

	/// <summary>
	/// Same tag routing as the availability check. Without a handler the preload request is dropped
	/// silently.
	/// </summary>
	public void PreloadInterstitialAd(string tag)
	{
		if (Check())
		{
			if (string.IsNullOrEmpty(tag))
			{
				_handler.PreloadInterstitialAd();
			}
			else
			{
				_handler.PreloadInterstitialAd(tag);
			}
		}
	}

	public void ShowInterstitialAd()
	{
		ShowInterstitialAd(string.Empty);
	}

	public void ShowInterstitialAd(string tag)
	{
		// This log runs before Check, so it appears even when no handler exists and nothing is
		// shown.
		UnityEngine.Debug.Log("Show Interstitial Ad");
		if (Check())
		{
			if (string.IsNullOrEmpty(tag))
			{
				_handler.ShowInterstitialAd();
				UnityEngine.Debug.Log("Show Interstitial Ad");
			}
			else
			{
				_handler.ShowInterstitialAd(tag);
			}
		}
	}

	/// <summary>
	/// As with banners, every interstitial event is forwarded, for each show or fetch.
	/// </summary>
	private void SubscribeInterstitialEvents()
	{
		if (Check())
		{
			Action<string> onInterstitialAdAvailable = null;
			Action<string> onInterstitialAdFetchFailed = null;
			Action<string> onInterstitialAdHide = null;
			Action<string> onInterstitialAdShow = null;
			Action<string> onInterstitialAdShowFailed = null;

			// Each wrapper reads the event field when the handler fires, not when it is attached.
			// Subscribers added after binding therefore still get the message, and a missing
			// subscriber is simply skipped.
			onInterstitialAdAvailable = (mssg) =>
			{
				if (OnInterstitialAdAvailable != null) OnInterstitialAdAvailable(mssg);
			};
			onInterstitialAdFetchFailed = (mssg) =>
			{
				if (OnInterstitialAdFetchFailed != null) OnInterstitialAdFetchFailed(mssg);
			};
			onInterstitialAdHide = (mssg) =>
			{
				if (OnInterstitialAdHide != null) OnInterstitialAdHide(mssg);
			};
			onInterstitialAdShow = (mssg) =>
			{
				if (OnInterstitialAdShow != null) OnInterstitialAdShow(mssg);
			};
			onInterstitialAdShowFailed = (mssg) =>
			{
				if (OnInterstitialAdShowFailed != null) OnInterstitialAdShowFailed(mssg);
			};

			_handler.OnInterstitialAdAvailable += onInterstitialAdAvailable;
			_handler.OnInterstitialAdFetchFailed += onInterstitialAdFetchFailed;
			_handler.OnInterstitialAdHide += onInterstitialAdHide;
			_handler.OnInterstitialAdShow += onInterstitialAdShow;
			_handler.OnInterstitialAdShowFailed += onInterstitialAdShowFailed;
		}
	}

	/// <summary>
	/// Like the banner version, this drops outside subscribers while the handler keeps the
	/// forwarding wrappers.
	/// </summary>
	private void UnSubscribeInterstitialEvents()
	{
		OnInterstitialAdAvailable = null;
		OnInterstitialAdFetchFailed = null;
		OnInterstitialAdHide = null;
		OnInterstitialAdShow = null;
		OnInterstitialAdShowFailed = null;
	}

	public event Action<string> OnRewardedVideoAdAvailable;

	public event Action<string> OnRewardedVideoAdFetchFailed;

	public event Action<string> OnRewardedVideoAdHide;

	public event Action<string> OnRewardedVideoAdResultComplete;

	public event Action<string> OnRewardedVideoAdShow;

	public event Action<string> OnRewardedVideoAdShowFailed;

	public bool IsRewardedVideoAvailable()
	{
		return IsRewardedVideoAvailable(string.Empty);
	}

	/// <summary>
	/// Mirrors the interstitial check: a null or empty tag goes untagged, any other tag is passed
	/// through, and false comes back when there is no handler.
	/// </summary>
	public bool IsRewardedVideoAvailable(string tag)
	{
		bool result = false;
		if (Check())
        {
			if (string.IsNullOrEmpty(tag))
			{
				result= _handler.IsRewardedVideoAvailable();
			}
			else
			{
				result = _handler.IsRewardedVideoAvailable(tag);
			}
		}
		return result;
	}

	public void PreloadRewardedVideoAd()
	{
		PreloadRewardedVideoAd(string.Empty);
	}

	public void PreloadRewardedVideoAd(string tag)
	{
		if (Check())
		{
			if (string.IsNullOrEmpty(tag))
			{
				_handler.PreloadRewardedVideoAd();
			}
			else
			{
				_handler.PreloadRewardedVideoAd(tag);
			}
		}
	}

	public void ShowRewardedVideoAds()
	{
		ShowRewardedVideoAds(string.Empty);
	}

	/// <summary>
	/// Shows through the handler with the same tag routing. What happens afterwards is reported
	/// only through the forwarded events.
	/// </summary>
	public void ShowRewardedVideoAds(string tag)
	{
		if (Check())
		{
			if (string.IsNullOrEmpty(tag))
			{
				_handler.ShowRewardedVideoAds();
			}
			else
			{
				_handler.ShowRewardedVideoAds(tag);
			}
		}
	}

	/// <summary>
	/// Same forwarding for rewarded video. The handler's incomplete result event has no
	/// counterpart here and is never forwarded.
	/// </summary>
	private void SubscribeRewardedVideoEvents()
	{
		if (Check())
		{
			Action<string> onRewardedVideoAdAvailable = null;
			Action<string> onRewardedVideoAdFetchFailed = null;
			Action<string> onRewardedVideoAdResultComplete = null;
			Action<string> onRewardedVideoAdHide = null;
			Action<string> onRewardedVideoAdShow = null;
			Action<string> onRewardedVideoAdShowFailed = null;

			onRewardedVideoAdAvailable = (mssg) =>
			{
				if (OnRewardedVideoAdAvailable != null) OnRewardedVideoAdAvailable(mssg);
			};
			onRewardedVideoAdFetchFailed = (mssg) =>
			{
				if (OnRewardedVideoAdFetchFailed != null) OnRewardedVideoAdFetchFailed(mssg);
			};
			onRewardedVideoAdHide = (mssg) =>
			{
				if (OnRewardedVideoAdHide != null) OnRewardedVideoAdHide(mssg);
			};
			onRewardedVideoAdResultComplete = (mssg) =>
			{
				if (OnRewardedVideoAdResultComplete != null) OnRewardedVideoAdResultComplete(mssg);
			};
			onRewardedVideoAdShow = (mssg) =>
			{
				if (OnRewardedVideoAdShow != null) OnRewardedVideoAdShow(mssg);
			};
			onRewardedVideoAdShowFailed = (mssg) =>
			{
				if (OnRewardedVideoAdShowFailed != null) OnRewardedVideoAdShowFailed(mssg);
			};

			_handler.OnRewardedVideoAdAvailable += onRewardedVideoAdAvailable;
			_handler.OnRewardedVideoAdFetchFailed += onRewardedVideoAdFetchFailed;
			_handler.OnRewardedVideoAdHide += onRewardedVideoAdHide;
			_handler.OnRewardedVideoAdResultComplete += onRewardedVideoAdResultComplete;
			_handler.OnRewardedVideoAdShow += onRewardedVideoAdShow;
			_handler.OnRewardedVideoAdShowFailed += onRewardedVideoAdShowFailed;
		}
	}

	/// <summary>
	/// Clears the same six events that SubscribeRewardedVideoEvents forwards to.
	/// </summary>
	private void UnSubscribeRewardedVideoEvents()
	{
		OnRewardedVideoAdShow = null;
		OnRewardedVideoAdAvailable = null;
		OnRewardedVideoAdFetchFailed = null;
		OnRewardedVideoAdHide = null;
		OnRewardedVideoAdResultComplete = null;
		OnRewardedVideoAdShowFailed = null;
	}

	/// <summary>
	/// The fast path returns true once bound. Otherwise Check reads HeyzapHandler.Instance; if that
	/// is null it returns false and leaves _handler null, so the next call tries again. _handler
	/// must be assigned before the three Subscribe calls, because each of them calls Check, which
	/// then returns true at once. If subscribing ran first, the inner Check would bind and
	/// subscribe everything itself, and the outer call would attach a second wrapper set,
	/// delivering each event twice.
	/// </summary>
	private bool Check()
	{
		if (_handler != null) return true;
		var instance = HeyzapHandler.Instance;
		bool check = instance != null;
		if (check)
		{
			_handler = instance;
			SubscribeBannerEvents();
			SubscribeInterstitialEvents();
			SubscribeRewardedVideoEvents();
		}
		return check;
	}
}
