using System;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Interface for an AdLoader Client. Any concrete implementations
    /// for this interface should implement additional ad.Load handlers
    /// like ad.LoadUnifiedNativeAd
    /// </summary>
    public interface IAdLoaderClient
    {
        //
        // Summary:
        //     Unity Load method that triggers an adrequest to load a particular AdType.
        //     This has to be defined in the concreate implementation of this interface
        //
        // Parameters: request:
        //  Unity AdRequest.
        //
        void LoadAd(GoogleMobileAds.Api.AdRequest request);
        //
        // Summary:
        //     Event raised when the the ad failed to load.
        event EventHandler<GoogleMobileAds.Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;
        //
        // Summary:
        //     Event raised when the custom native ad is loaded.
        event EventHandler<GoogleMobileAds.Api.CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
    }
}
