namespace GoogleMobileAds.Api
{
    /// <summary>
    /// NativeAdType specifies the native ad types supported.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// CustomTemplate is the only type, value 0.
        /// </summary>
        CustomTemplate = 0,
    }
}
