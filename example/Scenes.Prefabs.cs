// The prefabs the code instantiates by name (PhotonNetwork.Instantiate / Resources.Load) or clones from a pool:
// the human player, the bot, the flag, and the pool items (bullets, grenades, effects). Built once a start and
// registered with Resources under their own names. No art: renderers are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Weapons = GlobalData.WeaponsNames;
using Grenades = GlobalData.GrenadesNames;

public static partial class Scenes
{
    /// <summary>Prefab names, as PlayerSpawner and FlagSpawnPoint pass them to Photon.</summary>
    public const string PlayerPrefab = "Player", BotPrefab = "Bot", FlagPrefab = "Flag";

    /// <summary>The registered prefabs by name (player, bot, flag, pool items).</summary>
    static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    /// <summary>The weapons a player carries: name, component type, the bullet's pool, damage, shots a minute, bullet speed.</summary>
    static readonly (Weapons name, Type type, string bullet, float damage, float firerate, float speed)[] PlayerWeaponTypes =
    {
        (Weapons.PLASMAGUN, typeof(PlasmaGun), "PlasmaBullet", 20, 300, 40),
        (Weapons.ROCKET_LAUNCHER, typeof(RocketLauncher), "Rocket", 50, 60, 10),
        (Weapons.RAILGUN, typeof(Railgun), "Rail", 70, 40, 0),
        (Weapons.SUPER_SHOTGUN, typeof(PlasmaShotgun), "PlasmaBullet", 10, 60, 40),
        (Weapons.HOMING_LAUNCHER, typeof(RocketLauncher), "HomingRocket", 40, 60, 10),
        (Weapons.PLASMA_MACHINEGUN, typeof(PlasmaMachinegun), "PlasmaBullet", 10, 600, 50),
        (Weapons.FLAMETHROWER, typeof(Weapon), "FlameBullet", 5, 900, 15),
    };

    /// <summary>The bullets, one pool each: name and component type.</summary>
    static readonly (string name, Type type)[] BulletTypes =
        { ("PlasmaBullet", typeof(PlasmaBullet)), ("Rocket", typeof(Rocket)), ("Rail", typeof(Rail)), ("HomingRocket", typeof(HomingRocket)), ("FlameBullet", typeof(FlamethrowerBullet)) };

    static partial void BuildPrefabs()
    {
        prefabs.Clear();
        Register(BuildPlayer(PlayerPrefab, false));
        Register(BuildPlayer(BotPrefab, true));
        Register(BuildFlag());
        PropPrefabs();

        // Pool items (inactive until the pool spawns one): the bullet of each weapon, grenades, the effects spawned.
        foreach (var (bname, btype) in BulletTypes) Register(BuildBullet(bname, btype));
        foreach (Grenades g in Enum.GetValues(typeof(Grenades))) Register(BuildGrenade(g.ToString() + "Item", g));
        Register(BuildFreezeField());
        Register(BuildSpike());
        Register(BuildBodyExplosion());
        Register(BuildPickUpFX());
        Register(Effect("FlameItem"));
        Register(BuildFlashExplosion());
        Register(BuildHint());
        Register(BuildStatsRow("StatsRowDM", typeof(PlayerStatsDM)));
        Register(BuildStatsRow("StatsRowTDM", typeof(PlayerStatsTDM)));
    }

    static void Register(GameObject go)
    {
        prefabs[go.name] = go;
        Resources.Register(go.name, go);
    }

