/*
 * Plays offline deathmatch rounds to check the end-of-round results: the experience line for frags
 * and deaths, the win and premium multipliers, the win and loss counters in the saved statistics,
 * and the countdown to the next round. ResultsFaultTests.Kill waits until a target is alive, then
 * deals it lethal damage credited to a chosen killer, so the order of frags between the local
 * player and two bots can be scripted.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;
using Events = GamemodeStatData.GamemodeStatEvents;
using Mode = GlobalData.Gamemode;

public class ResultsTests
{
    [Fact]
    public void RoundEndShowsAndAddsItsExperienceOnceCountsTheWinAndCountsDownToTheNextRound()
    {
        Match.Load("DeathmatchOffline");
        PhotonNetwork.room.MaxPlayers = 1; // no bots
        // A round of 5 seconds has ended by the time the 6-second wait below is over.
        Match.Mode.totalRoundTime = 5;
        Helper.StartPremiumTime(1);
        // A starting exp of 7 shows that the round's total is added to the saved value and does
        // not overwrite it.
        ObscuredPrefs.SetFloat("PLAYER_EXP", 7);
        Match.Fight();
        Player.LocalPlayer.FragsCount = 3;
        Player.LocalPlayer.DeathsCount = 1;
        Host.Wait(6f);

        Assert.Equal(GamemodeBase.GameStates.FINISH, Match.Mode.state);
        string[] exp = { "ExpFrags", "ExpFragsXP", "ExpDeaths", "ExpDeathsXP", "ExpWinTitle", "ExpWinMult", "ExpPremiumMult", "ExpTotal" };
        // The lines read 3 frags for +6 XP and 1 death for -1 XP, and the two x2 lines turn those
        // 5 into the 20 total.
        Assert.Equal(new[] { "3", "+6 XP", "1", "-1 XP", "WIN", "x2", "x2", "20 XP" }, exp.Select(Menu.Text));
        // The premium multiplier is coloured yellow while premium time is running.
        Assert.Equal(Color.yellow, GameObject.Find("ExpPremiumMult").GetComponent<UnityEngine.UI.Text>().color);
        Assert.Equal(27, ObscuredPrefs.GetFloat("PLAYER_EXP")); // (3·2 - 1) × 2 for the win × 2 for premium, added
        Assert.Equal(1, SavingData.PlayerStatData.GetGamemodeData(Mode.DEATHMATCH_, Events.WINNINGS));
        Assert.Equal(0, SavingData.PlayerStatData.GetGamemodeData(Mode.DEATHMATCH_, Events.LOSSES));
        Assert.StartsWith("NEXT ROUND STARTS IN ", Menu.Text("InfoTimer"));
        // Calling UpdateExp again after the round must not add the 20 a second time.
        Player.LocalPlayer.UpdateExp();
        Assert.Equal(27, ObscuredPrefs.GetFloat("PLAYER_EXP"));
        Host.Wait(3f);
        Assert.Contains("InfoTimer: NEXT ROUND STARTS IN 7 SEC.", Match.Shown);
    }
}

public class ResultsFaultTests
{
    static void Kill(Player target, Player killer)
    {
        while (!target.spawned || target.health <= 0) Host.Wait(0.5f);
        // 1000 damage is dealt as a lethal hit, and the killer's view ID decides who is credited
        // with the frag.
        target.SendApplyDamage(1000, killer.photonView.viewID, target.transform.position, Vector3.up, 0);
        Host.Wait(0.5f);
    }

    [Fact]
    public void APlayerWhoLostTheLeadWhileDeadLoses()
    {
        Match.Load("DeathmatchOffline");
        PhotonNetwork.room.MaxPlayers = 3; // two bots
        Match.Fight();
        while (Match.Players.Length < 3) Host.Wait(0.1f);
        Player me = Player.LocalPlayer, a = Match.Players.First(p => p != me), b = Match.Players.Last(p => p != me);
        Kill(b, me); // the player leads
        Kill(me, a);
        Kill(b, a);
        Kill(b, a); // the bot leads while the player is dead
        Match.Mode.totalRoundTime = 0; // the round ends now
        Host.Wait(0.1f);
        // The result goes by the frags at the round's end, 1 for the player against 3 for that
        // bot, not by who led earlier.
        Assert.Equal("LOSE", Menu.Text("ExpWinTitle"));
    }
}
