using System;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;

/// <summary>
/// Survives scene loads and routes one rewarded video at a time to the caller's callbacks through
/// static fields.
/// </summary>
public class VideoAdHandler : MonoBehaviour
{
    public static VideoAdHandler Instance;
    private static Action callBack;
    private static Action failedCallback;
    private static Action startCallback;

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// If no ad is loaded, cb is dropped and a load is requested, once the mediation handler
    /// exists; the caller has to retry.
    /// </summary>
    public void ShowRewardVideo(Action cb)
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
    public void ShowRewardVideo(Action onComplete, Action onFail, Action onStart = null)
    {
        if (IsRewardedVideoAvailable())
        {
            callBack = onComplete;
            failedCallback = onFail;

            // Handlers are added on every show and removed in OnVideoClosed, so each show
            // subscribes them exactly once.
            CG_MediationHandler.Instance.rewardBasedVideo.OnAdRewarded += OnVideoCompleted;
            CG_MediationHandler.Instance.rewardBasedVideo.OnAdClosed += OnVideoClosed;

            CG_MediationHandler.Instance.ShowRewardBasedVideo();
            if (onStart != null)
                startCallback = onStart;
        }
        else if (CG_MediationHandler.Instance != null)
        {
            //If not available, request new one.
            CG_MediationHandler.Instance.RequestRewardBasedVideo();
        }
    }

    private void OnVideoClosed(object sender, EventArgs args)
    {
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdRewarded -= OnVideoCompleted;
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdClosed -= OnVideoClosed;
        // Starts loading the next video as soon as this one closes, so IsRewardedVideoAvailable
        // can become true again.
        CG_MediationHandler.Instance.RequestRewardBasedVideo();
        // A video closed before its reward fails; after a reward the callbacks are already cleared.
        OnVideoFailed(null);

        Debug.Log("VideAdhandler: -OnVideoCompleted");
    }

    private void OnStartCallback(string value)
    {
        if (startCallback != null)
            startCallback();
        startCallback = null;
    }

    /// <summary>
    /// Clears all callbacks after running, so a reward can't be paid out twice for one show.
    /// </summary>
    private void OnVideoCompleted(object sender, Reward args)
    {
        //Called only if the user received a reward 

        if (callBack != null)
            callBack();
        callBack = null;
        failedCallback = null;
        startCallback = null;
    }

    void OnVideoFailed(string name)
    {
        if (failedCallback != null)
            failedCallback();
        callBack = null;
        failedCallback = null;
        startCallback = null;
    }


    /// <summary>
    /// Returns false when the mediation handler doesn't exist yet.
    /// </summary>
    public bool IsRewardedVideoAvailable()
    {
        {
            bool isAvailable = false;
            if (CG_MediationHandler.Instance != null) { isAvailable = CG_MediationHandler.Instance.rewardBasedVideo.IsLoaded(); }
            return isAvailable;
        }      
    }
}
