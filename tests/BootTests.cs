using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void FirstStartGoesToTrainingRoomAfterOneSecondAndLaterStartsToMenu()
    {
        string prefs = Play.Start();
        Host.Wait(0.9f);
        Assert.Equal(Scenes.Boot, Play.Scene);
        Host.Wait(0.2f);
        Assert.Equal("trainRoom", Play.Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstRun"));
        // The logo and the time counter are kept across scenes; the counter adds to the total time played.
        Assert.True(Logo.instance && Logo.instance.on && Object.FindObjectOfType<LogoScreen>());
        Assert.True(IOUnscaledTimeCounter.instance);
        Assert.True(ObscuredPrefs.GetDouble("PLAYER_TOTAL_TIME", 0) > 0);
        Application.Quit();

        Play.Start(prefs);
        Host.Wait(1.1f);
        Assert.Equal("menu", Play.Scene);
    }
}
