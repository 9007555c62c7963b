/*
 * Links rewarded-video ad state to UnityEvents. Enabling the component requests a video, and
 * Update polls availability each frame and raises OnAvailable when it turns true. ShowRewardedAd
 * plays the video and passes a callback that raises OnComplete.
 */
using UnityEngine;
using UnityEngine.Events;

public class VideoAdsManager : MonoBehaviour
{
    public UnityEvent OnComplete;
    public UnityEvent OnNotReady;
    public UnityEvent OnAvailable;
    /// <summary>
    /// Availability from the previous poll; it is reset on enable so that an already available
    /// video fires OnAvailable again.
    /// </summary>
    bool wasAvailable;

    void OnEnable()
    {
        wasAvailable = false;
        CG_MediationHandler.Instance.RequestRewardBasedVideo();
    }

    void Update()
    {
        bool available = VideoAdHandler.Instance.IsRewardedVideoAvailable();
        // OnAvailable fires once for each false-to-true change, not every frame while a video
        // stays available.
        if (available && !wasAvailable) RewardedVideoAdAvailable("");
        wasAvailable = available;
    }

    public void ShowRewardedAd()
    {
        Debug.Log("RewardAd - ShowRewardedAd - Begin");
        if (!VideoAdHandler.Instance.IsRewardedVideoAvailable()) RewardedVideoAdShowFailed("");
        // The lambda handed to ShowRewardVideo is the route by which OnComplete gets invoked.
        VideoAdHandler.Instance.ShowRewardVideo(() => RewardedVideoAdResultComplete(""));
    }

    /// <summary>
    /// These handlers are reached from Update and ShowRewardedAd through VideoAdHandler.
    /// </summary>
    void RewardedVideoAdResultComplete(string adTag)
    {
        Debug.Log("RewardAd - RewardedVideoAdResultComplete - adTag " + adTag);

        OnComplete.Invoke();
    }

    void RewardedVideoAdResultIncomplete(string adTag)
    {
        Debug.Log("RewardAd - RewardedVideoAdResultIncomplete - adTag " + adTag);

        OnNotReady.Invoke();
    }

    void RewardedVideoAdAvailable(string adTag)
    {
        Debug.Log("RewardAd - RewardedVideoAdAvailable - adTag " + adTag);

        OnAvailable.Invoke();
    }

    void RewardedVideoAdFetchFailed(string adTag)
    {
        Debug.Log("RewardAd - RewardedVideoAdFetchFailed - adTag " + adTag);

        OnNotReady.Invoke();
    }

    void RewardedVideoAdShowFailed(string adTag)
    {
        Debug.Log("RewardAd - RewardedVideoAdShowFailed - adTag " + adTag);

        OnNotReady.Invoke();
    }


}
