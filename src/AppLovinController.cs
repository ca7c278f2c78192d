/*
 * Relays AppLovin interstitial event strings to the linked AdsSystemAppLovin. Hidden, loaded and
 * failed events call its dismissed, loaded and failed handlers, and the displayed event is
 * ignored.
 */
using UnityEngine;

public class AppLovinController : MonoBehaviour
{
    public AdsSystemAppLovin AdsAppLovin;

    #region === Public methods ===
    /// <summary>
    /// Must be called before events arrive, because until then every event is dropped by the null
    /// checks below.
    /// </summary>
    public void LinkAdsSystem(AdsSystemAppLovin AdsSystem)
    {
        AdsAppLovin = AdsSystem;
    }
    #endregion

    #region === Protected methods ===
    private void onAppLovinEventReceived(string ev)
    {

        if (ev.Contains("DISPLAYEDINTER"))
        {
        }
        else if (ev.Contains("HIDDENINTER"))
        {
            if (AdsAppLovin != null)
            {
                AdsAppLovin.AppLovingDismissed();
            }
        }
        else if (ev.Contains("LOADEDINTER"))
        {
            if (AdsAppLovin != null)
            {
                AdsAppLovin.AppLovingLoaded();
            }
            // An ad was successfully loaded.
        }
        else if (ev.Equals("LOADINTERFAILED"))
        {
            if (AdsAppLovin != null)
            {
                AdsAppLovin.AppLovingFailed();
            }
            // An ad failed to load.
        }
    }
    #endregion
}
