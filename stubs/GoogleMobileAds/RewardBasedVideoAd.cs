// Stands in for Google Mobile Ads, an ad service: a rewarded video loads unless the device is
// offline or the ad unit id is not an AdMob id, and a shown video plays straight through.
using System;
using System.Text.RegularExpressions;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }
            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) { return this; }
            public Builder AddExtra(string key, string value) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs { }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        bool loaded;

        RewardBasedVideoAd() { Host.Resetting += () => loaded = false; }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>
        /// LoadAd decides at once and raises OnAdLoaded or OnAdFailedToLoad before it returns,
        /// whereas the SDK loads over the network and raises these events later.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            string error = null;
            if (Application.internetReachability == NetworkReachability.NotReachable)
                error = "Network Error";
            else if (adUnitId == null || !Regex.IsMatch(adUnitId, @"^ca-app-pub-\d+/\d+$"))
                error = "Invalid ad unit id: " + adUnitId;
            loaded = error == null;
            if (error != null)
            {
                if (OnAdFailedToLoad != null)
                    OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = error });
            }
            else if (OnAdLoaded != null)
            {
                OnAdLoaded(this, EventArgs.Empty);
            }
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
            // Every shown video pays a reward of 1 here; in the SDK a user who closes the video
            // early gets none.
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "reward", Amount = 1 });
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }
}
