namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender associated with a user for ad targeting.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown gender associated with a user.
        /// </summary>
        Unknown,

        /// <summary>
        /// Male gender associated with a user.
        /// </summary>
        Male,

        /// <summary>
        /// Female gender associated with a user.
        /// </summary>
        Female,
    }
}
