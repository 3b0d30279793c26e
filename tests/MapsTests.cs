/*
 * Supplies Match, the helper every match test uses, and tests the rounds it starts: the online
 * countdown, team balance and results in team deathmatch, the round clock, deathmatch bot levels
 * and leaders, capture the flag, bots, the scoreboard and the move to the next map. Match.Load or
 * Match.Enter goes from the menu into a map scene, Match.Fight then waits for the local player,
 * and Match.Shown collects every UI text on the way, so tests read announcements and timers from
 * it by label prefix.
 */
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
    /// <summary>
    /// Each entry is the label's name, a colon and a space, then its text, as in "Announce:
    /// FIGHT!"; tests strip the prefix by its length.
    /// </summary>
    public static readonly List<string> Shown = new List<string>();

    /// <summary>
    /// The static constructor hooks the text event once, on the first use of Match, so texts shown
    /// before then are not recorded.
    /// </summary>
    static Match() => Text.textChanged += t => Shown.Add(t.name + ": " + t.text);

    /// <summary>Opens the menu, taps the play page's map button and waits until the map scene is loaded.</summary>
    public static void Load(string mapButton)
    {
        Menu.Open();
        Enter(mapButton);
    }

    /// <summary>From the menu's main page, taps the play page's map button and waits until the map scene is loaded.</summary>
    public static void Enter(string mapButton)
    {
        // Cleared here so each match starts with an empty record.
        Shown.Clear();
        Host.Click("PlayButton");
        // The second lets the play page open before the map button is tapped.
        Host.Wait(1f);
        Host.Click(mapButton);
        while (!Scenes.MapNames.Contains(Play.Scene)) Host.Wait(0.02f);
        // A short wait after the scene name matches, before callers read or change the mode and
        // the room.
        Host.Wait(0.1f);
    }

    /// <summary>Waits through the countdown until the local player is made.</summary>
    public static void Fight()
    {
        while (Player.LocalPlayer == null) Host.Wait(0.1f);
        // The half second after the player appears lets its spawn finish before the test acts.
        Host.Wait(0.5f);
    }

    public static GamemodeBase Mode => GamemodeManager.CurrentGamemode;

    /// <summary>
    /// Empty slots in the mode's list are left out.
    /// </summary>
    public static Player[] Players => Mode.GetPlayers().Where(p => p != null).ToArray();
}

public class MapsTests
{
    [Fact]
    public void QuickPlayOnlineMakesARoomOfTheModeThenCountsDownAndSpawnsThePlayer()
    {
        Match.Load("CaptureTheFlagOnline");
        // The online button keeps Photon out of offline mode and tags the room with the mode as an
        // int.
        Assert.False(PhotonNetwork.offlineMode);
        Assert.Equal((int)Mode.CAPTURE_THE_FLAG_, PhotonNetwork.room.CustomProperties["GAMEMODE"]);
        Match.Fight();

        Assert.Equal(Mode.CAPTURE_THE_FLAG_, Match.Mode.GetGamemodeType());
        var countdown = Match.Shown.Where(s => s.StartsWith("StartTimer: MATCH STARTS IN")).ToList();
        Assert.Equal("StartTimer: MATCH STARTS IN 9 SEC.", countdown.First()); // waitTime 10, whole seconds left
        Assert.Equal("StartTimer: MATCH STARTS IN 1 SEC.", countdown.Last());
        // The first five announcements are the countdown's, in this order.
        Assert.Equal(new[] { "READY FOR THE FIGHT", "3", "2", "1", "FIGHT!" },
            Match.Shown.Where(s => s.StartsWith("Announce: ")).Select(s => s.Substring(10)).Take(5));
        Assert.Contains("StartTimer: FIGHT!", Match.Shown);
        Assert.True(Player.LocalPlayer.spawned && Player.LocalPlayer.isVisible);
        Assert.True(Menu.Shown("ControlsPanel") && Menu.Shown("MoveStick"));
        Assert.False(Menu.Shown("StartPanel"));
    }

