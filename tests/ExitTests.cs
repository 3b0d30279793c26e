/*
 * Checks leaving the game from the menu and from a round. ExitTests taps the quit button and
 * expects one more ad shown and no quit, then the escape button to quit with no further ad.
 * LeaveTests plays one-second solo rounds through PlayShortRound, then checks the restart button
 * and the leave button.
 */
using System.Linq;
using Analytics;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ExitTests
{
    [Fact]
    public void QuitShowsTheExitAdOnceThenTheEscapeButtonQuits()
    {
        Menu.Open();
        // Counted before the tap, so only the ad this quit brings is measured.
        int shown = Advertisement.ShownPlacements.Count;
        Host.Click("QuitButton");
        Assert.Equal(shown + 1, Advertisement.ShownPlacements.Count);
        Assert.False(Application.isQuitting);
        Host.Command("button escape");
        Host.Command("button escape up");
        Assert.True(Application.isQuitting);
        Assert.Equal(shown + 1, Advertisement.ShownPlacements.Count);
    }
}

public class LeaveTests
{
    /// <summary>A round of the player alone, one second long, played to its end.</summary>
    static void PlayShortRound()
    {
        PhotonNetwork.room.MaxPlayers = 1;
        // A one-second round followed by a two-second wait plays the round to its end.
        Match.Mode.totalRoundTime = 1;
        Match.Fight();
        Host.Wait(2f);
    }

    [Fact]
    public void RestartPlaysTheMapAgainAndLeaveSavesLogsAndGoesToTheMenuTwoSecondsLater()
    {
        Match.Load("DeathmatchOffline");
        string map = Play.Scene;
        PlayShortRound();
        GamemodeBase round = Match.Mode;
        Host.Click("RestartButton");
        Host.Wait(0.1f);
        Assert.Equal(map, Play.Scene);
        Assert.True(Match.Mode != round && Match.Mode.state == GamemodeBase.GameStates.SPAWN);

        PlayShortRound();
        // Deleted first, so the key's return proves the leave button saves the stats.
        ObscuredPrefs.DeleteKey("PLAYER_STAT_DATA");
        Host.Click("LeaveButton");
        Assert.True(ObscuredPrefs.HasKey("PLAYER_STAT_DATA"));
        Assert.Equal("level_quit", AnalyticsService.Events.Last().category);
        Assert.False(LogoInGame.instance.on);
        // The menu comes two seconds after the click: the map is still loaded at 1.9 s, and the
        // menu is at 2.1 s.
        Host.Wait(1.9f);
        Assert.Equal(map, Play.Scene);
        Host.Wait(0.2f);
        Assert.Equal("menu", Play.Scene);
        Assert.False(PhotonNetwork.inRoom);
    }
}
