/*
 * Holds one flag per native ad format: custom template, app install, content.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.iOS
{
    public struct NativeAdTypes
    {
        public bool CustomTemplateAd;
        public bool AppInstallAd;
        public bool ContentAd;
    }
}
