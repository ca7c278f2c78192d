namespace GoogleMobileAds.Api
{
    using UnityEngine;

    /// <summary>
    /// Implemented by custom in app purchasing platforms whose purchases are recorded
    /// through Google Mobile Ads.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets the SKU for the product the user requested to purchase.
        /// </summary>
        /// <value>The product ID.</value>
        string ProductId { get; }

        /// <summary>
        /// Records the resolution for the in app purchase.
        /// </summary>
        /// <param name="resolution">Resolution.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
