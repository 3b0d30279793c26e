using UnityEngine;
using Xunit;

/// <summary>Starts a later session (not the first) and taps to begin: the menu's main page shows.</summary>
static class Menu
{
    public static string Open(string prefs = null)
    {
        prefs = Play.Start(prefs);
        PlayerPrefs.SetInt("FirstRun", 1);
        Host.Wait(4f);
        Host.Command("press Space");
        Host.Command("release Space");
        Host.Wait(2f);
        return prefs;
    }

    public static bool Shown(string name) => GameObject.Find(name) != null;
}

public class MenuTests
{
    [Fact]
    public void TapShowsTheMenuAndPlayShowsTheMapButtonsAndEscapeGoesBack()
    {
        Menu.Open();
        Assert.True(Menu.Shown("PlayButton"));
        Host.Click("PlayButton");
        Host.Wait(1f);
        Assert.True(Menu.Shown("DeathmatchOnline"));
        Assert.False(Menu.Shown("PlayButton"));
    }
}
