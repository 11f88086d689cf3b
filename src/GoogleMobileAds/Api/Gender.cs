namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies the gender of the user for demographic targeting purposes.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is 0, so an unset value gives no gender.
        /// </summary>
        Unknown = 0,
        Male = 1,
        Female = 2,
    };
}
