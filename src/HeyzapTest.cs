/*
 * A Unity test screen for the Heyzap handler. Start wires each assigned button to a direct call on
 * HeyzapHandler.Instance and hooks a logging lambda to every handler event it names. Each event or
 * availability result becomes a text label through PrintMessage. PrintMessage draws labels from a
 * pool built in Awake, shows them under _contentParent and recycles the oldest once _limit are
 * visible. The handler instance must exist by the time Start runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HeyzapTest : MonoBehaviour
{
    /// <summary>
    /// Spare labels made beyond _limit. PrintMessage takes a label from the pool before returning
    /// the oldest one, so the pool needs at least one spare when the visible list is full.
    /// </summary>
    private const int _limitOverflowSafe = 5;

    [SerializeField] private GameObject _labelPrefab;
    [SerializeField] private Transform _contentParent;

    [SerializeField] private Button _showInterstitialButton;
    [SerializeField] private Button _showRewardedVideoButton;
    [SerializeField] private Button _showBannerButton;
    [SerializeField] private Button _hideBannerButton;

    [SerializeField] private Button _preloadInterstitialButton;
    [SerializeField] private Button _preloadRewardedVideoButton;

    [SerializeField] private Button _isInterstitialAvailableButton;
    [SerializeField] private Button _isRewardedVideoAvailablelButton;

    /// <summary>
    /// Most labels visible at once; with the default 20, Awake creates 25 labels. It must be at
    /// least 1, because at 0 the first message would try to recycle from an empty _available.
    /// </summary>
    [SerializeField] private int _limit = 20;

    /// <summary>
    /// Inactive labels waiting under this object.
    /// </summary>
    private Queue<GameObject> _pool = new Queue<GameObject>();
    /// <summary>
    /// Visible labels under _contentParent, oldest at the head, which PrintMessage recycles first.
    /// </summary>
    private Queue<GameObject> _available = new Queue<GameObject>();

    void Awake()
    {
        if (_labelPrefab == null)
        {
            throw new System.NullReferenceException("labelPrefab");
        }

        // Labels start inactive and parented here. Local scale is reset after SetParent because
        // reparenting keeps world scale, and the prefab must carry a RectTransform for that step.
        for (int i = 0; i < _limit + _limitOverflowSafe; i++)
        {
            GameObject gm = Instantiate(_labelPrefab);
            gm.SetActive(false);
            gm.transform.SetParent(transform);
            gm.GetComponent<RectTransform>().localScale = Vector3.one;
            _pool.Enqueue(gm);
        }
    }

    void Start()
    {
        if (_showInterstitialButton != null)
        {
            _showInterstitialButton.onClick.AddListener(ShowInterstitial);
        }

        if (_showRewardedVideoButton != null)
        {
            _showRewardedVideoButton.onClick.AddListener(ShowRewardedVideo);
        }

        if (_showBannerButton != null)
        {

            _showBannerButton.onClick.AddListener(ShowBanner);
        }

        if (_hideBannerButton != null)
        {
            _hideBannerButton.onClick.AddListener(HideBanner);
        }

        if (_preloadInterstitialButton != null)
        {
            _preloadInterstitialButton.onClick.AddListener(PreloadInterstitial);
        }

        if (_preloadRewardedVideoButton != null)
        {
            _preloadRewardedVideoButton.onClick.AddListener(PreloadRewardedVideo);
        }

        if (_isInterstitialAvailableButton != null)
        {
            _isInterstitialAvailableButton.onClick.AddListener(IsInterstitialAvailable);
        }

        if (_isRewardedVideoAvailablelButton != null)
        {
            _isRewardedVideoAvailablelButton.onClick.AddListener(IsRewardedVideoAvailable);
        }

        // Instance is used without a null check, so the handler must already exist when Start
        // runs.
        HeyzapHandler handler = HeyzapHandler.Instance;
        handler.OnInterstitialAdShow += (adTag) =>
        {
            PrintMessage("Show InterstitialAd with ad tag : " + adTag);
        };

        handler.OnRewardedVideoAdShow += (adTag) =>
        {
            PrintMessage("Show RewardedVideoAd with ad tag : " + adTag);
        };

        handler.OnInterstitialAdShowFailed += (adTag) =>
        {
            PrintMessage("Show Failed InterstitialAd with ad tag : " + adTag);
        };

        handler.OnRewardedVideoAdShowFailed += (adTag) =>
        {
            PrintMessage("Show Failed RewardedVideoAd with ad tag : " + adTag);
        };

        handler.OnInterstitialAdFetchFailed += (adTag) =>
        {
            PrintMessage("Fetch Failed InterstitialAd with ad tag : " + adTag);
        };

        handler.OnRewardedVideoAdFetchFailed += (adTag) =>
        {
            PrintMessage("Fetch Failed RewardedVideoAd with ad tag : " + adTag);
        };

        handler.OnRewardedVideoAdResultComplete += (adTag) =>
        {
            PrintMessage("Result Complete RewardedVideoAd with ad tag : " + adTag);
        };

        // Unlike HeyzapAdNetwork, this screen also reports the incomplete rewarded-video result.
        handler.OnRewardedVideoAdResultIncomplete += (adTag) =>
        {
            PrintMessage("Result Incomplete RewardedVideoAd with ad tag : " + adTag);
        };

        handler.OnInterstitialAdAvailable += (adTag) =>
        {
            PrintMessage("Preloaded InterstitialAd with ad tag : " + adTag);
        };

        handler.OnRewardedVideoAdAvailable += (adTag) =>
        {
            PrintMessage("Preloaded RewardedVideoAd with ad tag : " + adTag);
        };

        handler.OnBannerAdError += (mssg) =>
        {
            PrintMessage("Error BannerAd with ad tag : " + mssg);
        };

        handler.OnBannerAdLoaded += (mssg) =>
        {
            PrintMessage("Loaded BannerAd with ad tag : " + mssg);
        };
    }

    /// <summary>
    /// Removes the same method groups added in Start, with the same null checks for unassigned
    /// buttons.
    /// </summary>
    private void OnDestroy()
    {
        if (_showInterstitialButton != null)
        {
            _showInterstitialButton.onClick.RemoveListener(ShowInterstitial);
        }

        if (_showRewardedVideoButton != null)
        {
            _showRewardedVideoButton.onClick.RemoveListener(ShowRewardedVideo);
        }

        if (_showBannerButton != null)
        {

            _showBannerButton.onClick.RemoveListener(ShowBanner);
        }

        if (_hideBannerButton != null)
        {
            _hideBannerButton.onClick.RemoveListener(HideBanner);
        }

        if (_preloadInterstitialButton != null)
        {
            _preloadInterstitialButton.onClick.RemoveListener(PreloadInterstitial);
        }

        if (_preloadRewardedVideoButton != null)
        {
            _preloadRewardedVideoButton.onClick.RemoveListener(PreloadRewardedVideo);
        }

        if (_isInterstitialAvailableButton != null)
        {
            _isInterstitialAvailableButton.onClick.RemoveListener(IsInterstitialAvailable);
        }

        if (_isRewardedVideoAvailablelButton != null)
        {
            _isRewardedVideoAvailablelButton.onClick.RemoveListener(IsRewardedVideoAvailable);
        }
    }

    /// <summary>
    /// With _limit 20 and 25 pooled labels, the first 20 messages leave 5 in the pool. The 21st
    /// takes one (4 left), finds 20 visible, returns the oldest (5 left) and shows the new one.
    /// From then on the screen stays at 20 and the pool at 5. A null message is ignored and uses no
    /// label.
    /// </summary>
    private void PrintMessage(string message)
    {
        if (message == null) return;

        GameObject gm = null;

        if (_pool.Count > 0)
        {
            gm = _pool.Dequeue();
        }

        if (_available.Count >= _limit)
        {
            GameObject oldestLabel = _available.Dequeue();
            oldestLabel.SetActive(false);
            oldestLabel.transform.SetParent(transform);
            _pool.Enqueue(oldestLabel);
        }

        if (gm != null)
        {
            // A label without a Text component is still shown, with whatever text the prefab had.
            Text text = gm.GetComponent<Text>();
            if (text != null)
            {
                text.text = message;
            }

            gm.SetActive(true);
            // The label moves under _contentParent only here; recycling moves it back under this
            // object.
            gm.transform.SetParent(_contentParent);
            _available.Enqueue(gm);
        }
    }

    /// <summary>
    /// These buttons call the handler directly, bypassing HeyzapAdNetwork and its null guard, and
    /// always use the untagged overloads.
    /// </summary>
    public void ShowInterstitial()
    {
        HeyzapHandler.Instance.ShowInterstitialAd();
    }

    public void ShowRewardedVideo()
    {
        HeyzapHandler.Instance.ShowRewardedVideoAds();
    }

    public void ShowBanner()
    {
        HeyzapHandler.Instance.ShowBannerAd(HeyzapHandler.BannerPosition.Top);
    }

    public void HideBanner()
    {
        HeyzapHandler.Instance.HideBannerAd();
    }

    public void PreloadInterstitial()
    {
        HeyzapHandler.Instance.PreloadInterstitialAd();
    }

    public void PreloadRewardedVideo()
    {
        HeyzapHandler.Instance.PreloadRewardedVideoAd();
    }

    /// <summary>
    /// The result goes through PrintMessage, so it takes a label and joins the event log like any
    /// handler event.
    /// </summary>
    public void IsInterstitialAvailable()
    {
        bool available = HeyzapHandler.Instance.IsInterstitialAvailable();
        PrintMessage("IsInterstitialAvailable : " + available);
    }

    public void IsRewardedVideoAvailable()
    {
        bool available = HeyzapHandler.Instance.IsRewardedVideoAvailable();
        PrintMessage("IsRewardedVideoAvailable : " + available);
    }
}
