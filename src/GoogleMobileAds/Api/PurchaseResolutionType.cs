/*
 * Lists the possible outcomes recorded for a custom in-app purchase.
 */
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum PurchaseResolutionType
    {
        Failure,
        Success,
        Cancelled,
        InvalidProduct
    }
}
