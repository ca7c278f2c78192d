/*
 * Tests of the game's ad handling, driven through the shared GameTest harness: each fact sets a
 * backend profile and settings text, boots the game, runs console commands, and checks log lines
 * such as "[ad] CHARTBOOST interstitial shown" and the text of the "ads" debug printout. Several
 * facts boot more than once, changing ADS_NO_FILL, UNITY_PLATFORM or the settings in between.
 * Application.platform reads UNITY_PLATFORM on every access, so a change takes effect at the next
 * Boot. Each fact ends by asserting that EngineHost recorded no exceptions.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class AdsManagerTests : GameTest
{
    // The backend's ads-param profile with the places given; `logo` adds a one-entry CROSSLOGO list.
    void Profile(string places, bool logo = false) => Backend("{'properties': {'TORVOTEC_ASIANBEAUTY': {'_ACTIVE': true, "
        + places + "}" + (logo ? ", 'CROSSLOGO': {'L1': {'ACTIVE': true, 'NetUrl': 'http://l1.example/'}}" : "")
        + "}, 'downloadables': {'CROSSLOGO_L1_PIC': 'http://files.example/l1.png'}}");

    /// <summary>
    /// Its file name is the last path segment of the CROSSLOGO_L1_PIC address in Profile, and
    /// WebStandIn picks a file from its folder by that segment alone.
    /// </summary>
    static (string, byte[]) LogoPng => ("l1.png", Png(60, 40));

    /// <summary>
    /// Boot resets these counts: a later check expects 0 CHARTBOOST after an earlier boot had shown
    /// 1. Play and menu do not reset them, which is why a second Play expects 2.
    /// </summary>
    static int Shown(string net) => Count("[ad] " + net + " interstitial shown");

    static string Ads() => Run("ads");

    static void NoErrors() => Assert.Empty(EngineHost.Exceptions);

    [Fact]
    public void BootShowsStartGameAdThenMenuBanners()
    {
        Profile("'TOPBANNER_MAINMENU': {'ADMOB': true}", true);
        Online("<DEFAULT=STARTGAME:CHARTBOOST>", LogoPng);
        Commands.Start();
        // After 1.5 s the menu is up but neither the start ad nor the banners have appeared; after
        // 3 more seconds both have.
        string s = Run("wait 1.5");
        Assert.Contains("=== MainMenuScene", s);
        Assert.DoesNotContain("[ad]", s);
        Assert.DoesNotContain("banners:", s);

        s = Run("wait 3");
        Assert.Equal(1, Shown("CHARTBOOST"));
        Assert.Contains("AdMob top banner", s);
        Assert.Contains("cross-company logo: L1", s);
        Assert.False(EngineHost.HasQuit);
        NoErrors();
    }

    [Fact]
    public void MenuAndPlayShowTheirInterstitials()
    {
        // Built-in settings: TOPBANNER_GAMEPLAY:ADMOB, INTERSTITIAL (BACKTOMAINMENU):APPLOVIN,..
        Profile("'STARTGAMEPLAY': {'CHARTBOOST': true}, 'BACKTOMAINMENU': {'ADMOB': true}");
        Boot();
        // The BACKTOMAINMENU place does not fire at boot, only on the way back from the game
        // below.
        Assert.Equal(0, Shown("ADMOB"));

        string g = Play();
        Assert.Contains("=== GameScene", g);
        Assert.Equal(1, Shown("CHARTBOOST"));
        Assert.Contains("AdMob top banner", g);

        Run("menu");
        string m = Run("wait 3");
        Assert.Contains("=== MainMenuScene", m);
        Assert.Equal(1, Shown("ADMOB"));
        Assert.DoesNotContain("AdMob top banner", m);

        Play();
        Assert.Equal(2, Shown("CHARTBOOST"));
        Assert.Equal(1, Shown("APPLOVIN"));
        NoErrors();
    }

    [Fact]
    public void ExitShowsItsAdOnlineAndQuitsWhenItCloses()
    {
        Boot();
        string s = Run("exit");
        Assert.True(EngineHost.HasQuit);
        Assert.DoesNotContain("[ad]", s);

        // The whole settings text is read: EXITGAME lies past its 80th character. APPLOVIN has no fill.
        Online("<DEFAULT=STARTGAME:APPLOVIN,CHARTBOOST;INTERSTITIAL:CHARTBOOST;EXITGAME:APPLOVIN,CHARTBOOST,STARTAPP;>");
        Environment.SetEnvironmentVariable("ADS_NO_FILL", "APPLOVIN");
        Boot();
        s = Run("exit");
        // IndexOf gives -1 for a missing line, so a missing "closed" makes shown < closed false
        // and the assert fails. The chain also requires the ad to close before "[quit]" is logged.
        int shown = s.IndexOf("[ad] CHARTBOOST interstitial shown"), closed = s.IndexOf("[ad] CHARTBOOST interstitial closed");
        Assert.True(shown >= 0 && shown < closed && closed < s.IndexOf("[quit]"), s);
        Assert.Contains("---EXITGAME  current: CHARTBOOST", Ads());

        // Android, no network fills: StartApp, the last, has no ad and the game quits.
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
        Environment.SetEnvironmentVariable("ADS_NO_FILL", "APPLOVIN,CHARTBOOST,STARTAPP");
        Boot();
        s = Run("exit");
        Assert.True(EngineHost.HasQuit);
        Assert.DoesNotContain("[ad]", s);

        // Off Android, every network of the exit place has no fill: no ad, and the game quits.
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
        Environment.SetEnvironmentVariable("ADS_NO_FILL", "APPLOVIN,CHARTBOOST");
        // Replaces the settings text so the exit place lists only APPLOVIN and CHARTBOOST, which
        // are both named in ADS_NO_FILL.
        File.WriteAllText(Path.Combine(Dir, "settings.txt"), "<DEFAULT=STARTGAME:APPLOVIN;EXITGAME:APPLOVIN,CHARTBOOST;>");
        Boot();
        s = Run("exit");
        Assert.True(EngineHost.HasQuit);
        Assert.DoesNotContain("interstitial shown", s);
        NoErrors();
    }

    [Fact]
    public void FailingNetworkHandsThePlaceToTheNext()
    {
        Environment.SetEnvironmentVariable("ADS_NO_FILL", "APPLOVIN");
        Profile("'STARTGAMEPLAY': {'CHARTBOOST': true, 'ADMOB': true}");
        Boot();
        Assert.Equal(0, Shown("APPLOVIN"));
        Assert.Equal(1, Shown("CHARTBOOST"));
        string a = Ads();
        Assert.Contains("---STARTGAME  current: CHARTBOOST", a);
        Assert.Contains("APPLOVIN() I:1 A:1 S:0 F:1", a);

        // All of the place's networks fail: each is tried once, then the place gives up.
        Environment.SetEnvironmentVariable("ADS_NO_FILL", "CHARTBOOST,ADMOB");
        int fails = 0;
        // The handler counts only from here, so failures during the boot above are not included.
        // With both of the place's networks failing, the test expects exactly one failure event
        // for Chartboost.
        ChartboostSDK.Chartboost.didFailToLoadInterstitial += (l, e) => fails++;
        Play(5);
        Assert.Equal(1, fails);
        // The sum stays at the 1 from the boot above: neither network shows anything during this
        // Play.
        Assert.Equal(1, Shown("CHARTBOOST") + Shown("ADMOB"));

        // On Android the second failure passes it on to StartApp.
        Environment.SetEnvironmentVariable("ADS_NO_FILL", "APPLOVIN,CHARTBOOST");
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
        string s = Boot();
        Assert.Equal(0, Shown("APPLOVIN") + Shown("CHARTBOOST"));
        Assert.Equal(1, Shown("STARTAPP"));
        Assert.Contains("StartApp interstitial", s);

        // StartApp without an ad hands the place on too.
        Online("<DEFAULT=STARTGAME:STARTAPP,CHARTBOOST;>");
        Environment.SetEnvironmentVariable("ADS_NO_FILL", "STARTAPP");
        Boot();
        Assert.Equal(1, Shown("CHARTBOOST"));
        NoErrors();
    }

    [Fact]
    public void ProfilePlacesKeepTheirKnownNetworksInOrder()
    {
        Profile("'STARTGAMEPLAY': {'MOBFOX': true, 'APPLOVIN': false, 'CHARTBOOST': true, 'ADMOB': true}");
        Boot();
        // The section must list exactly CHARTBOOST then ADMOB, followed by a blank line. MOBFOX is
        // dropped, APPLOVIN (set false) is dropped, and the profile's order is kept.
        Assert.Matches(@"---STARTGAMEPLAY-\nCHARTBOOST\(\)[^\n]*\nADMOB\(\)[^\n]*\n\n", Ads());

        // A profile that is not _ACTIVE is left out.
        Backend("{'properties': {'TORVOTEC_ASIANBEAUTY': {'_ACTIVE': false, 'STARTGAMEPLAY': {'CHARTBOOST': true}}}}");
        Boot();
        Assert.DoesNotContain("STARTGAMEPLAY", Ads());
        // With no active profile, STARTGAME falls back to APPLOVIN.
        Assert.Contains("---STARTGAME  current: APPLOVIN", Ads());
        NoErrors();
    }

    [Fact]
    public void SavedListsAreReadBackOnTheNextStart()
    {
        Profile("'STARTGAMEPLAY': {'CHARTBOOST': true}", true);
        Online("<DEFAULT=STARTGAME:CHARTBOOST>", LogoPng);
        Assert.Contains("cross-company logo: L1", Boot());
        string dir = Application.persistentDataPath;
        Assert.True(File.Exists(Path.Combine(dir, "data_company.dat")) && File.Exists(Path.Combine(dir, "CrossComp_0.png")));

        // No connection now: the logo can only come from the saved list and picture.
        Offline();
        Assert.Contains("cross-company logo: L1", Boot());
        Assert.Contains("L1 Id=0 IsNeedLoadPic=0 IsLoadedPic=2", Ads());

        // A damaged list is read as empty and closed, and the start goes on.
        File.WriteAllText(Path.Combine(dir, "data_company.dat"), "damaged");
        string s = Boot();
        Assert.Contains("=== MainMenuScene", s);
        Assert.DoesNotContain("cross-company logo", s);
        // FileMode.Open with the default FileShare.None throws if the game still holds the file
        // open, so this line checks that the damaged list was closed.
        File.Open(Path.Combine(dir, "data_company.dat"), FileMode.Open).Close();
        NoErrors();
    }

    [Fact]
    public void DebugPanelListsEachPlaceWithItsSystem()
    {
        Profile("'STARTGAMEPLAY': {'CHARTBOOST': true}");
        Boot();
        string a = Ads();
        // The trailing dash pins each match to the bare "---NAME-" header form, the same form the
        // STARTGAMEPLAY regex in ProfilePlacesKeepTheirKnownNetworksInOrder expects, with no "
        // current:" after the name.
        foreach (string place in new[] { "TOPBANNER_GAMEPLAY-", "BACKTOMAINMENU-", "WINFREEGAME-", "WINBONUSGAME-", "ADDCREDITS-", "EXITGAME-", "STARTGAMEPLAY-" })
        {
            Assert.Contains("---" + place, a);
        }
        Assert.Matches(@"---STARTGAME  current: APPLOVIN \(\)\nAPPLOVIN\(\) I:1 A:1 S:\d F:0 D:1\nCHARTBOOST\(\) I:0", a);

        Play();
        // In GameScene the "ads" command prints this line instead of the panel, so the places are
        // checked again only after going back to the menu.
        Assert.Contains("ads: the ad debug panel is in the main menu", Ads());
        Run("menu");
        Run("wait 3");
        a = Ads();
        Assert.Contains("---STARTGAMEPLAY  current: CHARTBOOST", a);
        Assert.Contains("---BACKTOMAINMENU  current: APPLOVIN", a);
        Assert.Contains("---TOPBANNER_GAMEPLAY  current: ADMOB", a);
        NoErrors();
    }
}