    [Fact]
    public void TeamDeathmatchPlacesPlayersOnBothTeamsInBalanceAndTheTeamWithMoreFragsWins()
    {
        Match.Load("TeamDeathmatchOffline");
        // Set before the countdown ends, so the round lasts 8 s.
        Match.Mode.totalRoundTime = 8;
        Match.Fight();
        Host.Wait(2f);

        var tdm = (GamemodeTDM)Match.Mode;
        Player[] players = Match.Players;
        // Six players split three and three.
        Assert.Equal(6, players.Length);
        Assert.Equal(3, players.Count(p => p.team == Team.TEAM1));
        Assert.Equal(3, players.Count(p => p.team == Team.TEAM2));
        Player me = Player.LocalPlayer;
        Assert.NotEqual(Team.NONE, me.team);
        // The team ring takes the team's color.
        Assert.Equal(GlobalData.GetTeamColor(me.team), me.PlayerData.teamRing.material.GetColor("_Color"));
        // TEAM1 spawns at the red points, TEAM2 at the green.
        var mine = me.team == Team.TEAM1 ? tdm.spawnPointsTeamRed : tdm.spawnPointsTeamGreen;
        Assert.Contains(mine, sp => (sp.transform.position - me.transform.position).magnitude < 3);

        float losses = SavingData.PlayerStatData.GetGamemodeData(Mode.TEAM_DEATHMATCH_, GamemodeStatData.GamemodeStatEvents.LOSSES);
        // Frags are forced every 0.02 s until the round leaves PLAY, so the bots' own kills cannot
        // change the outcome: 1 each on the player's team, 2 each on the other.
        while (Match.Mode.state == GamemodeBase.GameStates.PLAY) // the other team has more frags
        {
            foreach (Player p in players) p.FragsCount = p.team == me.team ? 1 : 2;
            Host.Wait(0.02f);
        }
        Assert.False(Match.Mode.LocalPlayerIsWin());
        // The loss is saved once.
        Assert.Equal(losses + 1, SavingData.PlayerStatData.GetGamemodeData(Mode.TEAM_DEATHMATCH_, GamemodeStatData.GamemodeStatEvents.LOSSES));
    }

    [Fact]
    public void ARoundPlaysFromTheSpawnToItsEndWithTheClockAndItsAnnouncements()
    {
        Match.Load("DeathmatchOffline");
        PhotonNetwork.room.MaxPlayers = 1; // no bots, for speed
        // With 62 s the clock reads 01:01 just after the spawn.
        Match.Mode.totalRoundTime = 62;
        Assert.Equal(GamemodeBase.GameStates.SPAWN, Match.Mode.state);
        Match.Fight();

        Assert.Equal(GamemodeBase.GameStates.PLAY, Match.Mode.state);
        // The round's start time is stored on the room.
        Assert.True(PhotonNetwork.room.CustomProperties.ContainsKey("START_TIME"));
        Assert.Contains(Analytics.AnalyticsService.Events, e => e.category == "level_start" && e.name == Play.Scene);
        Assert.Equal("01:01", Menu.Text("RoundTime"));
        Player.LocalPlayer.FragsCount = 3;
        Host.Wait(50f);
        // About 51 s in, some 11 s are left and the room is still open; two seconds later fewer
        // than ten are left and it is closed.
        Assert.True(PhotonNetwork.room.IsOpen);
        Host.Wait(2f);
        Assert.False(PhotonNetwork.room.IsOpen); // no late joins in the last ten seconds
        Assert.Equal("3", Menu.Text("MyScore"));
        Assert.Equal("3", Menu.Text("LeaderScore"));
        // Ten more seconds pass the 62 s end.
        Host.Wait(10f);

        Assert.Equal(GamemodeBase.GameStates.FINISH, Match.Mode.state);
        Assert.Equal(new[] { "ONE MINUTE LEFT", "30 SECONDS LEFT", "10 SECONDS LEFT" },
            Match.Shown.Where(s => s.StartsWith("Announce: ") && s.Contains("LEFT")).Select(s => s.Substring(10)));
        Assert.Contains("RoundTime: 00:01", Match.Shown);
        Assert.Equal("ROUND IS FINISHED!", Menu.Text("InfoMessage"));
        Assert.True(Menu.Shown("LeaveButton") && Menu.Shown("ResultsPanel"));
        Assert.False(Menu.Shown("RespawnButton") || Menu.Shown("ControlsPanel"));
    }

