/*
 * Sets up Google Mobile Ads and manages one rewarded video, reporting each attempt through
 * OnRewardedVideoCompleted. Start picks the app settings that match useTest, initializes the SDK
 * with their app id, subscribes to the rewarded video events and requests a first video.
 * RequestRewardedVideo(true) shows a loaded video at once, or waits up to loadingWaitingTime
 * seconds for one to load. The callback gets true when the reward arrives and false on a failed
 * load, on a timeout, or on a close before any reward. rewardedTrue links the rewarded and closed
 * handlers and is cleared for each request.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MobileAds_Manager : MonoBehaviour
{
    [HeaderAttribute("Info")]
    public List<MobileAdInfo> appsInfo;
    public bool useTest;
    private MobileAdInfo current;
    private bool showRewardedVideoAdAfterLoad;
    private RewardBasedVideoAd rewardBasedVideo;

    [HideInInspector]
    public bool rewardedIsLoaded;
    public System.Action<bool> OnRewardedVideoCompleted;
    private bool rewardedTrue;

    [HeaderAttribute("AdRequest Options:")]
    public List<string> testDevicesIDs;

    [HeaderAttribute("Rewarded Video")]
    public float loadingWaitingTime = 5f;

    public bool childDirectedTreatment = true;

    public ContentRating rating = ContentRating.G;

    private void Start()
    {
        Initialize();
        Initialize_RewardedVideo();
    }

    public void Initialize()
    {
        // The first matching entry wins, and only the Android and AndroidTest targets are checked.
        for (int i = 0; i < appsInfo.Count; i++)
        {
            if (appsInfo[i].target == MobileAdInfo.Target.Android && useTest == false)
            {
                current = appsInfo[i];
                break;
            }
            else if (appsInfo[i].target == MobileAdInfo.Target.AndroidTest && useTest == true)
            {
                current = appsInfo[i];
                break;
            }
        }
        // With no match, a new MobileAdInfo with its default field values is used, so current is
        // never null below.
        if (current == null) { current = new MobileAdInfo(); }

        MobileAds.Initialize(current.AppId);
    }

    private void Initialize_RewardedVideo()
    {
        if (rewardBasedVideo == null)
            rewardBasedVideo = RewardBasedVideoAd.Instance;

        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        RequestRewardedVideo();
    }

    public void RequestRewardedVideo(bool showAfterLoad = false)
    {
        // Cleared so that a close without a reward for this request reports false.
        rewardedTrue = false;
        // A video that is already loaded is not requested again; with showAfterLoad it is shown
        // right away.
        if (IsRewardedLoaded())
        {
            if (showAfterLoad)
                ShowRewarded();

            return;
        }

        // StartCoroutine needs an active GameObject, so the object is activated before the
        // coroutine may start. It starts before the load, so a failed load can stop it.
        gameObject.SetActive(true);
        if (showAfterLoad)
            StartCoroutine("ShowRewarded_Coroutine");
        // The load result arrives through the handlers subscribed in Initialize_RewardedVideo.
        rewardBasedVideo.LoadAd(GetAdRequest(), current.RewardedId);
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        rewardedIsLoaded = true;
        print("[MobileAds_Manager] HandleRewardBasedVideoLoaded event received");
        if (showRewardedVideoAdAfterLoad)
            ShowRewarded();
    }

    public bool IsRewardedLoaded()
    {
        if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded()) return true;
        return false;
    }

    /// <summary>
    /// Checks once per frame, adding up Time.deltaTime, and shows the video as soon as it is
    /// loaded. For example, with loadingWaitingTime 5 at about 60 frames a second, it gives up
    /// after roughly 300 frames and reports false.
    /// </summary>
    private IEnumerator ShowRewarded_Coroutine()
    {
        float currentPassedTime = 0f;
        WaitForEndOfFrame wfeof = new WaitForEndOfFrame();
        while (currentPassedTime < loadingWaitingTime)
        {
            yield return wfeof;
            currentPassedTime += Time.deltaTime;
            if (IsRewardedLoaded())
            {
                rewardBasedVideo.Show();
                StopCoroutine("ShowRewarded_Coroutine");
                yield break;
            }
        }

        // Can't load.
        if (OnRewardedVideoCompleted != null)
        {
            OnRewardedVideoCompleted(false);
        }
    }

    /// <summary>
    /// Does nothing when no video is loaded, and no callback is raised.
    /// </summary>
    public void ShowRewarded()
    {
        if (IsRewardedLoaded())
        {
            rewardBasedVideo.Show();
        }
    }

    /// <summary>
    /// A failed load reports false so the listener can stop waiting for a video, and ends the wait
    /// for a load.
    /// </summary>
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        StopCoroutine("ShowRewarded_Coroutine");
        print("[MobileAds_Manager] HandleRewardBasedVideoFailedToLoad event received with message: "
                            + args.Message);

        if (OnRewardedVideoCompleted != null)
        {
            OnRewardedVideoCompleted(false);
        }
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        print("[MobileAds_Manager] HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        print("[MobileAds_Manager] HandleRewardBasedVideoStarted event received");
    }

    /// <summary>
    /// A reward earlier in this request sets rewardedTrue, so only a close without a reward reports
    /// false here.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        if (!rewardedTrue)
        {
            if (OnRewardedVideoCompleted != null)
            {
                OnRewardedVideoCompleted(false);
            }
        }
        print("[MobileAds_Manager] HandleRewardBasedVideoClosed event received");
    }

    /// <summary>
    /// Reports success first; the reward type and amount are only printed.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        rewardedTrue = true;
        if (OnRewardedVideoCompleted != null)
        {
            OnRewardedVideoCompleted(true);
        }
        string type = args.Type;
        double amount = args.Amount;
        print(
            "[MobileAds_Manager] HandleRewardBasedVideoRewarded event received for "
                        + amount.ToString() + " " + type);
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        print("[MobileAds_Manager] HandleRewardBasedVideoLeftApplication event received");
    }

    void UnSubscribe_Rewarded()
    {
        // There is nothing to detach if the rewarded video was never set up.
        if (rewardBasedVideo == null) { return; }

        rewardBasedVideo.OnAdLoaded -= HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening -= HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted -= HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication -= HandleRewardBasedVideoLeftApplication;
    }

    /// <summary>
    /// Builds a new request for each load, and lowercases each test device id before adding it.
    /// </summary>
    AdRequest GetAdRequest()
    {
        // NOTE: It is recommended to only request one ad per AdRequest object.
        AdRequest.Builder builder = new AdRequest.Builder();

        for (int i = 0; i < testDevicesIDs.Count; i++)
        {
            builder.AddTestDevice(testDevicesIDs[i].ToLower());
        }

        builder.TagForChildDirectedTreatment(childDirectedTreatment);
        // NONE leaves the rating extra out; any other value sends the enum name, such as PG.
        if (rating != ContentRating.NONE)
        {
            builder.AddExtra("max_ad_content_rating", rating.ToString());
        }

        return builder.Build();
    }

    /// <summary>
    /// Detaches from the shared RewardBasedVideoAd.Instance so its events no longer call into this
    /// destroyed component.
    /// </summary>
    void OnDestroy()
    {
        UnSubscribe_Rewarded();

    }
    /// <summary>
    /// Maximum ad content rating sent with each request.
    /// </summary>
    public enum ContentRating
    {
        NONE, G, PG, T, MA
    }

}
