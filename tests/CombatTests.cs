/*
 * Drives offline deathmatches through the Arena helpers and checks the local player's fighting
 * from its spawn on: movement and camera, shots and weapon stats, damage rules, kills and
 * announcements, weapon and grenade switching, power-ups, teleports, respawning and the hint
 * panel. Arena builds on Match, which enters the mode and records every text shown, and on Host,
 * which presses keys, taps buttons and advances game time. Each test starts with Arena.Fight,
 * whose players argument sets the room's MaxPlayers and so how many bots join (one means none).
 * Results are read from public fields, saved stat counters, the recorded texts and the
 * AkSoundEngine record.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Weapons = GlobalData.WeaponsNames;

/// <summary>A deathmatch from the menu, alone (no bots) unless asked, fought by the local player.</summary>
static class Arena
{
    /// <summary>
    /// Read afresh on each use, so it is always the player made for the current match.
    /// </summary>
    public static Player Me => Player.LocalPlayer;

    /// <summary>Opens the menu (typing the player's name if given), plays offline deathmatch and waits for the spawn.</summary>
    public static void Fight(string name = null, int players = 1)
    {
        Menu.Open();
        if (name != null) Host.Command("type NameField " + name);
        Match.Enter("DeathmatchOffline");
        // Set after the map is entered and before the countdown ends; 3 gives the player two bots
        // (Bots[0] and Bots[1]), 2 gives one and 1 gives none.
        PhotonNetwork.room.MaxPlayers = players;
        // Cleared so Announced and the other lookups see only texts from the countdown on, the
        // five start announcements included.
        Match.Shown.Clear();
        Match.Fight();
    }

    /// <summary>
    /// Only the bots among the mode's non-null players, in the mode's order; tests take Bots[0] as
    /// the near bot and Bots[1] as the far one once LineUp has placed them.
    /// </summary>
    public static PlayerAI[] Bots => Match.Players.OfType<PlayerAI>().ToArray();

    /// <summary>Stands the player at a point facing +x, with the bots (held still and silent) in a row ahead of it.</summary>
    public static void LineUp(Vector3 at, float gap = 3f)
    {
        Me.transform.position = at;
        // A yaw of 90 degrees turns the player's forward from +z to +x, along the row the bots are
        // placed in.
        Me.transform.rotation = Quaternion.Euler(0, 90, 0);
        // i is raised before each use, so with at (-12, 0, -14) and gap 3 the first bot lands at
        // (-9, 0, -14) and the second at (-6, 0, -14).
        int i = 0;
        foreach (PlayerAI bot in Bots)
        {
            // With its movement script and weapons off, a bot neither walks nor shoots back, so
            // every health change comes from the test.
            bot.GetComponent<PlayerAIMovement>().enabled = bot.PlayerWeapons.enabled = false;
            var agent = bot.GetComponent<UnityEngine.AI.NavMeshAgent>();
            // Stopping the agent and moving it with Warp, rather than through the transform, keeps
            // the NavMeshAgent from putting the bot back where it was.
            agent.isStopped = true;
            agent.Warp(at + new Vector3(gap * ++i, 0, 0));
        }
    }

    /// <summary>Taps the aim stick (one shot) and lets the bullet fly.</summary>
    public static void Shoot(float wait = 0.5f)
    {
        // A click on AimStick is a tap and fires one shot; wait is the game time the bullet gets
        // to reach its target before the caller reads health.
        Host.Click("AimStick");
        Host.Wait(wait);
    }

    /// <summary>A key goes down and up.</summary>
    public static void Press(string key)
    {
        // Press and release go out together, so each call switches once.
        Host.Command("press " + key);
        Host.Command("release " + key);
    }

    /// <summary>
    /// Keeps only the Announce label's texts; Substring(10) drops the ten characters of "Announce:
    /// ".
    /// </summary>
    public static string[] Announced => Match.Shown.Where(s => s.StartsWith("Announce: ")).Select(s => s.Substring(10)).ToArray();

    /// <summary>
    /// The saved counter is cast to int; a test that needs only its own shots reads it before and
    /// after firing.
    /// </summary>
    public static int Stat(Weapons w, WeaponStatData.WeaponEvents e) => (int)SavingData.PlayerStatData.GetWeaponStatData(w, e);
}

public class CombatTests
{
    [Fact]
    public void ThePlayerSpawnsWithItsNameMovesByKeysAndSticksShootsThrowsAndRegenerates()
    {
        Arena.Fight("Neo");
        Player me = Arena.Me;
        // The typed "Neo" comes back upper-cased as "NEO", on the player and on its name label
        // alike.
        Assert.Equal("NEO", me.playerName);
        // The player's view id is published in its Photon custom properties under PLAYER_VIEW.
        Assert.Equal(me.photonView.viewID, PhotonNetwork.player.CustomProperties["PLAYER_VIEW"]);
        Assert.Equal(RanksMaster.instance.PlayerLevel, me.level);
        Assert.Equal("NEO", me.GetComponentInChildren<PlayerNameCanvas>().GetComponent<Text>().text);

        // Placed at x = -12, z = 0 so a three-second walk north has room before WallNorth.
        Vector3 start = me.transform.position = new Vector3(-12, 0, 0);
        Host.Command("press W");
        Host.Wait(3f);
        Host.Command("release W");
        // Three seconds of W must carry the player at least 3 units north while leaving it at
        // least half a unit short of the wall.
        Assert.InRange(me.transform.position.z, start.z + 3, GameObject.Find("WallNorth").transform.position.z - 0.5f); // stopped by the wall
        Host.Command("drag MoveStick 0 0 100 0"); // right while dragged
        Assert.True(me.transform.position.x - start.x > 0.5f);
        Host.Wait(1f);
        // After a second the camera has settled at a fixed offset of 16 up and 8 toward -z from
        // the player, within 0.1.
        Assert.True((Camera.main.transform.position - me.transform.position - new Vector3(0, 16, -8)).magnitude < 0.1f);

        Host.Click("AimStick"); // a tap shoots once
        // The count is 1 right after one tap, so nothing else has fired the plasma gun in this
        // match.
        Assert.Equal(1, Arena.Stat(Weapons.PLASMAGUN, WeaponStatData.WeaponEvents.SHOT));
        Host.Command("axis PressTime 1"); // held: 300 shots a minute
        Host.Wait(1f);
        Host.Command("axis PressTime 0");
        // One tap plus a second held at 300 a minute (5 a second) makes about 6; the range 5 to 7
        // allows for where the fire timer falls.
        Assert.InRange(Arena.Stat(Weapons.PLASMAGUN, WeaponStatData.WeaponEvents.SHOT), 5, 7);

        Host.Wait(10f); // the grenade's cooldown from the spawn
        Host.Command("button grenade");
        Host.Command("button grenade up");
        Host.Wait(0.1f);
        // Single() also proves only one grenade object is about, the one matching the player's
        // current grenade.
        Assert.Equal(me.PlayerWeapons.curGrenade.grenadeName, Object.FindObjectsOfType<Grenade>().Single().grenadeName); // thrown from the pool

        Host.Wait(4f); // a spike grenade's spikes can hurt the thrower too
        // Set once the spike grenade is done, so only regeneration changes it from here.
        me.health = 50;
        Host.Wait(10f);
        // Ten seconds from 50 must end near 51, a regeneration of about 0.1 a second.
        Assert.InRange(me.health, 50.9f, 51.1f);
    }

    [Fact]
    public void HitsHurtUnlessShieldedOrTeammatesAndKillsCountWithFeedFirstBloodAndDoubleKill()
    {
        Arena.Fight("Neo", players: 3);
        Player me = Arena.Me;
        PlayerAI near = Arena.Bots[0], far = Arena.Bots[1];
        // The near bot stands at x = -9 and the far one at x = -6, both straight ahead of the
        // player.
        Arena.LineUp(new Vector3(-12, 0, -14));

        me.team = near.team = GlobalData.Team.TEAM1; // teammates: no friendly fire
        Arena.Shoot();
        // The shot meets the near bot first, and being on the player's team it stays at 100.
        Assert.Equal(100, near.health, 0.1);
        me.team = near.team = GlobalData.Team.NONE;
        // With the teams cleared, a raised shield must still block the hit.
        near.PlayerData.SendSwitchShield(true, 5);
        Arena.Shoot();
        Assert.Equal(100, near.health, 0.1);
        near.PlayerData.SendSwitchShield(false, 0);
        Arena.Shoot();
        // Neither shielded nor a teammate, the bot loses 20 to the plasma gun, and only this hit
        // counts in the HIT stat.
        Assert.Equal(80, near.health, 0.1);
        Assert.Equal(1, Arena.Stat(Weapons.PLASMAGUN, WeaponStatData.WeaponEvents.HIT));

        // At 10 health one hit kills: the first shot kills the near bot, and the second, given 2
        // s, flies on through its empty spot to the far one.
        near.health = far.health = 10;
        Arena.Shoot();
        Arena.Shoot(2f);
        Assert.False(near.isVisible || far.isVisible);
        Assert.Equal(2, me.FragsCount);
        Assert.Equal(1, near.DeathsCount);
        Assert.Equal(2, Arena.Stat(Weapons.PLASMAGUN, WeaponStatData.WeaponEvents.FRAG));
        // The kill feed line is recorded as the HintText label's text, rich-text tags around the
        // names and the weapon.
        Assert.Contains("HintText: <B>NEO</B><COLOR=RED>  KILL  </COLOR><B>" + far.playerName + "</B>  <COLOR=YELLOW>USING  PLASMAGUN</COLOR>", Match.Shown);
        // Skip(5) passes over the five countdown announcements; the two kills then bring first
        // blood and the double kill, in that order.
        Assert.Equal(new[] { "NEO drew first blood", "DOUBLE KILL" }, Arena.Announced.Skip(5));
        Assert.Equal("2", Menu.Text("MyScore"));

        // Each pass waits a second and fires only when some bot has come back, lining them up
        // again at 10 health, so one shot kills at most one bot per pass.
        while (me.FragsCount < 5) // the bots come back in 5 to 8 s
        {
            Host.Wait(1f);
            if (!Arena.Bots.Any(b => b.isVisible)) continue;
            Arena.LineUp(new Vector3(-12, 0, -14));
            foreach (PlayerAI bot in Arena.Bots) bot.health = 10;
            Arena.Shoot();
        }
        // Contains rather than an exact list, since the loop's timing decides which other
        // announcements appear.
        Assert.Contains("NEO is on killing spree", Arena.Announced);
    }

    [Fact]
    public void WeaponsArePickedUpSwitchedByArrowsAndEachFiresItsOwnWay()
    {
        Arena.Fight(players: 3);
        Player me = Arena.Me;
        PlayerWeapons arms = me.PlayerWeapons;
        PlayerAI near = Arena.Bots[0], far = Arena.Bots[1];
        // The first WeaponSpawnPoint found holds the rocket launcher; 0.1 s on it picks it up and
        // hides its object.
        var point = Object.FindObjectOfType<WeaponSpawnPoint>();
        me.transform.position = point.transform.position;
        Host.Wait(0.1f);
        Assert.Equal(Weapons.ROCKET_LAUNCHER, arms.curWeapon.weaponName);
        Assert.False(point.obj.activeSelf);

        // Returns the weapon held after the key, so a run of presses reads as a list.
        Weapons Switch(string key)
        {
            Arena.Press(key);
            return arms.curWeapon.weaponName;
        }
        // From the rocket launcher, DownArrow steps back to the plasma gun and then wraps round to
        // the flamethrower.
        Assert.Equal(new[] { Weapons.PLASMAGUN, Weapons.FLAMETHROWER }, new[] { Switch("DownArrow"), Switch("DownArrow") });
        Assert.Equal(new[] { Weapons.ROCKET_LAUNCHER, Weapons.RAILGUN, Weapons.SUPER_SHOTGUN, Weapons.HOMING_LAUNCHER, Weapons.PLASMA_MACHINEGUN, Weapons.FLAMETHROWER },
            Enumerable.Range(0, 6).Select(i => Switch("UpArrow"))); // from the last forward: the first after the plasma gun
        Assert.True(arms.weaponsDict[Weapons.FLAMETHROWER].gameObject.activeSelf);

        // Resets all three health values to 100, lines the bots up at the given gap, switches
        // weapon and waits 0.5 s for the change, then taps once or holds the fire axis for hold
        // seconds.
        void Fire(Weapons w, float hold = 0, float gap = 3)
        {
            Arena.LineUp(new Vector3(-12, 0, -14), gap);
            near.health = far.health = me.health = 100;
            arms.ChangeWeapon(w);
            Host.Wait(0.5f);
            if (hold == 0) Host.Click("AimStick");
            else { Host.Command("axis PressTime 1"); Host.Wait(hold); Host.Command("axis PressTime 0"); }
        }
        Fire(Weapons.SUPER_SHOTGUN);
        Host.Wait(0.5f);
        Assert.Equal(70, 100 - near.health, 0.5); // 7 pellets of 10
        Fire(Weapons.RAILGUN);
        Assert.Equal(2, Object.FindObjectsOfType<Rail>().Length); // a beam and its ricochet
        Assert.Equal(70, 100 - near.health, 0.5);
        Fire(Weapons.FLAMETHROWER, 0.5f);
        Assert.InRange(100 - near.health, 20, 60);
        // Read before firing so only this burst is counted.
        int shots = Arena.Stat(Weapons.PLASMA_MACHINEGUN, WeaponStatData.WeaponEvents.SHOT);
        Fire(Weapons.PLASMA_MACHINEGUN, 0.5f);
        Assert.InRange(Arena.Stat(Weapons.PLASMA_MACHINEGUN, WeaponStatData.WeaponEvents.SHOT) - shots, 5, 6); // 600 a minute

        // With gap 2 the near bot stands at x = -10, where the rocket lands; the far one is then
        // moved to (-10, 0, -12.5), 1.5 units to its side and inside the splash.
        Fire(Weapons.ROCKET_LAUNCHER, gap: 2);
        far.GetComponent<UnityEngine.AI.NavMeshAgent>().Warp(new Vector3(-10, 0, -12.5f)); // beside the near bot
        Host.Wait(1f);
        Assert.Equal(50, 100 - near.health, 0.5); // the splash hurts both bots, and the shooter by a third
        Assert.Equal(50, 100 - far.health, 0.5);
        Assert.Equal(15, 100 - me.health, 0.5);

        Fire(Weapons.HOMING_LAUNCHER);
        far.GetComponent<UnityEngine.AI.NavMeshAgent>().Warp(new Vector3(-6, 0, -12)); // off the line: the rockets turn to it
        // The near bot goes to z = 12, well off the line, so nothing stands between the rockets
        // and the far bot at (-6, 0, -12).
        near.GetComponent<UnityEngine.AI.NavMeshAgent>().Warp(new Vector3(-6, 0, 12));
        Host.Wait(1f);
        // Three rockets of 40 make 120, more than the far bot's 100 health.
        Assert.False(far.isVisible); // three rockets of 40

        // Four times the railgun's 70 makes 280.
        me.PlayerData.SendIncreaseDamage(4, 10); // quad damage: the rail's 70 kills
        arms.ChangeWeapon(Weapons.RAILGUN);
        Host.Wait(1f); // the rest of its 1.5 s between shots runs while it is held
        Fire(Weapons.RAILGUN);
        // Fire has just reset the near bot to 100, so its death can only come from the quadrupled
        // hit.
        Assert.False(near.isVisible);
    }

    [Fact]
    public void APlayerLackingAWeaponOrAGrenadeOrWithNoGrenadeSwitchesAndSendsItsWeapon()
    {
        Arena.Fight();
        PlayerWeapons arms = Arena.Me.PlayerWeapons;
        // After the plasma machine gun the flamethrower would come next; with it gone, UpArrow
        // must wrap to the rocket launcher and activate its object.
        arms.weaponsDict.Remove(Weapons.FLAMETHROWER); // made without the last weapon
        arms.ChangeWeapon(Weapons.PLASMA_MACHINEGUN);
        Arena.Press("UpArrow");
        Assert.Equal(Weapons.ROCKET_LAUNCHER, arms.curWeapon.weaponName);
        Assert.True(arms.curWeapon.gameObject.activeSelf);

        arms.curGrenade = null; // none selected
        // A writing stream, which SerializeState fills with what a remote copy needs.
        var sent = new PhotonStream(true, null);
        arms.SerializeState(sent, new PhotonMessageInfo());
        // With no grenade selected, only the weapon's id is written, as an int.
        Assert.Equal(new object[] { (int)Weapons.ROCKET_LAUNCHER }, sent.ToArray());
        // A reading stream carrying the railgun's id switches the player to it, as a remote copy
        // would be switched.
        arms.SerializeState(new PhotonStream(false, new object[] { (int)Weapons.RAILGUN }), new PhotonMessageInfo());
        Assert.Equal(Weapons.RAILGUN, arms.curWeapon.weaponName);

        arms.grenadesDict.Remove(GlobalData.GrenadesNames.FREEZE); // and made without the first grenade
        Arena.Press("RightArrow");
        // With FREEZE gone, one RightArrow selects FLASH.
        Assert.Equal(GlobalData.GrenadesNames.FLASH, arms.curGrenade.grenadeName);
    }

    [Fact]
    public void GrenadesFreezeBlindAndSpikeWithTheirCooldownAndPickUpsChangeTheType()
    {
        Arena.Fight(players: 2);
        PlayerWeapons arms = Arena.Me.PlayerWeapons;
        PlayerAI bot = Arena.Bots[0];
        // The grenade button's fill image: 1 means ready, and it fills again over the cooldown.
        Image timer = Object.FindObjectOfType<GrenadeTimer>().GetComponent<Image>();

        void Throw(GlobalData.GrenadesNames g) // the arrows pick it (ready at once); it lands 9.5 ahead, the bot stands 12 ahead
        {
            // Presses repeat until the wanted grenade is current, so the loop relies on that
            // grenade being among the player's.
            do Arena.Press("RightArrow"); while (arms.curGrenade.grenadeName != g);
            // Gap 12 puts the bot at x = 0, twelve units ahead of the player at x = -12.
            Arena.LineUp(new Vector3(-12, 0, -14), 12);
            bot.transform.rotation = Quaternion.Euler(0, -90, 0); // facing the player
            bot.health = 100;
            Host.Wait(0.1f);
            // Every throw has to start from a full button.
            Assert.Equal(1, timer.fillAmount);
            Host.Click("GrenadeButton");
            Host.Wait(1f);
        }
        Throw(GlobalData.GrenadesNames.FREEZE);
        Assert.InRange(bot.PlayerData.firerate, 0.5f, 0.95f); // slowed inside the field
        Assert.InRange(bot.PlayerData.Speed, 0.5f, 0.95f);
        // One second into a 10 s cooldown leaves a fill near 0.1.
        Assert.InRange(timer.fillAmount, 0.05f, 0.15f); // the cooldown (10 s) fills the grenade button
        Host.Click("GrenadeButton"); // held back by the cooldown
        Host.Wait(0.1f);
        // The refused click neither throws nor restarts the cooldown, so 0.1 s later the fill is
        // still near 0.1.
        Assert.InRange(timer.fillAmount, 0.05f, 0.15f);
        Host.Wait(3.5f); // the field lasts 3.3 s
        // After 3.5 s the 3.3 s field is over and the bot's fire rate is back to 1.
        Assert.Equal(1, bot.PlayerData.firerate);

        Throw(GlobalData.GrenadesNames.FLASH);
        Assert.InRange(bot.PlayerData.blind, 0.4f, 0.6f); // faced it 2.5 away
        // The thrower, who was not facing the blast, is not blinded.
        Assert.Equal(0, Arena.Me.PlayerData.blind);

        Throw(GlobalData.GrenadesNames.SPIKE);
        // Three seconds after the throw in all, the spikes have reached the bot.
        Host.Wait(2f);
        Assert.True(bot.health < 100);

        var point = Object.FindObjectOfType<GrenadeSpawnPoint>();
        Arena.Me.transform.position = point.transform.position;
        Host.Wait(0.1f);
        // A GrenadeSpawnPoint makes its grenade type current and leaves the button's fill almost
        // empty.
        Assert.Equal(point.grenade, arms.curGrenade.grenadeName);
        Assert.True(timer.fillAmount < 0.05f);
    }

    [Fact]
    public void PowerUpsLastTheirTimeWithTheirEffectsAndComeBackAfterTheirTimeout()
    {
        Arena.Fight();
        Player me = Arena.Me;
        PlayerData data = me.PlayerData;
        // One point of each power-up, taken in this order, so the announcements below follow it.
        ObjectSpawnPoint[] points = { Object.FindObjectOfType<QuadDamage>(), Object.FindObjectOfType<Shield>(),
            Object.FindObjectOfType<Invis>(), Object.FindObjectOfType<Boost>(), Object.FindObjectOfType<Fastshot>() };
        Match.Shown.Clear();
        foreach (ObjectSpawnPoint p in points)
        {
            me.transform.position = p.transform.position;
            Host.Wait(0.1f);
            // Each pick-up hides its point's object at once.
            Assert.False(p.obj.activeSelf);
        }
        me.transform.position = new Vector3(-12, 0, -14);
        Host.Wait(4.5f); // one announcement a second
        Assert.Equal(new[] { "QUAD DAMAGE", "SHIELD", "INVISIBILITY", "SPEED BOOST" }, Arena.Announced); // fast shot has none
        Assert.True(data.HasQuadDamage && data.shield && data.Invis);
        Assert.Equal(4, data.damage);
        Assert.True(me.GetComponentInChildren<ShieldFX>().shield.activeSelf);
        Assert.False(data.laser.enabled || data.shadow.enabled);
        // While invisible the player's name label is empty.
        Assert.Equal("", me.GetComponentInChildren<PlayerNameCanvas>().GetComponent<Text>().text);
        Assert.Equal(3, data.Speed); // one plus boostMult 2
        Assert.Equal(2, data.firerate);
        FastShotFX fast = me.GetComponentInChildren<FastShotFX>();
        Assert.True(fast.active && fast.objects[0].activeSelf);
        // The fast-shot glow is at full intensity while the effect is on.
        Assert.Equal(1, fast.objects[0].GetComponent<Renderer>().sharedMaterial.GetFloat("_Intensity"));

        // The last pick-up was about 0.5 s in; 4.5 s plus 6 s later every 10 s effect has ended.
        Host.Wait(6f); // 10 s each
        Assert.False(data.HasQuadDamage || data.shield || data.Invis);
        Assert.Equal(1, data.damage);
        Assert.Equal(1, data.Speed);
        Assert.Equal(1, data.firerate);
        Assert.True(data.laser.enabled && data.shadow.enabled);
        // The points stay empty after their effects end.
        Assert.All(points, p => Assert.False(p.obj.activeSelf));
        // By now 15.5 s have passed since the last pick-up and 15.9 s since the first.
        Host.Wait(5f); // the points come back 15 s after their pick-up
        Assert.All(points, p => Assert.True(p.obj.activeSelf));
        Assert.False(fast.objects[0].activeSelf); // the fast-shot glow faded out

        // A point built by hand: a view, a trigger collider, an item and a 15 s timeout, with no
        // player near it.
        ObjectSpawnPoint bare = new GameObject("BarePoint").AddComponent<ObjectSpawnPoint>(); // only a player takes it
        bare.gameObject.AddComponent<PhotonView>();
        bare.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        bare.obj = new GameObject("BareItem");
        bare.timeout = 15;
        bare.transform.position = new Vector3(0, 10, 0);
        Host.Wait(0.1f);
        // Dropped from y = 10 onto the origin; touching anything but a player must leave its item
        // showing.
        bare.transform.position = Vector3.zero; // into the pillar
        Host.Wait(0.1f);
        Assert.True(bare.obj.activeSelf);
    }

    [Fact]
    public void InvisibilityHidesTheShadowPastABoostsEndAndAFireRateIncreaseHolds()
    {
        Arena.Fight();
        PlayerData data = Arena.Me.PlayerData;
        data.SendSwitchInvis(true, 5); // as the pick-ups do
        // The boost ends within the 1.5 s below while the invisibility goes on, and the shadow
        // must stay hidden past the boost's end.
        data.SendIncreaseSpeed(2, 1);
        // Given with no second argument, the fire-rate increase must still be 2 after 1.5 s.
        data.SendIncreaseFirerate(2);
        Host.Wait(1.5f);
        Assert.False(data.shadow.enabled);
        Assert.Equal(2, data.firerate);
    }

    [Fact]
    public void HitsAndBulletsOfAShooterWhoHasLeftStillHurtAndKillAndTheBulletsVanish()
    {
        Arena.Fight(players: 3);
        Player me = Arena.Me;
        PlayerAI bot = Arena.Bots[0], gone = Arena.Bots[1];
        Arena.LineUp(new Vector3(-12, 0, -14));
        // The id is kept before the view is destroyed and then passed as the attacker of later
        // hits.
        int id = gone.photonView.viewID;
        PhotonNetwork.Destroy(gone.photonView); // it leaves with a hit still on its way
        Host.Wait(0.1f);
        // Both put on TEAM1; hits carrying the departed shooter's id must still take 30, leaving
        // each at 70.
        me.team = bot.team = GlobalData.Team.TEAM1;
        foreach (Player p in new Player[] { me, bot }) p.SendApplyDamage(30, id, p.transform.position, Vector3.up, 0);
        Assert.Equal(70, me.health, 0.5);
        Assert.Equal(70, bot.health, 0.5);
        // A 1000 hit kills each of them, and each death is counted once.
        foreach (Player p in new Player[] { me, bot }) p.SendApplyDamage(1000, id, p.transform.position, Vector3.up, 0);
        Assert.False(me.isVisible || bot.isVisible);
        Assert.Equal(new[] { 1, 1 }, new[] { me.DeathsCount, bot.DeathsCount });
        // The local player's death brings up the info panel.
        Assert.True(Menu.Shown("InfoPanel"));

        GameObject bullet = PoolMaster.instance.SendSpawnBullet("PlasmaBullet", new Vector3(0, 1, 0), Quaternion.identity, 0.5f, 0, 20, id, false, 0);
        Host.Wait(1f);
        // A bullet spawned for the departed id is gone within a second.
        Assert.False(bullet.activeSelf);
    }

    [Fact]
    public void TeleportsSendThePlayerAndBotsToTheirExit()
    {
        Arena.Fight(players: 2);
        Transform a = GameObject.Find("TeleportA").transform, b = GameObject.Find("TeleportB").transform;
        // Two units south of TeleportA, so holding W walks the player into it.
        Arena.Me.transform.position = a.position - new Vector3(0, 0, 2);
        Host.Command("press W");
        Host.Wait(1f);
        Host.Command("release W");
        Assert.Equal(b.position.x, Arena.Me.transform.position.x, 0.1); // came out at the other end, walking on north
        Assert.InRange(Arena.Me.transform.position.z, b.position.z, b.position.z + 10);

        PlayerAI bot = Arena.Bots[0];
        Arena.LineUp(new Vector3(-12, 0, -14)); // held still
        Host.Wait(1f); // a teleport rests a second after use
        bot.GetComponent<UnityEngine.AI.NavMeshAgent>().Warp(a.position);
        Host.Wait(0.2f);
        // Warped onto A, the bot must stand on B within 0.2 s.
        Assert.True((bot.transform.position - b.position).magnitude < 0.1f);
    }

    [Fact]
    public void ADeadPlayerSeesItsKillerAndTheRespawnCountdownThenRespawnsAtASpawnPoint()
    {
        Arena.Fight(players: 2);
        Player me = Arena.Me;
        PlayerAI bot = Arena.Bots[0];
        Arena.LineUp(new Vector3(-12, 0, -14));
        // The InfoTimer label's distinct texts in the order first shown; Substring(11) drops
        // "InfoTimer: ".
        string[] Timer() => Match.Shown.Where(t => t.StartsWith("InfoTimer: ")).Select(t => t.Substring(11)).Distinct().ToArray();

        Match.Shown.Clear();
        me.SendApplyDamage(1000, bot.photonView.viewID, me.transform.position, Vector3.up, 0); // as a bot's bullet does
        Host.Wait(0.1f);
        Assert.False(me.isVisible);
        Assert.Equal("YOU'VE BEEN KILLED BY " + bot.playerName + "!", Menu.Text("InfoMessage"));
        Assert.Equal(1, me.DeathsCount);
        // A click before the countdown ends must not respawn the player.
        Host.Click("RespawnButton"); // not yet
        Host.Wait(5f);
        // Five seconds of countdown show 5 down to 0, then the ready text.
        Assert.Equal(new[] { "RESPAWN IN 5 SEC.", "RESPAWN IN 4 SEC.", "RESPAWN IN 3 SEC.", "RESPAWN IN 2 SEC.", "RESPAWN IN 1 SEC.", "RESPAWN IN 0 SEC.", "READY FOR RESPAWN!" }, Timer());
        Assert.False(me.isVisible);
        // Once ready, the click brings the player back within 1.2 s, at full health and on one of
        // the deathmatch spawn points.
        Host.Click("RespawnButton");
        Host.Wait(1.2f);
        Assert.True(me.isVisible);
        Assert.Equal(100, me.health, 0.5);
        Assert.Contains(Match.Mode.GetComponent<GamemodeDeathmatch>().spawnPoints, p => p.transform.position == me.transform.position);
        Assert.True(Menu.Shown("ControlsPanel") && !Menu.Shown("InfoPanel"));

        Helper.StartPremiumTime(1); // as a purchase in the shop does
        Match.Shown.Clear();
        me.SendApplyDamage(1000, bot.photonView.viewID, me.transform.position, Vector3.up, 0);
        Host.Wait(1.1f);
        // With premium time the countdown starts at 1 s instead of 5.
        Assert.Equal(new[] { "RESPAWN IN 1 SEC.", "RESPAWN IN 0 SEC.", "READY FOR RESPAWN!" }, Timer());
    }

    [Fact]
    public void AnnouncementsQueueOneAtATimeWithTheirVoiceAndHintRowsVanishAfterTheirTime()
    {
        Arena.Fight(players: 2);
        Player me = Arena.Me;
        PlayerAI bot = Arena.Bots[0];
        Arena.LineUp(new Vector3(-12, 0, -14));
        Transform hints = GameObject.Find("HintPanel").transform;
        void Pace() { System.Threading.Thread.Sleep(550); Host.Wait(0.05f); } // the panel reveals a row each half second of the wall clock
        Pace();
        Pace();
        Host.Wait(3.1f); // the two "connected" rows show for 3 s
        Assert.Equal(0, hints.childCount);

        // Clearing the sound record leaves PostedEventNames with only the events posted from the
        // two pick-ups on.
        AkSoundEngine.Reset();
        me.transform.position = Object.FindObjectOfType<QuadDamage>().transform.position;
        Host.Wait(0.1f);
        me.transform.position = Object.FindObjectOfType<Shield>().transform.position;
        Host.Wait(0.1f);
        // The quad damage announcement shows first, and its voice event is posted with it.
        Assert.Equal("QUAD DAMAGE", Menu.Text("Announce"));
        Assert.Contains("quadDamageAnn", AkSoundEngine.PostedEventNames());
        Assert.DoesNotContain("shieldAnn", AkSoundEngine.PostedEventNames()); // waits its turn
        // After 1.2 s the shield announcement has replaced it and posted its own voice.
        Host.Wait(1.2f);
        Assert.Equal("SHIELD", Menu.Text("Announce"));
        Assert.Contains("shieldAnn", AkSoundEngine.PostedEventNames());

        // The local player's id as attacker makes the bot's death a kill by the player, which adds
        // a row to the hint panel.
        bot.SendApplyDamage(1000, me.photonView.viewID, bot.transform.position, Vector3.up, 0);
        Pace();
        // Pace lets the panel reveal the row before its text is read.
        Assert.Equal("<B>" + me.playerName + "</B><COLOR=RED>  KILL  </COLOR><B>" + bot.playerName + "</B>  <COLOR=YELLOW>USING  PLASMAGUN</COLOR>",
            hints.GetChild(0).GetComponentInChildren<Text>().text);
        Host.Wait(1.9f);
        // After 1.9 s the row is still there.
        Assert.Equal(1, hints.childCount);
        Host.Wait(0.2f); // a kill row shows for 2 s
        Assert.Equal(0, hints.childCount);
    }
}