    /// <summary>The human player (PlayerHuman and its movement, controls, weapons, appearance) or the bot.</summary>
    static GameObject BuildPlayer(string name, bool bot, bool dummy = false)
    {
        GameObject go = Obj(name);
        if (!bot) go.tag = "Player";
        PhotonView view = go.AddComponent<PhotonView>();
        view.synchronization = ViewSynchronization.UnreliableOnChange;
        go.AddComponent<CharacterController>();
        Animator anim = go.AddComponent<Animator>();
        anim.parameters = new[] { new AnimatorControllerParameter { name = "HorizSpeed", type = AnimatorControllerParameterType.Float },
                                  new AnimatorControllerParameter { name = "VertSpeed", type = AnimatorControllerParameterType.Float },
                                  new AnimatorControllerParameter { name = "ThrowGrenade", type = AnimatorControllerParameterType.Trigger } };
        go.AddComponent<PhotonAnimatorView>();
        PlayerData data = go.AddComponent<PlayerData>();
        Player player;
        PlayerWeapons weapons;
        PlayerAppearance appearance;
        if (bot)
        {
            // The training room's dummy is a bot of its own kind.
            player = dummy ? go.AddComponent<PlayerDummy>() : (Player)go.AddComponent<PlayerAI>();
            if (!dummy) player.level = -1; // no level yet: the first respawn asks the mode for one (PlayerAI.SendRespawn)
            if (dummy) go.AddComponent<PlayerDummyMovement>(); else go.AddComponent<PlayerAIMovement>();
            weapons = dummy ? go.AddComponent<PlayerDummyWeapons>() : go.AddComponent<PlayerAIWeapons>();
            appearance = go.AddComponent<PlayerAIAppearance>();
            NavMeshAgent agent = go.AddComponent<NavMeshAgent>();
            agent.enabled = false;
        }
        else
        {
            player = go.AddComponent<PlayerHuman>();
            go.AddComponent<PlayerHumanMovement>();
            weapons = go.AddComponent<PlayerHumanWeapons>();
            appearance = go.AddComponent<PlayerHumanAppearance>();
            go.AddComponent<PlayerControls>();
        }
        view.ObservedComponents.Add(player);
        player.flagPosition = Obj("FlagPosition", go.transform).transform;
        player.flagPosition.localPosition = new Vector3(0, 1.5f, -0.5f);

        // Looks: three heads and three bodies (as many as the shop sells), a laser sight, a team ring, a shadow. The body
        // shown takes the animator's place and carries the heads and the weapons on its head and hand (SkinnedMeshApplier).
        Transform heads = Obj("Heads", go.transform).transform, arms = Obj("Weapons", go.transform).transform;
        appearance.heads = Enumerable.Range(0, 3).Select(i => Add<MeshRenderer>("Head" + i, heads, false).gameObject).ToArray();
        appearance.bodies = Enumerable.Range(0, 3).Select(i =>
        {
            GameObject body = Add<SkinnedMeshRenderer>("Body" + i, go.transform, false).gameObject;
            body.AddComponent<Animator>().parameters = anim.parameters;
            SkinnedMeshApplier applier = body.AddComponent<SkinnedMeshApplier>();
            (applier.headsTransform, applier.headsParentTransform) = (heads, Obj("Body" + i + "Head", body.transform).transform);
            (applier.weaponsTransform, applier.weaponsParentTransform) = (arms, Obj("Body" + i + "Hand", body.transform).transform);
            return body;
        }).ToArray();
        Transform scale = Obj("Scale", go.transform).transform;
        data.scaleTransform = scale;
        data.laser = Add<MeshRenderer>("Laser", scale);
        data.teamRing = Add<MeshRenderer>("TeamRing", scale);
        data.shadow = Add<MeshRenderer>("Shadow", scale);
        ShieldFX shield = Add<ShieldFX>("ShieldFX", go.transform);
        shield.shield = Add<MeshRenderer>("Shield", shield.transform, false).gameObject;
        FastShotFX fast = Add<FastShotFX>("FastShotFX", go.transform);
        MeshRenderer glow = Add<MeshRenderer>("FastShotGlow", fast.transform, false);
        glow.sharedMaterial = fast.material = new Material((Shader)null);
        fast.objects = new[] { glow.gameObject };
        Add<PlayerNameCanvas>("NameCanvas", go.transform).gameObject.AddComponent<Text>();
        if (!bot)
            foreach (var team in new[] { GlobalData.Team.TEAM1, GlobalData.Team.TEAM2 })
            {
                FlagArrow arrow = Add<FlagArrow>("FlagArrow" + team, go.transform);
                arrow.team = team;
                arrow.gameObject.AddComponent<MeshRenderer>();
            }

        // Weapons and grenades: the tuning comes from GameSettings when the player is made.
        weapons.weapFirePoint = Obj("WeaponFirePoint", go.transform).transform;
        weapons.weapFirePoint.localPosition = new Vector3(0, 1, 0.8f);
        weapons.grenFirePoint = Obj("GrenadeFirePoint", go.transform).transform;
        weapons.grenFirePoint.localPosition = new Vector3(0, 1.5f, 0.5f);
        var weaponRenderers = new List<Renderer>();
        foreach (var (wname, type, _, _, _, _) in PlayerWeaponTypes)
        {
            GameObject w = Obj(wname.ToString(), arms, false);
            Weapon weapon = (Weapon)w.AddComponent(type);
            if (wname == Weapons.FLAMETHROWER) w.AddComponent<FlamethroweFlame>(); // its flame, from the "FlamethroweFlame" pool
            weapon.weaponName = wname;
            if (weapon is RocketLauncher rl) rl.rocketsCount = wname == Weapons.HOMING_LAUNCHER ? 3 : 1;
            if (weapon is Railgun rg) { rg.explosionName = "BlueSpark"; rg.lastExplosionName = "RocketExplosion"; }
            weaponRenderers.Add(w.AddComponent<MeshRenderer>());
        }
        data.weapons = weaponRenderers.ToArray();
        foreach (Grenades g in Enum.GetValues(typeof(Grenades)))
        {
            GameObject gr = Obj(g.ToString(), go.transform, false);
            gr.AddComponent<Grenade>().grenadeName = g;
            gr.AddComponent<TrailRenderer>();
        }
        PlayerEffects(go);
        return go;
    }

    /// <summary>A team flag: a trigger box and a blank renderer.</summary>
    static GameObject BuildFlag()
    {
        GameObject go = Obj(FlagPrefab);
        PhotonView view = go.AddComponent<PhotonView>();
        Flag flag = go.AddComponent<Flag>();
        view.ObservedComponents.Add(flag);
        go.AddComponent<FlagOrientation>();
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(1.5f, 3, 1.5f);
        box.center = new Vector3(0, 1.5f, 0);
        Add<MeshRenderer>("FlagCloth", go.transform);
        return go;
    }

