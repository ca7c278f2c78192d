/*
 * Lists native ad kinds; only custom templates exist here.
 */
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate
    }
}
