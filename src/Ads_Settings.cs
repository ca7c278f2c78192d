/// <summary>
/// Holds static ad configuration: ADS_SETTINGS maps each ad placement (top gameplay banner, game
/// start, interstitial and game exit) to a comma-separated list of networks, wrapped in angle
/// brackets. It sits beside a remote settings address, an application name and per-network
/// identifiers for PlayHaven, AdMob and MobFox.
/// </summary>
public static class Ads_Settings {

    public static string ADS_SETTINGS = 
            "<DEFAULT=TOPBANNER_GAMEPLAY:ADMOB;" +
                    "STARTGAME:APPLOVIN,CHARTBOOST,STARTAPP;" +
                    "INTERSTITIAL:APPLOVIN,CHARTBOOST,STARTAPP;" +
                    "EXITGAME:APPLOVIN,CHARTBOOST,STARTAPP;" +
            ">";

    public static string ADS_SETTINGS_URL = @"http://ads.example/api/slots";

    // ID application
    public static string APPNAME = "TORVOTEC_ASIANBEAUTY";

    // PlayHaven ID's
    public static string PLAYHAVEN_AppToken = "YOUR_PLAYHAVEN_APP_TOKEN";
    public static string PLAYHAVEN_AppSecret = "YOUR_PLAYHAVEN_APP_SECRET";

    // ADMOB ID's
    public static string ADMOB_BANNERS_ID = "YOUR_ADMOB_BANNER_UNIT_ID";
    public static string ADMOB_INTERSTISIALS_ID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

    // MOBFOX ID's
    public static string MOBFOX_ADS_ID = "YOUR_MOBFOX_ADS_ID"; 

}
