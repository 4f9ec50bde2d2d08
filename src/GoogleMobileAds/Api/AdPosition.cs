namespace GoogleMobileAds.Api
{
    // Represents the position of a banner ad.
    public enum AdPosition
    {
        /// <summary>
        /// Presets for the create overloads that take no x and y.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }
} // namespace GoogleMobileAds.Api