    [Fact]
    public void DeathmatchGivesBotsThePlayersLevelAndTheLeaderByFragsThenDeathsWins()
    {
        Match.Load("DeathmatchOffline");
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat("PLAYER_EXP", 700); // level 5 (needs 600; 6 needs 840)
        Match.Mode.totalRoundTime = 15;
        var dm = (GamemodeDeathmatch)Match.Mode;
        Assert.InRange(dm.GetAILevel(), 0, 1); // no human in the list yet: their level counts as 0
        Match.Fight();
        Assert.Contains(dm.spawnPoints, sp => (sp.transform.position - Player.LocalPlayer.transform.position).magnitude < 3);
        Host.Wait(2f);
        Player[] bots = Match.Players.Where(p => p is PlayerAI).ToArray();
        Assert.Equal(5, bots.Length);
        Assert.Equal(5, Player.LocalPlayer.level);
        // Each bot's level is within one of the player's 5.
        Assert.All(bots, b => Assert.InRange(b.level, 4, 6));

        float Stat(GamemodeStatData.GamemodeStatEvents e) => SavingData.PlayerStatData.GetGamemodeData(Mode.DEATHMATCH_, e);
        float wins = Stat(GamemodeStatData.GamemodeStatEvents.WINNINGS), losses = Stat(GamemodeStatData.GamemodeStatEvents.LOSSES);
        while (Match.Mode.state == GamemodeBase.GameStates.PLAY)
        {
            // Everyone ties at 4 frags; the local player's one death against the others' 2 makes
            // it the leader.
            foreach (Player p in Match.Players) { p.FragsCount = 4; p.DeathsCount = 2; }
            Player.LocalPlayer.DeathsCount = 1;
            // leaderCached is reset each pass so the mode works out the leader again from the
            // forced counts.
            Match.Mode.leaderCached = false;
            Host.Wait(0.02f);
        }
        Assert.Same(Player.LocalPlayer, Match.Mode.GetLeader());
        Assert.Equal(wins + 1, Stat(GamemodeStatData.GamemodeStatEvents.WINNINGS));
        // The win does not also count as a loss.
        Assert.Equal(losses, Stat(GamemodeStatData.GamemodeStatEvents.LOSSES));
    }

