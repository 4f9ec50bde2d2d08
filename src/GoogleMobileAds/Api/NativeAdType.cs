namespace GoogleMobileAds.Api
{
    // Native ad types.
    public enum NativeAdType
    {
        /// <summary>
        /// The only type defined; it pairs with the custom template event on IAdLoaderClient.
        /// </summary>
        CustomTemplate
    }
} // namespace GoogleMobileAds.Api
