namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Native ad types.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// The sole member, so its underlying value is 0.
        /// </summary>
        CustomTemplate,  // The CustomTemplateAd class.
    }
}
