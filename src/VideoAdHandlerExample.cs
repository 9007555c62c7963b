using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Static variant of VideoAdHandler whose three-argument show does nothing while no ad is loaded.
/// </summary>
public class VideoAdHandlerExample : MonoBehaviour
{
	private static Action callBack;
	private static Action failedCallback;
	private static Action startCallback;
    public static void ShowRewardVideo(Action cb)
	{
        if (IsRewardedVideoAvailable())
        {
            ShowRewardVideo(cb, null, null);
        }
        else if (CG_MediationHandler.Instance != null)
        {
            //If not available, we just request new one
            CG_MediationHandler.Instance.RequestRewardBasedVideo();
        }
    }

    /// <summary>
    /// Shows the rewarded video
    /// </summary>
    /// <param name="onComplete">On Complete Event</param>
    /// <param name="onFail">On Fail Event</param>
    /// <param name="onStart">On Start Event</param>
    public static void ShowRewardVideo(Action onComplete, Action onFail, Action onStart = null)
	{
        if (!IsRewardedVideoAvailable()) return;
        callBack = onComplete;
        failedCallback = onFail;
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdRewarded += OnVideoCompleted;
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdClosed += OnVideoClosed;

        CG_MediationHandler.Instance.ShowRewardBasedVideo();


        if (onStart != null)
			startCallback = onStart;
	}

    /// <summary>
    /// Unlike VideoAdHandler, this doesn't request a new video after the ad closes.
    /// </summary>
    private static void OnVideoClosed(object sender, EventArgs args)
    {
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdRewarded -= OnVideoCompleted;
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdClosed -= OnVideoClosed;
        // A video closed before its reward fails; after a reward the callbacks are already cleared.
        OnVideoFailed(null);

        Debug.Log("VideAdhandler: -OnVideoCompleted");
    }

    static void OnStartCallback(string value)
	{
		if (startCallback != null)
			startCallback();
		startCallback = null;
	}

    /// <summary>
    /// The callbacks are cleared after use, so only the first reward event runs onComplete.
    /// </summary>
    private static void OnVideoCompleted(object sender, Reward args)
	{
		//Called only if the user received a reward 

		if (callBack != null)
			callBack();
		callBack = null;
		failedCallback = null;
		startCallback = null;
	}

	static void OnVideoFailed(string name)
	{
		if (failedCallback != null)
			failedCallback();
		callBack = null;
		failedCallback = null;
		startCallback = null;
	}


    public static bool IsRewardedVideoAvailable()
	{
        {
            bool isAvailable = false;
            if (CG_MediationHandler.Instance != null) { isAvailable = CG_MediationHandler.Instance.rewardBasedVideo.IsLoaded(); }
            return isAvailable;
        }
    }
}
