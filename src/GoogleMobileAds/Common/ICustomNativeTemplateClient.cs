using System.Collections.Generic;


namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Image and text lookups take asset keys. GetAvailableAssetNames lists only image keys and is
    /// not an Android method. RecordImpression and PerformClick report user-facing events for this
    /// ad.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Gets the template identifier.
        /// </summary>
        /// <returns>The template identifier.</returns>
        string GetTemplateId();

        /// Gets the image ByteArray corresponding to the given key.
        /// <returns>The image ByteArray corresponding to the given key.</returns>
        /// <param name="key">Key.</param>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Gets the available asset key names corresponding to images.
        /// This is not an Android method.
        /// </summary>
        /// <returns>The available asset names.</returns>
        List<string> GetAvailableAssetNames();

        /// Gets the text corresponding to the given key.
        /// <returns>The response.</returns>
        /// <param name="key">Key.</param>
        string GetText(string key);

        /// Performs the click action.
        /// <param name="assetName">Asset name.</param>
        void PerformClick(string assetName);

        /// <summary>
        /// Records the impression.
        /// </summary>
        void RecordImpression();
    }
}
