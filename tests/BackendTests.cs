/*
 * Checks how ad settings and backend cross-promotion reach the screen. Each test sets up the
 * backend data with Data or Backend, and any downloads or settings text with Web or Online, before
 * Boot, which loads them. Assertions then read the log, the screen text returned by Run, the
 * parsed settings and the pictures saved. Data gives every named game or logo a picture URL, so
 * only the names also passed to Web can load their pictures.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BackendTests : GameTest
{
    /// <summary>
    /// Path where the tests expect the saved pictures and the show counters.
    /// </summary>
    static string P(string name) => Path.Combine(Application.persistentDataPath, name);

    /// <summary>
    /// The ad manager's parsed settings, read after a boot to see which places it loaded.
    /// </summary>
    static AdsSystem_ManagerParse Parse => AdsSystem_Manager.Instance.Parse;

    // The backend: the game's profile, the CROSSGAME and CROSSLOGO lists, their pictures on cdn.test.
    void Data(string prof, string games, string logos = "", string anim = "")
    {
        // Empty entries are dropped, so an empty list gives no records and no pictures.
        string[] Names(string n) => n.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string Recs(string n, string more) => string.Join(",", Names(n).Select(x => $"'{x}':{{'ACTIVE':true,'NetUrl':'http://store.test/{x}'{more}}}"));
        // Each picture entry ends in a comma; the animation key written after them in every case
        // closes the object.
        string Pics(string n, string type) => string.Concat(Names(n).Select(x => $"'{type}_{x}_PIC':'http://cdn.test/{x}.png',"));
        // The frame fields (3 frames, 4 wide) match the 4x12 texture that Web serves.
        Backend("{'properties':{'TORVOTEC_ASIANBEAUTY':{" + prof + "},'CROSSGAME':{"
            + Recs(games, ",'TotalQtyFrames':3,'VertLineQtyFrames':3,'WidthFrame':4,'DelayTimeBeforeAnim':1,'TimeShowedImage':0.5,'DeltaTimeBetweenAnim':1")
            + "},'CROSSLOGO':{" + Recs(logos, ",'TimeCoefShowBanner':5") + "}},'downloadables':{" + Pics(games, "CROSSGAME") + Pics(logos, "CROSSLOGO")
            + $"'CROSSGAME_{anim}_ANIM':'http://cdn.test/anim.png'}}}}");
    }

    // The web stand-in with the pictures named; the animation has three 4x4 frames one above the other, red, blue, green.
    void Web(params string[] pics)
    {
        var anim = new Texture2D(4, 12);
        // Rows count from the bottom: y 0-3 green, 4-7 blue, 8-11 red, so each 4x4 frame is one
        // plain colour.
        for (int x = 0; x < 4; x++) for (int y = 0; y < 12; y++) anim.SetPixel(x, y, y < 4 ? Color.green : y < 8 ? Color.blue : Color.red);
        // A name left out gets no file, so its picture download fails; anim.png is always served.
        Online("none", pics.Select(n => (n + ".png", Png(8, 4))).Append(("anim.png", anim.EncodeToPNG())).ToArray());
    }

    /// <summary>
    /// Pixel (1,1) of the texture the animation image shows now; the test expects it to take each
    /// frame's colour in turn.
    /// </summary>
    static Color Frame() => ((Texture2D)Find<CrossGameBanner>().AnimationImage.texture).GetPixel(1, 1);

    [Fact]
    public void AdsSettingsComeFromTheUrlElseTheBuiltInOnes()
    {
        // Offline, so the built-in settings give the start interstitial.
        Boot();
        Assert.Contains("GetAdsSetting: set from client adssettings", Log);
        Assert.Contains("[ad] APPLOVIN interstitial shown", Log);

        Online("<DEFAULT=STARTGAME:APPLOVIN><TORVOTEC_ASIANBEAUTY=INTERSTITIAL:CHARTBOOST>");
        Boot();
        // The second boot starts a fresh log, so these checks see no built-in settings and no ad
        // at the start.
        Assert.DoesNotContain(Log, l => l.Contains("client adssettings") || l.Contains("interstitial shown"));
        Play();
        Run("menu");
        Run("wait 2");
        // Leaving for the menu uses the INTERSTITIAL entry under the game's own profile.
        Assert.Contains("[ad] CHARTBOOST interstitial shown", Log);
        // Sorted, so the check does not depend on the order the places were parsed in.
        Assert.Equal(new[] { "ADDCREDITS", "BACKTOMAINMENU", "WINBONUSGAME", "WINFREEGAME" },
            Parse.AdsStoreAdsParamList.Select(r => r.Place).OrderBy(p => p));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void CrossGameBannerAnimatesMovesOnByTimerOrWinAndOpensItsStore()
    {
        // Shown last entry first; the game's own entry is skipped, one whose picture fails passes to the next.
        Data("'_ACTIVE':true,'_CROSSGAME_REFRESH':5,'TOPBANNER_MAINMENU':{'CROSSGAME':true},'TOPBANNER_GAMEPLAY':{'CROSSGAME':true}",
            "G1 G2 TORVOTEC_ASIANBEAUTY G3 G4 G5", "", "G5");
        // G4 is left out, so its picture fails; with the list read from the end, G5 shows first
        // and G4 is passed over.
        Web("G1", "G2", "TORVOTEC_ASIANBEAUTY", "G3", "G5");
        Assert.Contains("cross-game banner: G5", Boot());
        // Files are numbered by list position: G5 is sixth, so index 5.
        Assert.True(File.Exists(P("CrossGame_5.png")) && File.Exists(P("CrossGame_5_Anim.png")));
        Assert.True(Find<CrossGameBanner>().AnimationImage.gameObject.activeSelf);
        // The last frame fades out, with no fade-in: the next pass shows its frames fully again.
        var banner = Find<CrossGameBanner>();
        // A short fade, so the 3-second loop below sees it finish.
        banner.BannerAdsFileRec.ShowedStoreFileRec.DurationFadeAfterShow = 0.2f;
        var frames = new HashSet<Color>();
        bool faded = false, back = false;
        // Thirty samples 0.1 s apart; the wait in the loop header runs after each body.
        for (int i = 0; i < 30; i++, Run("wait 0.1"))
        {
            frames.Add(Frame());
            faded |= banner.AnimationImage.color.a == 0;
            // Set only once the image is active and fully opaque again after a fade-out.
            back |= faded && banner.AnimationImage.gameObject.activeSelf && banner.AnimationImage.color.a == 1;
        }
        Assert.Equal(new[] { Color.red, Color.blue, Color.green }.ToHashSet(), frames);
        Assert.True(back);

        // The menu's 5 s refresh moves on to G3; G4 was skipped, so it never logs ShowAds.
        Assert.Contains("cross-game banner: G3", Run("wait 3"));
        Assert.DoesNotContain("GA CrossBanner G4 ShowAds", Log);
        Run("banner");
        Assert.Contains("[url] http://store.test/G3", Log);
        Assert.Contains("GA CrossBanner G3 ClickAds", Log);

        // The game scene moves on only by a win.
        Assert.Contains("cross-game banner: G2", Play());
        Assert.Contains("cross-game banner: G2", Run("wait 10"));
        // Only set 0 can land, so spins win and a win moves the banner on.
        for (int i = 1; i < Game.slot.symbolSets.Count; i++) Game.slot.symbolSets[i].frequency = 0;
        for (int n = 0; n < 3 && !Log.Contains("GA CrossBanner G1 ShowAds"); n++)
        {
            Run("spin");
            Run("wait 5");
        }
        Assert.Contains("cross-game banner: G1", Run("screen"));
        Assert.Contains("GA CrossBanner G1 ShowAds", Log);
        // The game's own entry is never reported.
        Assert.DoesNotContain(Log, l => l.Contains("CrossBanner TORVOTEC"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void CrossGameBannerKeepsItsDailyLimit()
    {
        Data("'_ACTIVE':true,'_CROSSGAME_SHOW_QTY_IN_DAY':1,'TOPBANNER_MAINMENU':{'CROSSGAME':true}", "G1");
        Web("G1");
        // Five shows on another day: today starts a new count.
        File.WriteAllText(P("data_param_date.dat"), "01_01_2000");
        File.WriteAllText(P("data_param_qrun.dat"), "5");
        Assert.Contains("cross-game banner: G1", Boot());
        // With a limit of 1 the first boot shows the banner and the second does not; the count
        // saved is 2, not carried on from the stored 5.
        Assert.DoesNotContain("cross-game banner", Boot());
        Assert.Contains("SaveQtyRun 2", Log);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void CrossLogoPicturesLoadAtStartWhenOnlineAndRotate()
    {
        // The profile is off: the package chain goes on to the logos, each shown its own 5 s.
        Data("'_ACTIVE':false", "", "L1 L2");
        string s = Boot();
        Assert.DoesNotContain("cross-company logo", s);
        // Offline no logo is saved, and no load error is logged for it.
        Assert.False(File.Exists(P("CrossComp_0.png")));
        Assert.DoesNotContain(Log, l => l.StartsWith("ERROR LOAD FILE"));

        Web("L1", "L2");
        s = Boot();
        // Logo files are numbered by list position: L1 as 0, L2 as 1.
        Assert.True(File.Exists(P("CrossComp_0.png")) && File.Exists(P("CrossComp_1.png")));
        Assert.Contains("cross-company logo: L1", s);
        // Each logo stays 5 s before the next, wrapping back to L1.
        Assert.Contains("cross-company logo: L2", Run("wait 5"));
        Assert.Contains("cross-company logo: L1", Run("wait 5"));
        Run("logo");
        Assert.Contains("[url] http://store.test/L1", Log);
        Assert.Contains("GA CrossCompany L1 ClickAds", Log);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void EachInterstitialPlaceStartsAtItsFirstNetwork()
    {
        Environment.SetEnvironmentVariable("ADS_NO_FILL", "APPLOVIN");
        Boot();
        Play();
        Run("menu");
        Run("wait 2");
        // APPLOVIN never fills, so both interstitials, at the start and on the menu, come from
        // CHARTBOOST.
        Assert.Equal(2, Count("[ad] CHARTBOOST interstitial shown"));
        Assert.DoesNotContain("[ad] APPLOVIN interstitial shown", Log);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AdMobTopBannerRefreshesThenHandsOverToTheCrossGameBanner()
    {
        Data("'_ACTIVE':true,'_ADMOB_REFRESH_TOPBANNER':4,'TOPBANNER_GAMEPLAY':{'ADMOB':true,'CROSSGAME':true}", "G1");
        Web("G1");
        Boot();
        Assert.Contains("AdMob top banner", Play());
        Assert.Equal(1, Count("GA TopBanner ADMOB ShowAds"));
        // After the 4 s refresh the AdMob banner is shown again.
        Run("wait 4");
        Assert.Equal(2, Count("GA TopBanner ADMOB ShowAds"));
        Environment.SetEnvironmentVariable("ADS_NO_FILL", "ADMOB");
        // Once AdMob stops filling, the next refresh hands the slot to the cross-game banner.
        string s = Run("wait 4");
        Assert.DoesNotContain("AdMob top banner", s);
        Assert.Contains("cross-game banner: G1", s);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void BackKeyClosesStartAppsAdThenQuits()
    {
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
        Online("<DEFAULT=STARTGAME:STARTAPP>");
        Assert.Contains("StartApp interstitial", Boot());
        // On Android the first back closes the ad; only the second quits.
        Run("back");
        Assert.Contains("[ad] STARTAPP interstitial closed", Log);
        Assert.False(EngineHost.HasQuit);
        Run("back");
        Assert.True(EngineHost.HasQuit);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void BackendPackagesLoadInOrderBeforeTheSettings()
    {
        // The profile's STARTGAME comes before the built-in one; G2 is off, G3 has no picture.
        Backend("{'properties':{'TORVOTEC_ASIANBEAUTY':{'_ACTIVE':true,'STARTGAME':{'CHARTBOOST':true}},"
            + "'CROSSLOGO':{'L1':{'ACTIVE':true}},'CROSSGAME':{'G1':{'ACTIVE':true},'G2':{'ACTIVE':false},'G3':{'ACTIVE':true}}},"
            + "'downloadables':{'CROSSLOGO_L1_PIC':'http://cdn.test/l1.png','CROSSGAME_G1_PIC':'http://cdn.test/g1.png'}}");
        Boot();
        string ads = Run("ads");
        // The profile's STARTGAME entry is current rather than the built-in one.
        Assert.Contains("---STARTGAME  current: CHARTBOOST", ads);
        Assert.Contains("L1 Id=0", ads);
        Assert.Contains("G1 IsNeedLoadPic", ads);
        // G2 is inactive and G3 has no picture URL, so neither is listed.
        Assert.DoesNotContain("G2", ads);
        Assert.DoesNotContain("G3", ads);
        int i = Log.IndexOf("--------------- PARSING: TORVOTEC_ASIANBEAUTY");
        // The profile must be parsed before the first settings line, and the settings are fetched
        // just once.
        Assert.InRange(i, 0, Log.FindIndex(l => l.StartsWith("GetAdsSetting:<")));
        Assert.Single(Log, l => l.StartsWith("GetAdsSetting:<"));
        Assert.Empty(EngineHost.Exceptions);
    }
}