    [Fact]
    public void CaptureTheFlagRaisesCarriesDropsReturnsAndCapturesFlags()
    {
        Match.Load("CaptureTheFlagOffline");
        PhotonNetwork.room.MaxPlayers = 2; // the player and one bot, on the other team
        GameObject bare = new GameObject("BareBase");
        bare.AddComponent<PhotonView>();
        bare.AddComponent<FlagSpawnPoint>();
        Host.Wait(0.1f);
        // Unity's object test turns false once the object is destroyed, so this checks the base
        // was removed within 0.1 s.
        Assert.False(bare); // a base without a flag is removed
        Match.Fight();
        Host.Wait(1f); // teams are given; the bot's agent (and so its aim) starts two seconds after it is made
        Player me = Player.LocalPlayer, bot = Match.Players.Single(p => p is PlayerAI);
        bot.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false; // the bot stands still and does not shoot
        bot.GetComponent<PlayerAIMovement>().enabled = false;
        Assert.Equal(Team.TEAM1, me.team);
        Assert.Equal(Team.TEAM2, bot.team);
        Flag mine = GameObject.Find("FlagTEAM1").GetComponent<Flag>(), theirs = GameObject.Find("FlagTEAM2").GetComponent<Flag>();
        Assert.Equal(GlobalData.team2Color, theirs.GetComponentInChildren<Renderer>().material.color);
        Transform arrow = me.transform.Find("FlagArrowTEAM2");
        // The arrow on the player points toward the enemy flag within about 25 degrees, a dot
        // product above 0.9.
        Assert.True(Vector3.Dot(arrow.forward, (theirs.transform.position - arrow.position).normalized) > 0.9f);

        // Movement is switched off so the hand-set position holds; 0.3 s lets the flag react to
        // the touch.
        void Touch(Player p, Vector3 at) { p.GetComponent<PlayerMovement>().enabled = false; p.transform.position = at; Host.Wait(0.3f); }
        Touch(bot, mine.transform.position);      // the bot takes my flag and carries it
        Assert.Equal(Flag.States.PLAYER, mine.state);
        Touch(bot, new Vector3(5, 0, 0));
        // A carried flag follows the carrier's flagPosition point.
        Assert.Equal(bot.flagPosition.position, mine.transform.position);
        bot.SendApplyDamage(1000, me.photonView.viewID, bot.transform.position, Vector3.up, 0); // its death drops it
        Host.Wait(0.1f);
        Assert.Equal(Flag.States.GROUND, mine.state);
        // The kill counts as the player's first frag.
        Assert.Equal(1, me.FragsCount);
        Touch(me, mine.transform.position);       // touching my dropped flag returns it
        Assert.Equal(Flag.States.SPAWNPOINT, mine.state);

        Touch(me, theirs.transform.position);     // I take theirs and bring it to my base
        Assert.True(me.HasFlag && theirs.state == Flag.States.PLAYER);
        Touch(me, mine.transform.position);
        Assert.False(me.HasFlag);
        Assert.Equal(Flag.States.SPAWNPOINT, theirs.state);
        // The capture lifts the frags from 1 to 6, five for bringing the flag home.
        Assert.Equal(6, me.FragsCount);
        // Five more seconds let the queued flag announcements show one after another.
        Host.Wait(5f);
        Assert.Equal(new[] { "THE ENEMY HAS YOUR FLAG", "THE ENEMY DROPPED YOUR FLAG", "YOUR TEAM RETURNED YOUR FLAG" },
            Match.Shown.Where(t => t.StartsWith("Announce: ") && t.Contains("FLAG")).Select(t => t.Substring(10)));
    }

    [Fact]
    public void BotsFillTheRoomFightRespawnAndMakeRoomForAPlayerWhoJoins()
    {
        Match.Load("DeathmatchOffline");
        Match.Fight();
        Host.Wait(2f);
        PlayerAI[] bots = Match.Players.OfType<PlayerAI>().ToArray();
        Assert.Equal(5, bots.Length);
        Assert.Equal(5, AIMaster.aiCount);
        // Bot names come from GameSettings' list, upper-cased, and no two bots share one.
        Assert.All(bots, b => Assert.Contains(b.playerName, GameSettings.instance.botNames.Select(n => n.ToUpper())));
        Assert.Equal(5, bots.Select(b => b.playerName).Distinct().Count());
        Assert.All(bots, b => Assert.True(b.level >= 0 && b.rank != null));
        Vector3[] start = bots.Select(b => b.transform.position).ToArray();
        Host.Wait(20f);
        // Within 20 s at least one bot has moved more than 2 units from where it started.
        Assert.Contains(bots, b => (b.transform.position - start[System.Array.IndexOf(bots, b)]).magnitude > 2);
        Assert.True(Match.Players.Sum(p => p.DeathsCount) > 0); // they shoot and kill
        // A ThrowGrenade value set on a bot's animator shows that a bot has thrown a grenade.
        Assert.Contains(bots, b => b.GetComponent<Animator>().values.ContainsKey("ThrowGrenade"));

        for (int i = 0; i < 100 && !bots.Any(b => b.isVisible && !b.PlayerData.shield); i++) Host.Wait(0.1f); // all may be dead or shielded a while
        PlayerAI bot = bots.First(b => b.isVisible && !b.PlayerData.shield); // a shield would stop the shot
        bot.SendApplyDamage(1000, Player.LocalPlayer.photonView.viewID, bot.transform.position, Vector3.up, 0);
        // The bot is still down 4.9 s after the kill.
        Host.Wait(4.9f);
        Assert.False(bot.isVisible);
        for (int i = 0; i < 33 && !bot.isVisible; i++) Host.Wait(0.1f); // back within 8.2 s (and may die again after)
        Assert.True(bot.isVisible);

        PhotonServer.JoinOtherPlayer("Joiner");
        Host.Wait(1f);
        // A human joining takes one bot's place: 5 becomes 4.
        Assert.Equal(4, Match.Players.OfType<PlayerAI>().Count());
        Assert.Equal(4, AIMaster.aiCount);
    }

