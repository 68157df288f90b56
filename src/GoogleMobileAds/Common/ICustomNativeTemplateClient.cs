using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Assets are addressed by string key. The names from GetAvailableAssetNames are the keys for
    /// GetText and GetImageByteArray.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        // The template id of this ad.
        string GetTemplateId();

        // Returns an Image asset with the given key.
        byte[] GetImageByteArray(string key);

        // Returns available asset names for image and string type.
        List<string> GetAvailableAssetNames();

        // Returns a string asset with the given key.
        string GetText(string key);

        //  Performs a click on the view with the corresponding asset.
        void PerformClick(string assetName);

        // Records an impression with the given ad.
        void RecordImpression();
    }
}
