/*
 * Implements the ad handler interfaces without showing ads: the identifier is "Null", the shown
 * code never raises the declared events, the banner and preload calls do nothing, and each show
 * call invokes the closed callback and then the failed callback straight away.
 */
namespace WelbeVel.Ads.Api
{
public class NullAdHandler : IAdHandler, IBannerAdEvents, IInterstitialAdEvents, IRewardedVideoAdEvents
{
	public string Identifier { get { return "Null"; } }

	public event System.Action<string> OnBannerAdLoaded;
	public event System.Action<string> OnBannerAdError;

	public event System.Action<string> OnInterstitialAdAvailable;
	public event System.Action<string> OnInterstitialAdShow;
	public event System.Action<string> OnInterstitialAdHide;
	public event System.Action<string> OnInterstitialAdShowFailed;
	public event System.Action<string> OnInterstitialAdFetchFailed;

	public event System.Action<string> OnRewardedVideoAdAvailable;
	public event System.Action<string> OnRewardedVideoAdShow;
	public event System.Action<string> OnRewardedVideoAdHide;
	public event System.Action<string> OnRewardedVideoAdShowFailed;
	public event System.Action<string> OnRewardedVideoAdFetchFailed;
	public event System.Action<string> OnRewardedVideoAdResultComplete;


	public void ShowInterstitialAd( System.Action onClosed, System.Action onFailed )
	{
		ShowInterstitialAd( "", onClosed, onFailed );
	}

	public void ShowInterstitialAd( string tag, System.Action onClosed, System.Action onFailed )
	{
		// Both callbacks run before the call returns, closed first and then failed; a null
		// callback is skipped.
		if ( onClosed != null )
			onClosed();

		if ( onFailed != null )
			onFailed();
	}

	public void ShowRewardedVideoAd( System.Action onSucces, System.Action onClosed, System.Action onFailed )
	{
		ShowRewardedVideoAd( "", onSucces, onClosed, onFailed );
	}

	public void ShowRewardedVideoAd( string tag, System.Action onSucces, System.Action onClosed, System.Action onFailed )
	{
		// onSucces is never invoked, so a caller that grants rewards only in its success callback
		// grants nothing here.
		if ( onClosed != null )
			onClosed();

		if ( onFailed != null )
			onFailed();
	}


	public void ShowBannerAd() {}
	public void HideBannerAd() {}
	public void PreloadInterstitialAd() {}
	public void PreloadRewardedVideoAd() {}
}
}