    [Fact]
    public void TheScoreboardListsEachTeamByFragsWithTotalsAndTintsTheLocalRow()
    {
        Match.Load("TeamDeathmatchOffline");
        Match.Fight();
        Host.Wait(20f);
        UIMaster.instance.ShowPanel(GlobalData.UIPanel.STATS_PANEL); // as the controls' stats button (the player may be dead)
        Host.Wait(0.5f);

        Assert.True(Menu.Shown("StatsTDM"));
        Assert.False(Menu.Shown("StatsDM") || Menu.Shown("StatsCTF"));
        // Each team is checked against its grid and its total label: TEAM1 in the red ones, TEAM2
        // in the green.
        foreach (var (team, grid, total) in new[] { (Team.TEAM1, "GridRedTDM", "ScoreRedTDM"), (Team.TEAM2, "GridGreenTDM", "ScoreGreenTDM") })
        {
            // Rows are read in sibling order, which is the order shown.
            PlayerStats[] rows = GameObject.Find(grid).GetComponentsInChildren<PlayerStats>()
                .OrderBy(r => r.transform.GetSiblingIndex()).ToArray();
            Assert.Equal(3, rows.Length);
            Assert.All(rows, r => Assert.Equal(team, r.player.team));
            // The frag column must already be sorted from high to low.
            Assert.Equal(rows.Select(r => r.player.FragsCount).OrderByDescending(f => f), rows.Select(r => r.player.FragsCount));
            Assert.All(rows, r => Assert.Equal(r.player.playerName, r.nameText.text));
            Assert.All(rows, r => Assert.Equal(r.player.FragsCount.ToString(), r.fragsText.text));
            Assert.All(rows, r => Assert.Same(r.player.rank.epaulet, r.rankImage.sprite));
            // The local player's row takes myStatsColor and every other row otherPlayerStatsColor.
            Assert.All(rows, r => Assert.Equal(r.player == Player.LocalPlayer ? r.myStatsColor : r.otherPlayerStatsColor, r.GetComponent<Image>().color));
            // The team total matches the mode's own count.
            Assert.Equal(Match.Mode.GetTeamFragsCount(team).ToString(), Menu.Text(total));
        }
    }

    [Fact]
    public void AfterTheRoundTheNextMapOfTheSameModeLoadsTenSecondsLater()
    {
        Match.Load("CaptureTheFlagOffline");
        string first = Play.Scene;
        PhotonNetwork.room.MaxPlayers = 1; // no bots, for speed
        Match.Mode.totalRoundTime = 3;
        Match.Fight();
        while (Match.Mode.state != GamemodeBase.GameStates.FINISH) Host.Wait(0.1f);
        // 8.5 s after the end, the countdown of ten whole seconds shows 1 and the first map is
        // still loaded.
        Host.Wait(8.5f);
        Assert.Equal("InfoTimer: NEXT ROUND STARTS IN 9 SEC.", Match.Shown.First(t => t.Contains("NEXT ROUND"))); // whole seconds of the ten
        Assert.Equal("NEXT ROUND STARTS IN 1 SEC.", Menu.Text("InfoTimer"));
        Assert.Equal(first, Play.Scene);
        Host.Wait(1.5f); // the master loads when less than a whole second is left

        Assert.NotEqual(first, Play.Scene);
        Assert.Contains(Play.Scene, Scenes.MapNames);
        Assert.Equal(Mode.CAPTURE_THE_FLAG_, Match.Mode.GetGamemodeType());
        Assert.True(PhotonNetwork.room.IsOpen);
        Match.Fight(); // the old player went with the old scene
        // Looks for FIGHT! among the texts recorded from the first 9-second countdown line on.
        Assert.Contains("StartTimer: FIGHT!", Match.Shown.SkipWhile(t => t != "StartTimer: MATCH STARTS IN 9 SEC."));
    }
}
