namespace GoogleMobileAds.Api
{
    // Gender values.
    public enum Gender
    {
        /// <summary>
        /// Unknown comes first, so it is the default value of an unset Gender field.
        /// </summary>
        Unknown,
        Male,
        Female
    }
} // namespace GoogleMobileAds.Api