    static GameObject BuildBullet(string name, Type type)
    {
        GameObject go = Obj(name, null, false);
        var b = (Bullet)go.AddComponent(type);
        b.explosionName = b is Rocket ? "RocketExplosion" : b is FlamethrowerBullet ? "" : "PlasmaExplosion";
        b.coloredExplosion = b is PlasmaBullet;
        if (b is FlamethrowerBullet) b.speed = 15;
        go.AddComponent<MeshRenderer>();
        if (b is PlasmaBullet) Add<PlasmagunBullet>("PlasmaSprite", go.transform); // the sprite, turned to the camera
        return go;
    }

    static GameObject BuildGrenade(string name, Grenades kind)
    {
        GameObject go = Obj(name, null, false);
        Grenade g = kind == Grenades.SPIKE ? go.AddComponent<SpikeGrenade>() : go.AddComponent<Grenade>();
        g.grenadeName = kind;
        g.go = Add<MeshRenderer>("GrenadeBody", go.transform).gameObject;
        // The thrown grenade's own tuning (the pool item is not given the player's settings).
        g.lifetime = 3;
        g.startSpeed = new Vector2(12, 6);
        g.accel = new Vector2(0, -20);
        g.damage = 30;
        g.expRadius = 6;
        g.explosionName = kind == Grenades.FLASH ? "Flash" : kind + "Explosion";
        g.grenadeColor = Color.white;
        go.AddComponent<TrailRenderer>();
        if (g is SpikeGrenade sg) // four spikes thrown out around it
            sg.spikes = Enumerable.Range(0, 4).Select(i => { Transform t = Obj("SpikePoint" + i, go.transform).transform; t.localEulerAngles = new Vector3(0, 90 * i, 0); return t; }).ToArray();
        return go;
    }

    /// <summary>The freeze grenade's field: a trigger that slows whoever stands in it.</summary>
    static GameObject BuildFreezeField()
    {
        GameObject go = Obj("FreezeField", null, false);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(8, 2, 8);
        FreezeTrigger f = go.AddComponent<FreezeTrigger>();
        f.radius = 4;
        f.activatingSpeed = 0.3f;
        f.anchor = Obj("FreezeAnchor", go.transform).transform;
        f.baseTransform = Add<MeshRenderer>("FreezeBase", go.transform).transform;
        return go;
    }

    /// <summary>A spike from the spike grenade: it flies, sticks where it lands and explodes.</summary>
    static GameObject BuildSpike()
    {
        GameObject go = Obj("SpikeItem", null, false);
        Spike s = go.AddComponent<Spike>();
        s.startVelocity = new Vector2(6, 4);
        s.accel = new Vector2(0, -20);
        s.lifetime = 5;
        s.explosionName = "RocketExplosion";
        go.AddComponent<MeshRenderer>();
        return go;
    }

    static GameObject BuildBodyExplosion()
    {
        GameObject go = Obj("BodyExplosionItem", null, false);
        go.AddComponent<BodyExplosion>();
        go.AddComponent<Animation>();
        Add<SkinnedMeshRenderer>("Parts", go.transform);
        return go;
    }

    static GameObject BuildPickUpFX()
    {
        GameObject go = Obj("PickUpItem", null, false);
        go.AddComponent<PickUp_01_FX>();
        go.AddComponent<MeshRenderer>();
        return go;
    }

    /// <summary>The flash grenade's burst (a FlashsPool item): it rises, its light fades, and it turns itself off.</summary>
    static GameObject BuildFlashExplosion()
    {
        GameObject go = Obj("FlashExplosionItem", null, false);
        go.AddComponent<FlashGrenadeExplosion>().lights = Add<MeshRenderer>("FlashLights", go.transform).gameObject;
        return go;
    }

    /// <summary>A blank effect: the flamethrower's flame.</summary>
    static GameObject Effect(string name)
    {
        GameObject go = Obj(name);
        go.AddComponent<MeshRenderer>();
        return go;
    }

    /// <summary>A kill/connect hint line for HintPanel.</summary>
    static GameObject BuildHint()
    {
        GameObject go = Obj("HintItem");
        go.AddComponent<Image>();
        go.AddComponent<Hint>();
        Txt("HintText", go.transform);
        return go;
    }

    /// <summary>A scoreboard row: name, frags (and deaths for deathmatch), rank.</summary>
    static GameObject BuildStatsRow(string name, Type type)
    {
        GameObject go = Obj(name);
        var row = (PlayerStats)go.AddComponent(type);
        go.AddComponent<Image>();
        row.nameText = Txt("RowName", go.transform);
        row.fragsText = Txt("RowFrags", go.transform);
        row.rankImage = Add<Image>("RowRank", go.transform);
        row.myStatsColor = Color.yellow;
        row.otherPlayerStatsColor = Color.white;
        if (row is PlayerStatsDM dm) dm.deathesText = Txt("RowDeaths", go.transform);
        return go;
    }
}
