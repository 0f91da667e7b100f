namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the possible gender values for <see cref="GoogleMobileAds.Api.AdRequest"/>.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown gender.
        /// </summary>
        Unknown,

        /// <summary>
        /// Male gender.
        /// </summary>
        Male,

        /// <summary>
        /// Female gender.
        /// </summary>
        Female,
    }
}
