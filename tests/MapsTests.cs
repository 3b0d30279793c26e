using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Mode = GlobalData.Gamemode;
using Team = GlobalData.Team;

/// <summary>Quick play from the menu into a map scene, recording every text shown on the way.</summary>
static class Match
{
    public static readonly List<string> Shown = new List<string>();

    static Match() => Text.textChanged += t => Shown.Add(t.name + ": " + t.text);

    /// <summary>Opens the menu, taps the play page's map button and waits until the map scene is loaded.</summary>
    public static void Load(string mapButton)
    {
        Menu.Open();
        Shown.Clear();
        Host.Click("PlayButton");
        Host.Wait(1f);
        Host.Click(mapButton);
        while (!Scenes.MapNames.Contains(Play.Scene)) Host.Wait(0.02f);
        Host.Wait(0.1f);
    }

    /// <summary>Waits through the countdown until the local player is made.</summary>
    public static void Fight()
    {
        while (Player.LocalPlayer == null) Host.Wait(0.1f);
        Host.Wait(0.5f);
    }

    public static GamemodeBase Mode => GamemodeManager.CurrentGamemode;

    public static Player[] Players => Mode.GetPlayers().Where(p => p != null).ToArray();
}

public class MapsTests
{
    [Fact]
    public void QuickPlayOnlineMakesARoomOfTheModeThenCountsDownAndSpawnsThePlayer()
    {
        Match.Load("CaptureTheFlagOnline");
        Assert.False(PhotonNetwork.offlineMode);
        Assert.Equal((int)Mode.CAPTURE_THE_FLAG_, PhotonNetwork.room.CustomProperties["GAMEMODE"]);
        Match.Fight();

        Assert.Equal(Mode.CAPTURE_THE_FLAG_, Match.Mode.GetGamemodeType());
        var countdown = Match.Shown.Where(s => s.StartsWith("StartTimer: MATCH STARTS IN")).ToList();
        Assert.Equal("StartTimer: MATCH STARTS IN 9 SEC.", countdown.First()); // waitTime 10, whole seconds left
        Assert.Equal("StartTimer: MATCH STARTS IN 1 SEC.", countdown.Last());
        Assert.Equal(new[] { "READY FOR THE FIGHT", "3", "2", "1", "FIGHT!" },
            Match.Shown.Where(s => s.StartsWith("Announce: ")).Select(s => s.Substring(10)).Take(5));
        Assert.Contains("StartTimer: FIGHT!", Match.Shown);
        Assert.True(Player.LocalPlayer.spawned && Player.LocalPlayer.isVisible);
        Assert.True(Menu.Shown("ControlsPanel") && Menu.Shown("MoveStick"));
        Assert.False(Menu.Shown("StartPanel"));
    }

    [Fact]
    public void TeamDeathmatchPlacesPlayersOnBothTeamsInBalanceAtTheirSpawnPoints()
    {
        Match.Load("TeamDeathmatchOffline");
        Match.Fight();
        Host.Wait(2f);

        var tdm = (GamemodeTDM)Match.Mode;
        Player[] players = Match.Players;
        Assert.Equal(6, players.Length);
        Assert.Equal(3, players.Count(p => p.team == Team.TEAM1));
        Assert.Equal(3, players.Count(p => p.team == Team.TEAM2));
        Player me = Player.LocalPlayer;
        Assert.NotEqual(Team.NONE, me.team);
        Assert.Equal(GlobalData.GetTeamColor(me.team), me.PlayerData.teamRing.material.GetColor("_Color"));
        var mine = me.team == Team.TEAM1 ? tdm.spawnPointsTeamRed : tdm.spawnPointsTeamGreen;
        Assert.Contains(mine, sp => (sp.transform.position - me.transform.position).magnitude < 3);
    }

    [Fact]
    public void ARoundPlaysFromTheSpawnToItsEndWithTheClockAndItsAnnouncements()
    {
        Match.Load("DeathmatchOffline");
        PhotonNetwork.room.MaxPlayers = 1; // no bots: nobody kills the player, whose controls show the clock
        Match.Mode.totalRoundTime = 62;
        Assert.Equal(GamemodeBase.GameStates.SPAWN, Match.Mode.state);
        Match.Fight();

        Assert.Equal(GamemodeBase.GameStates.PLAY, Match.Mode.state);
        Assert.True(PhotonNetwork.room.CustomProperties.ContainsKey("START_TIME"));
        Assert.Contains(Analytics.AnalyticsService.Events, e => e.category == "level_start" && e.name == Play.Scene);
        Assert.Equal("01:01", Menu.Text("RoundTime"));
        Player.LocalPlayer.FragsCount = 3;
        Host.Wait(50f);
        Assert.True(PhotonNetwork.room.IsOpen);
        Host.Wait(2f);
        Assert.False(PhotonNetwork.room.IsOpen); // no late joins in the last ten seconds
        Assert.Equal("3", Menu.Text("MyScore"));
        Assert.Equal("3", Menu.Text("LeaderScore"));
        Host.Wait(10f);

        Assert.Equal(GamemodeBase.GameStates.FINISH, Match.Mode.state);
        Assert.Equal(new[] { "ONE MINUTE LEFT", "30 SECONDS LEFT", "10 SECONDS LEFT" },
            Match.Shown.Where(s => s.StartsWith("Announce: ") && s.Contains("LEFT")).Select(s => s.Substring(10)));
        Assert.Contains("RoundTime: 00:01", Match.Shown);
        Assert.Equal("ROUND IS FINISHED!", Menu.Text("InfoMessage"));
        Assert.True(Menu.Shown("LeaveButton") && Menu.Shown("ResultsPanel"));
        Assert.False(Menu.Shown("RespawnButton") || Menu.Shown("ControlsPanel"));
    }
}
