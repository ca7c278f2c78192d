namespace GoogleMobileAds.Api
{
    using UnityEngine;

    /// <summary>
    /// Implemented by custom in app purchasing platforms that process purchases
    /// through Google Mobile Ads.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Processes the in app purchase.
        /// </summary>
        /// <param name="purchase">Purchase.</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
