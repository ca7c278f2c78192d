namespace GoogleMobileAds.Api
{
    using UnityEngine;

    /// <summary>
    /// Values used to represent the user's gender when using the Google Mobile Ads SDK.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// User's gender is unknown.
        /// </summary>
        Unknown,

        /// <summary>
        /// User is male.
        /// </summary>
        Male,

        /// <summary>
        /// User is female.
        /// </summary>
        Female
    }
}
