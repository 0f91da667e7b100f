namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies the types of native ad formats that can be requested by <see
    /// cref="GoogleMobileAds.Api.AdLoader"/>.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// A template ad formatted with the publisher's own assets.
        /// </summary>
        CustomTemplate,
    }
}
