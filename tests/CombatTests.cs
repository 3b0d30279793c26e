using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Weapons = GlobalData.WeaponsNames;

/// <summary>A deathmatch from the menu, alone (no bots) unless asked, fought by the local player.</summary>
static class Arena
{
    public static Player Me => Player.LocalPlayer;

    /// <summary>Opens the menu (typing the player's name if given), plays offline deathmatch and waits for the spawn.</summary>
    public static void Fight(string name = null, int players = 1)
    {
        Menu.Open();
        if (name != null) Host.Command("type NameField " + name);
        Host.Click("PlayButton");
        Host.Wait(1f);
        Host.Click("DeathmatchOffline");
        while (!Scenes.MapNames.Contains(Play.Scene)) Host.Wait(0.02f);
        PhotonNetwork.room.MaxPlayers = players;
        Match.Shown.Clear();
        Match.Fight();
    }

    public static int Stat(Weapons w, WeaponStatData.WeaponEvents e) => (int)SavingData.PlayerStatData.GetWeaponStatData(w, e);
}

public class CombatTests
{
    [Fact]
    public void ThePlayerSpawnsWithItsNameMovesByKeysAndSticksShootsThrowsAndRegenerates()
    {
        Arena.Fight("Neo");
        Player me = Arena.Me;
        Assert.Equal("NEO", me.playerName);
        Assert.Equal(me.photonView.viewID, PhotonNetwork.player.CustomProperties["PLAYER_VIEW"]);
        Assert.Equal(RanksMaster.instance.PlayerLevel, me.level);
        Assert.Equal("NEO", me.GetComponentInChildren<PlayerNameCanvas>().GetComponent<Text>().text);

        Vector3 start = me.transform.position;
        Host.Command("press W");
        Host.Wait(1f);
        Host.Command("release W");
        Assert.InRange(me.transform.position.z, start.z + 3, 19.5f); // stopped by the north wall
        Host.Command("drag MoveStick 0 0 100 0"); // right while dragged
        Assert.True(me.transform.position.x - start.x > 0.5f);
        Host.Wait(1f);
        Assert.True((Camera.main.transform.position - me.transform.position - new Vector3(0, 16, -8)).magnitude < 0.1f);

        Host.Click("AimStick"); // a tap shoots once
        Assert.Equal(1, Arena.Stat(Weapons.PLASMAGUN, WeaponStatData.WeaponEvents.SHOT));
        Host.Command("axis PressTime 1"); // held: 300 shots a minute
        Host.Wait(1f);
        Host.Command("axis PressTime 0");
        Assert.InRange(Arena.Stat(Weapons.PLASMAGUN, WeaponStatData.WeaponEvents.SHOT), 5, 7);

        Host.Wait(10f); // the grenade's cooldown from the spawn
        Host.Command("button grenade");
        Host.Command("button grenade up");
        Host.Wait(0.1f);
        Assert.Equal(me.PlayerWeapons.curGrenade.grenadeName, Object.FindObjectsOfType<Grenade>().Single().grenadeName); // thrown from the pool

        me.health = 50;
        Host.Wait(10f);
        Assert.InRange(me.health, 50.9f, 51.1f);
    }
}
