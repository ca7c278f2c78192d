namespace GoogleMobileAds.Api
{
    using UnityEngine;

    /// <summary>
    /// Used as a base class to be implemented by platforms that wants to process in app purchasing.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// This method is called when an in app purchase was completed and the resolution must
        /// also be recorded.
        /// </summary>
        /// <param name="result">Result.</param>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// Returns whether this is a valid in app purchase. This can be used by an in app purchase
        /// platform to indicate which purchases it will handle.
        /// </summary>
        /// <returns><c>true</c> if is valid purchase; otherwise, <c>false</c>.</returns>
        /// <param name="sku">Sku.</param>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Gets the Android public key, which is used to validate purchase data.
        /// </summary>
        /// <value>The android public key.</value>
        string AndroidPublicKey { get; }
    }
}
