/*
 * Drives the menu scene through the host by sending keys, clicking and finding objects by name.
 * The Menu helpers start a later session, wait for the menu scene and tap Space to pass the title
 * screen. MenuTests then checks what is shown and what is saved. Load and Open return the prefs
 * file path, so a test can quit and start again on the same prefs, which is how the server choice
 * is checked to outlast a restart.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A later session (not the first one) on the menu.</summary>
static class Menu
{
    /// <summary>Starts a later session and waits until the menu scene is there (before tap to begin).</summary>
    public static string Load(string prefs = null)
    {
        // Play.Start makes a new prefs file when prefs is null and otherwise reuses the given
        // path, so passing a path back continues the earlier session's prefs.
        prefs = Play.Start(prefs);
        // FirstRun is set right after the start so the session counts as a later one; the scene is
        // then polled every 0.02 s until the menu is active.
        PlayerPrefs.SetInt("FirstRun", 1);
        while (Play.Scene != "menu") Host.Wait(0.02f);
        return prefs;
    }

    /// <summary>Starts a later session and taps to begin: the menu's main page shows.</summary>
    public static string Open(string prefs = null)
    {
        prefs = Load(prefs);
        // The 3 s wait lets the logo show before the tap, and the 2 s after it covers the main
        // page coming in; the first test finds the play button still absent at 1 s and shown at 2
        // s.
        Host.Wait(3f);
        Tap();
        Host.Wait(2f);
        return prefs;
    }

    public static void Tap()
    {
        // A tap is a press and a release of Space, sent as two host commands.
        Host.Command("press Space");
        Host.Command("release Space");
    }

    /// <summary>
    /// Shown is false when GameObject.Find returns null for the name; Text expects the object and
    /// its Text component to exist.
    /// </summary>
    public static bool Shown(string name) => GameObject.Find(name) != null;

    public static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
}

public class MenuTests
{
    [Fact]
    public void TapShowsTheMenuAndItsPagesAndPanelsOpenAndEscapeGoesBack()
    {
        // Before the tap the logo is on and no head preview shows; 1 s after it the logo is off
        // but the page is not yet up.
        Menu.Load();
        Host.Wait(3f);
        Assert.True(Logo.instance.on);
        Assert.False(Menu.Shown("Head0"));
        Menu.Tap();
        Host.Wait(1f);
        Assert.False(Logo.instance.on);
        Assert.False(Menu.Shown("PlayButton"));
        Host.Wait(1f);
        Assert.True(Menu.Shown("PlayButton") && Menu.Shown("Head0"));
        Assert.False(Menu.Shown("TapToBegin") || Menu.Shown("Head1"));

        Host.Click("PlayButton");
        Host.Wait(1f);
        Assert.True(Menu.Shown("DeathmatchOnline") && Menu.Shown("TeamDeathmatchOffline"));
        Assert.False(Menu.Shown("PlayButton"));
        Menu.Tap(); // not Escape: nothing happens
        Host.Command("press Escape");
        Host.Command("release Escape");
        Host.Wait(1f);
        Assert.True(Menu.Shown("PlayButton"));
        Assert.False(Menu.Shown("DeathmatchOnline"));

        // Typing into the name field stops its own SinMove while the play button keeps its SinMove
        // running.
        Host.Command("type NameField Bob");
        Assert.True(GameObject.Find("PlayButton").GetComponent<SinMove>().enabled);
        Assert.False(GameObject.Find("NameField").GetComponent<SinMove>().enabled);

        Transform cam = Camera.main.transform;
        Host.Click("CustomizeButton");
        Host.Wait(1f);
        Assert.True(Menu.Shown("Head1") && Menu.Shown("NextHeadButton"));
        // Opening Customize moves the main camera to positive z.
        Assert.True(cam.position.z > 0);
        Host.Click("CustomizeBackButton");
        Assert.False(Menu.Shown("Head1"));

        Host.Click("StatsButton");
        Assert.True(Menu.Shown("FragsStats"));
        Host.Click("StatsBackButton");
        Host.Click("StatsButton");
        Assert.True(Menu.Shown("ShotsStats"));
        Assert.False(Menu.Shown("FragsStats"));
    }

    [Fact]
    public void ServerChoiceIsAppliedSavedAndRestoredAndDisconnects()
    {
        // The fresh prefs start on RUSSIA with the self-hosted server setting.
        string prefs = Menu.Open();
        Assert.Equal("RUSSIA", Menu.Text("CurrentServer"));
        Assert.Equal("127.0.0.1", PhotonNetwork.PhotonServerSettings.ServerAddress);

        PhotonNetwork.ConnectUsingSettings("test");
        Host.Wait(0.1f);
        // Choosing USA switches hosting to the Photon cloud in the us region and drops the
        // connection opened just before.
        Host.Click("ServersButton");
        Host.Click("ServerUSA");
        Assert.Equal("USA", Menu.Text("CurrentServer"));
        Assert.Equal(ServerSettings.HostingOption.PhotonCloud, PhotonNetwork.PhotonServerSettings.HostType);
        Assert.Equal(CloudRegionCode.us, PhotonNetwork.PhotonServerSettings.PreferredRegion);
        Assert.False(PhotonNetwork.connected);
        Application.Quit();

        // Opening again on the same prefs file after the quit shows USA, so the choice was saved
        // there.
        Menu.Open(prefs);
        Assert.Equal("USA", Menu.Text("CurrentServer"));
    }

    [Fact]
    public void ConnectionTesterFallsBackToBestRegionWhenThePingIsOverTheLimit()
    {
        Menu.Load();
        // A maxPing of -1 puts any measured ping over the limit, so within 3.5 s the tester
        // switches hosting to BestRegion.
        Object.FindObjectOfType<ConnectionTester>().maxPing = -1;
        Host.Wait(3.5f);
        Assert.Equal(ServerSettings.HostingOption.BestRegion, PhotonNetwork.PhotonServerSettings.HostType);
    }
}
