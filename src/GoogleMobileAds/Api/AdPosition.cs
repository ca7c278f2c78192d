namespace GoogleMobileAds.Api
{
    using UnityEngine;

    /// <summary>
    /// Values used to set the banner view position on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Banner anchored to the top of the screen.
        /// </summary>
        Top,

        /// <summary>
        /// Banner anchored to the bottom of the screen.
        /// </summary>
        Bottom,

        /// <summary>
        /// Banner anchored to the top left of the screen.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Banner anchored to the top right of the screen.
        /// </summary>
        TopRight,

        /// <summary>
        /// Banner anchored to the bottom left of the screen.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Banner anchored to the bottom right of the screen.
        /// </summary>
        BottomRight
    }
}
