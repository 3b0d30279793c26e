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
        Application.Quit();

        Play.Start(prefs);
        Host.Wait(1.1f);
        Assert.Equal("menu", Play.Scene);
    }
}
