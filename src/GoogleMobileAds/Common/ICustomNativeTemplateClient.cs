using System.Collections.Generic;
namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Interface for a NativeAppInstallAd Client. Any concrete
    /// implementations of this interface should support all of the methods
    /// outlined in this interface.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        //
        // Summary:
        //     Id of the ad's CustomTemplate.
        string GetTemplateId();
        //
        // Summary:
        //     Gets the image for the given asset asynchrouously. This should be called
        //     for image assets.
        byte[] GetImageByteArray(string key);
        //
        // Summary:
        //     Get list of all available assetsk
        List<string> GetAvailableAssetNames();
        //
        // Summary:
        //     Gets the text info corresponding to the key.
        string GetText(string key);
        //
        // Summary:
        //     Performs the click corresponding to the assetName provided asynchronously.
        void PerformClick(string assetName);
        //
        // Summary:
        //     Reports that the ad has been displayed.
        void RecordImpression();
    }
}
