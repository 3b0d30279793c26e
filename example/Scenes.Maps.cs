// The map scenes (Scenes.MapNames), two for each mode: the mode
// components, the spawner, bots, pools, announcements, the in-match UI (start countdown, controls and sticks,
// scoreboards, the info/respawn panel, hints), spawn points, flag bases, pick-up points, a teleport pair and a
// floor with walls. Prefabs are in Scenes.Prefabs.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Mode = GlobalData.Gamemode;
using Team = GlobalData.Team;

public static partial class Scenes
{
    /// <summary>The announcements the code asks for by name (its Wwise event), with the text each shows.</summary>
    static readonly (string name, string text)[] Announcements =
    {
        ("readyForTheFight", "READY FOR THE FIGHT"), ("countdownThree", "3"), ("countdownTwo", "2"), ("countdownOne", "1"),
        ("countdownFight", "FIGHT!"), ("firstBlood", "FIRST BLOOD"), ("killingSpree", "KILLING SPREE"), ("domination", "DOMINATION"),
        ("unstoppable", "UNSTOPPABLE"), ("doubleKill", "DOUBLE KILL"), ("multiKill", "MULTI KILL"), ("maniac", "MANIAC"),
        ("oneMinuteLeft", "ONE MINUTE LEFT"), ("thirtySecLeft", "30 SECONDS LEFT"), ("tenSecLeft", "10 SECONDS LEFT"), ("youWin", "YOU WIN"),
        ("boostAnn", "SPEED BOOST"), ("invisAnn", "INVISIBILITY"), ("quadDamageAnn", "QUAD DAMAGE"), ("shieldAnn", "SHIELD"),
        ("enemyTookYourFlag", "THE ENEMY HAS YOUR FLAG"), ("enemyDroppedYourFlag", "THE ENEMY DROPPED YOUR FLAG"),
        ("enemyReturnedFlag", "THE ENEMY RETURNED THEIR FLAG"), ("enemyCaptureYourFlag", "THE ENEMY CAPTURED YOUR FLAG"),
        ("yourTeamTookEnemyFlag", "YOUR TEAM HAS THE ENEMY FLAG"), ("yourTeamDroppedEnemyFlag", "YOUR TEAM DROPPED THE ENEMY FLAG"),
        ("yourTeamReturnedFlag", "YOUR TEAM RETURNED YOUR FLAG"), ("yourTeamCaptureEnemyFlag", "YOUR TEAM CAPTURED THE ENEMY FLAG"),
    };

    static partial void AddMaps(Dictionary<string, Action> scenes)
    {
        for (int i = 0; i < MapNames.Length; i++)
        {
            // Maps alternate in size by index: even indexes get a 40-unit arena and odd ones 50,
            // so MapNames[0] is 40 and MapNames[1] is 50. Size and mode are copied into locals
            // declared inside the loop, so each closure keeps its own values. A closure over i
            // would share the one loop variable and read MapNames.Length when the scene is built
            // later.
            int size = 40 + 10 * (i % 2);
            // The mode is worked out from the map's name here, once per map at registration, and
            // not each time the scene loads.
            Mode mode = MapMode(MapNames[i]);
            scenes[MapNames[i]] = () => BuildMap(size, mode);
        }
        scenes[PickupStudio] = BuildPickupStudio;
    }

    /// <summary>A square arena of the given size, centred on the origin.</summary>
    static void BuildMap(int size, Mode mode)
    {
        // Half the side, used for every edge position: 20 in a 40 arena, so the walls sit at ±20,
        // the team rows at z = ±17 and the flag bases at z = ±14.
        float h = size / 2f;
        Camera cam = MainCamera();
        cam.gameObject.AddComponent<PlayerCamera>();
        cam.transform.position = new Vector3(0, 16, -8);
        Add<MapOptions>("MapOptions");
        Settings();
        Ranks();

        // The ground and four walls.
        Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(size, 1, size));
        // The walls are 3 high and centred at y 1.5, so they stand from the floor's top at y 0 up
        // to y 3. The floor box is 1 thick and centred at -0.5. Each wall lies on an edge at ±h
        // and spans the full side.
        Box("WallNorth", new Vector3(0, 1.5f, h), new Vector3(size, 3, 1));
        Box("WallSouth", new Vector3(0, 1.5f, -h), new Vector3(size, 3, 1));
        Box("WallEast", new Vector3(h, 1.5f, 0), new Vector3(1, 3, size));
        Box("WallWest", new Vector3(-h, 1.5f, 0), new Vector3(1, 3, size));
        // A 2×2 block in the middle, as high as the walls.
        Box("Pillar", new Vector3(0, 1.5f, 0), new Vector3(2, 3, 2));

        // Spawn points: free ones for deathmatch, a row at each end for the teams.
        Transform spawns = Obj("SpawnPoints").transform;
        // Eight deathmatch points lie on a ring of radius h - 4, 45 degrees apart. In a 40 arena
        // the radius is 16, so SpawnPoint0 is at (16, 0, 0) and SpawnPoint2 at about (0, 0, 16).
        SpawnPoint[] free = Enumerable.Range(0, 8).Select(i =>
        {
            float a = i * Mathf.PI / 4;
            return Spawn("SpawnPoint" + i, spawns, new Vector3(Mathf.Cos(a), 0, Mathf.Sin(a)) * (h - 4));
        }).ToArray();
        // Four red points sit at x = -9, -3, 3 and 9, six apart and centred on the middle, three
        // units in from the south wall (z = -17 in a 40 arena). They keep the default yaw of 0,
        // which faces +z and so towards the centre.
        SpawnPoint[] red = Enumerable.Range(0, 4).Select(i => Spawn("SpawnRed" + i, spawns, new Vector3(-9 + 6 * i, 0, -h + 3))).ToArray();
        // Green mirrors red at the north end with yaw 180, facing -z, so both rows face the
        // middle.
        SpawnPoint[] green = Enumerable.Range(0, 4).Select(i => Spawn("SpawnGreen" + i, spawns, new Vector3(-9 + 6 * i, 0, h - 3), 180)).ToArray();

        // The modes: offline the room's values do not reach the manager, so the scene's mode is the inspector's
        // choice; online GAMEMODE and SCORES_TO_WIN come from the room.
        GameObject manager = Obj("GamemodeManager");
        manager.AddComponent<PhotonView>();
        GamemodeManager gm = manager.AddComponent<GamemodeManager>();
        // The mode this map was registered with. The score and player limits set next are the same
        // on every map.
        gm.selectedGamemode = mode;
        gm.maxScoreCount = 10;
        gm.maxPlayersCount = 6;
        // All four mode components go on the one object whatever the map's mode. Deathmatch gets
        // the ring of free points, while CTF and TDM share the same red and green arrays.
        manager.AddComponent<GamemodeDeathmatch>().spawnPoints = free;
        GamemodeCTF ctf = manager.AddComponent<GamemodeCTF>();
        ctf.spawnPointsTeamRed = red;
        ctf.spawnPointsTeamGreen = green;
        GamemodeTDM tdm = manager.AddComponent<GamemodeTDM>();
        tdm.spawnPointsTeamRed = red;
        tdm.spawnPointsTeamGreen = green;
        manager.AddComponent<GamemodeTraining>();

        PlayerSpawner spawner = Add<PlayerSpawner>("PlayerSpawner");
        // The player and bot prefabs are looked up by key in the shared prefabs table, so those
        // entries must already exist when a map scene is built.
        spawner.playerPrefab = prefabs[PlayerPrefab];
        spawner.aiPrefab = prefabs[BotPrefab];
        Add<PhotonView>("AIMaster").gameObject.AddComponent<AIMaster>();
        // The pools and then the canvas are built before AnnounceMaster and the match UI, which
        // take the canvas as their parent.
        Pools();
        Transform canvas = Add<Canvas>("Canvas").transform;
        Awoken<AnnounceMaster>("AnnounceMaster", a =>
        {
            a.gameObject.AddComponent<PhotonView>();
            a.announceText = Txt("Announce", canvas);
            // Each table entry becomes an Announce holding its shown text and its event name, with
            // true, 1 and an empty exceptEvents array. The array keeps the table's order.
            a.announces = Announcements.Select(n => new Announce(n.text, n.name, true, 1f) { exceptEvents = new string[0] }).ToArray();
        });
        MatchUI(canvas);

        // Pick-ups: a power-up of each kind, weapon and grenade points (each gives its item on touch, back after timeout).
        Transform pickups = Obj("PickUps").transform;
        // Every power-up uses casttime 10. Pickup sets timeout 15 before it runs these lambdas, so
        // a lambda may change the timeout.
        Pickup<Boost>("Boost", pickups, new Vector3(-8, 0, 0), p => p.casttime = 10);
        Pickup<Invis>("Invis", pickups, new Vector3(8, 0, 0), p => p.casttime = 10);
        Pickup<QuadDamage>("QuadDamage", pickups, new Vector3(0, 0, -8), p => p.casttime = 10);
        Pickup<Shield>("Shield", pickups, new Vector3(0, 0, 8), p => { p.casttime = 10; p.color = Color.blue; });
        Pickup<Fastshot>("Fastshot", pickups, new Vector3(-8, 0, 8), p => p.casttime = 10);
        // The weapon point hands out a rank-1 rocket launcher in red. The grenade point below
        // hands out a flash grenade in white.
        Pickup<WeaponSpawnPoint>("WeaponPoint", pickups, new Vector3(8, 0, 8), p => { p.weapon = GlobalData.WeaponsNames.ROCKET_LAUNCHER; p.weaponRank = 1; p.color = Color.red; });
        Pickup<GrenadeSpawnPoint>("GrenadePoint", pickups, new Vector3(8, 0, -8), p => { p.grenade = GlobalData.GrenadesNames.FLASH; p.color = Color.white; });

        // A teleport pair: each sends a player to the other.
        Teleport t1 = Add<Teleport>("TeleportA", null, false), t2 = Add<Teleport>("TeleportB", null, false);
        // Each tuple pairs a teleport with its exit and a place near the opposite corner: in a 40
        // arena TeleportA is at (-17, 0, 17) and TeleportB at (17, 0, -17).
        foreach (var (t, other, pos) in new[] { (t1, t2, new Vector3(-h + 3, 0, h - 3)), (t2, t1, new Vector3(h - 3, 0, -h + 3)) })
        {
            t.transform.position = pos;
            t.exitTeleport = other;
            t.timeOut = 1;
            t.gameObject.AddComponent<PhotonView>();
            t.gameObject.AddComponent<UnityEngine.AI.OffMeshLink>();
            // The trigger is 1×2×1 with its centre one unit up, so it covers the ground up to 2
            // units high.
            BoxCollider box = t.gameObject.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(1, 2, 1);
            box.center = new Vector3(0, 1, 0);
            // The flash renderer is a child named after the teleport, for example TeleportAFlash.
            t.flashLight = Add<MeshRenderer>(t.name + "Flash", t.transform);
        }
        // Both teleports stay inactive until the loop has set each one's exit. Activating them
        // only now means neither wakes while its partner's fields are still unset.
        t1.gameObject.SetActive(true);
        t2.gameObject.SetActive(true);

        // Flags: a base at each end with its flag (removed outside capture the flag).
        foreach (var (team, z) in new[] { (Team.TEAM1, -h + 6), (Team.TEAM2, h - 6) })
        {
            // Team 1's base is six units in from the south wall and team 2's six in from the
            // north: z = -14 and 14 in a 40 arena.
            GameObject fb = Obj("FlagBase" + team);
            fb.transform.position = new Vector3(0, 0, z);
            fb.AddComponent<PhotonView>();
            FlagSpawnPoint fsp = fb.AddComponent<FlagSpawnPoint>();
            fsp.team = team;
            fsp.flagPrefab = prefabs[FlagPrefab];
            // A flag is already placed at the base and named from the team value, for example
            // FlagTEAM1. The spawn point also keeps the prefab.
            GameObject flag = UnityEngine.Object.Instantiate(prefabs[FlagPrefab], fb.transform.position, Quaternion.identity);
            flag.name = "Flag" + team;
            fsp.flag = flag.GetComponent<Flag>();
        }
        Props(h);
    }

    /// <summary>A component whose Awake reads its fields: added on an inactive object, set, then woken.</summary>
    static T Awoken<T>(string name, Action<T> set, Transform parent = null) where T : Component
    {
        // Add with false creates the object inactive, so no Awake on it has run yet. Activating it
        // after set runs Awake with the fields already filled.
        T c = Add<T>(name, parent, false);
        set(c);
        c.gameObject.SetActive(true);
        return c;
    }

    /// <summary>A pick-up point: a trigger, a PhotonView, and the object shown while it can be taken.</summary>
    static T Pickup<T>(string name, Transform parent, Vector3 pos, Action<T> set) where T : ObjectSpawnPoint
    {
        return Awoken<T>(name, p =>
        {
            p.transform.position = pos;
            p.gameObject.AddComponent<PhotonView>();
            // The pick-up trigger is 1.5×2×1.5 with its centre one unit up, so it reaches from the
            // ground to 2 units.
            BoxCollider box = p.gameObject.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(1.5f, 2, 1.5f);
            box.center = new Vector3(0, 1, 0);
            // The shown item is a child renderer named after the point, for example BoostItem.
            p.obj = Add<MeshRenderer>(name + "Item", p.transform).gameObject;
            p.timeout = 15;
            set(p);
        }, parent);
    }

    /// <summary>
    /// Only a collider is added here, no renderer, so the floor, walls and pillar collide but have
    /// nothing drawn.
    /// </summary>
    static void Box(string name, Vector3 pos, Vector3 size)
    {
        BoxCollider b = Add<BoxCollider>(name);
        b.transform.position = pos;
        b.size = size;
    }

    /// <summary>
    /// Yaw turns the point about the vertical axis only.
    /// </summary>
    static SpawnPoint Spawn(string name, Transform parent, Vector3 pos, float yaw = 0)
    {
        SpawnPoint sp = Add<SpawnPoint>(name, parent);
        sp.transform.position = pos;
        sp.transform.eulerAngles = new Vector3(0, yaw, 0);
        return sp;
    }

    /// <summary>GameSettings: the presets of each weapon and grenade (kept across scenes by the first copy).</summary>
    static void Settings()
    {
        GameSettings gs = Add<GameSettings>("GameSettings");
        gs.offlineMaxPlayers = 6;
        gs.waitTime = 10;
        // One inactive preset weapon per PlayerWeaponTypes entry, named Preset plus the weapon's
        // name. Damage, bullet speed and fire rate come from the entry; lifetime 2, spread 2 and
        // the flame colour are the same for all.
        gs.weaponsSettings = PlayerWeaponTypes.Select(w =>
        {
            Weapon p = Add<Weapon>("Preset" + w.name, gs.transform, false);
            p.weaponName = w.name;
            p.bulletName = w.bullet;
            p.bulletLifetime = 2;
            p.damage = w.damage;
            p.bulletSpeed = w.speed;
            p.firerate = w.firerate;
            p.spread = 2;
            p.flameColor = Color.cyan;
            return p;
        }).ToArray();
        // One preset per value of the grenade enum, in enum order, all with the same cooldown,
        // flight and blast values.
        gs.grenadeSettings = Enum.GetValues(typeof(GlobalData.GrenadesNames)).Cast<GlobalData.GrenadesNames>().Select(g =>
        {
            Grenade p = Add<Grenade>("Preset" + g, gs.transform, false);
            p.grenadeName = g;
            p.cooldown = 10;
            p.lifetime = 3;
            p.startSpeed = new Vector2(12, 6);
            p.accel = new Vector2(0, -20);
            p.damage = 30;
            p.expRadius = 6;
            // This name is the key a pool answers to. The flash grenade uses "Flash", the
            // bulletName of FlashPool in Pools; every other grenade uses its enum name plus
            // "Explosion".
            p.explosionName = g == GlobalData.GrenadesNames.FLASH ? "Flash" : g + "Explosion";
            p.grenadeColor = Color.white;
            return p;
        }).ToArray();
    }

    /// <summary>PoolMaster and a pool for every name the code spawns from.</summary>
    static void Pools()
    {
        // The master is built inactive, so every pool added under it is inactive in the hierarchy.
        // They all wake together when the master is activated at the end, after their fields are
        // set.
        GameObject master = Obj("PoolMaster", null, false);
        master.AddComponent<PhotonView>();
        master.AddComponent<PoolMaster>();
        // Adds a pool object named after its key with "Pool" appended, and sets its key, prefab
        // and count.
        void Items(string name, GameObject prefab, int count)
        {
            BulletsPool p = Add<BulletsPool>(name + "Pool", master.transform);
            p.bulletName = name;
            p.prefab = prefab;
            p.count = count;
        }
        // Each bullet type gets a count of 40. Each grenade gets 4, keyed by its enum name and
        // using the prefab stored under that name plus "Item".
        foreach (var (bullet, _) in BulletTypes) Items(bullet, prefabs[bullet], 40);
        foreach (GlobalData.GrenadesNames g in Enum.GetValues(typeof(GlobalData.GrenadesNames)))
            Items(g.ToString(), prefabs[g + "Item"], 4);
        Items("FREEZEExplosion", prefabs["FreezeField"], 4);
        Items("SPIKEExplosion", prefabs["SpikeItem"], 16);
        Items("BodyExplosion", prefabs["BodyExplosionItem"], 4);
        Items("PickUp_01", prefabs["PickUpItem"], 4);
        Items("FlamethroweFlame", prefabs["FlameItem"], 6);
        FlashsPool flashes = Add<FlashsPool>("FlashPool", master.transform); // the flash grenade's bursts
        flashes.bulletName = "Flash";
        flashes.prefab = prefabs["FlashExplosionItem"];
        flashes.count = 4;

        // Makes count inactive renderer children named name plus index, such as Bleed0 to Bleed7
        // for the blood pool.
        GameObject[] Effects(string name, Transform parent, int count) =>
            Enumerable.Range(0, count).Select(i => Add<MeshRenderer>(name + i, parent, false).gameObject).ToArray();
        BloodParticlesPool blood = Add<BloodParticlesPool>("BleedPool", master.transform);
        blood.bulletName = "Bleed";
        blood.mat = new Material((Shader)null);
        blood.particles = Effects("Bleed", blood.transform, 8);
        WeaponFlamesPool flames = Add<WeaponFlamesPool>("WeaponFlamePool", master.transform);
        flames.bulletName = "weaponFlame";
        flames.mat = new Material((Shader)null);
        flames.flames = Effects("Flame", flames.transform, 12);
        // Six more pools of the same kind, eight effects each, keyed by these names.
        foreach (string name in new[] { "PlasmaExplosion", "RocketExplosion", "Smoke", "Steam", "Drop", "BlueSpark" })
        {
            ExplosionsPool ex = Add<ExplosionsPool>(name + "Pool", master.transform);
            ex.bulletName = name;
            ex.mat = new Material((Shader)null);
            ex.explosions = Effects(name, ex.transform, 8);
        }
        PropPools(master.transform);
        // Activating the master last wakes PoolMaster and every pool under it with their fields
        // already set.
        master.SetActive(true);
    }

    /// <summary>The in-match canvas: UIMaster with the start, controls, statistics and info panels, hints, the logo.</summary>
    /// <summary>The controls panel with the move stick (Horizontal/Vertical) and the aim stick (RotX/RotZ,
    /// PressTime, shootTap).</summary>
    static UIPanelBase ControlsPanel(Transform canvas)
    {
        UIPanelBase controls = Add<UIPanelBase>("ControlsPanel", canvas, false);
        controls.type = GlobalData.UIPanel.CONTROLS_PANEL;
        IOStick move = Add<IOStick>("MoveStick", controls.transform);
        move.knob = Obj("MoveKnob", move.transform).transform;
        IOStick aim = Add<IOStick>("AimStick", controls.transform);
        // Only the aim stick is given axis names here; the move stick keeps IOStick's defaults.
        aim.horizontalAxisName = "RotX";
        aim.verticalAxisName = "RotZ";
        aim.pressTimeAxisName = "PressTime";
        aim.tapButtonName = "shootTap";
        aim.knob = Obj("AimKnob", aim.transform).transform;
        return controls;
    }

    static void MatchUI(Transform canvas)
    {
        // Start panel: the countdown before the match.
        UIPanelStart start = Add<UIPanelStart>("StartPanel", canvas, false);
        start.type = GlobalData.UIPanel.START_PANEL;
        start.timerText = Txt("StartTimer", start.transform);

        // Controls: the move and aim sticks, the grenade button (a tap presses and releases the "grenade" virtual button
        // that PlayerControls reads) and timer, the scoreboard button.
        UIPanelBase controls = ControlsPanel(canvas);
        // The handler sends down and then up within the same call, so one click is a whole press
        // of the virtual button.
        Button grenade = Btn("GrenadeButton", controls.transform, () =>
        {
            CrossPlatformInputManager.SetButtonDown("grenade");
            CrossPlatformInputManager.SetButtonUp("grenade");
        });
        // The Image has to be on the button before GetComponent<Image> reads it as the timer's
        // base image.
        grenade.gameObject.AddComponent<Image>();
        GrenadeTimer timer = Add<Image>("GrenadeTimer", grenade.transform).gameObject.AddComponent<GrenadeTimer>();
        timer.baseImg = grenade.GetComponent<Image>();
        // The round clock and the scores stay on screen whatever panel shows.
        Transform hud = Obj("Hud", canvas).transform;
        Txt("RoundTime", hud, "--:--").gameObject.AddComponent<TimeCounter>();
        Txt("LeaderScore", hud).gameObject.AddComponent<PlayerScorePanel>().scoreType = PlayerScorePanel.ScoreType.LEADER;
        Txt("MyScore", hud).gameObject.AddComponent<PlayerScorePanel>().scoreType = PlayerScorePanel.ScoreType.PLAYER;
        // UIMaster.instance is read when the button is clicked, not while the scene is built, so
        // UIMaster does not have to exist yet.
        Btn("ShowStatsButton", controls.transform, () => UIMaster.instance.ShowPanel(GlobalData.UIPanel.STATS_PANEL));

        // Statistics: the scoreboard of the mode played.
        UIPanelMatchStats stats = Add<UIPanelMatchStats>("StatsPanel", canvas, false);
        stats.type = GlobalData.UIPanel.STATS_PANEL;
        // An empty prefix keeps the plain names. The results copy uses "Results" so the two sets
        // of names differ, and a lookup by name, as Host does, finds each one.
        Scoreboards(stats.transform, "");
        // ClickByEscapeKey lets the Escape key act as this button, returning from the stats panel
        // to the controls.
        Btn("HideStatsButton", stats.transform, () => UIMaster.instance.ShowPanel(GlobalData.UIPanel.CONTROLS_PANEL)).gameObject.AddComponent<ClickByEscapeKey>();

        // Info: a death or the round's end, the respawn countdown and button, leave, the results.
        UIPanelRespawn info = Add<UIPanelRespawn>("InfoPanel", canvas, false);
        info.type = GlobalData.UIPanel.INFO_PANEL;
        info.messageText = new[] { Txt("InfoMessage", info.transform) };
        info.timerText = Txt("InfoTimer", info.transform);
        info.respawnButton = Btn("RespawnButton", info.transform, info.SendRespawn);
        // The button is made without a handler because the handler is a method of the LeaveButton
        // component, which only exists after AddComponent. The restart button below follows the
        // same order.
        info.leaveButton = Btn("LeaveButton", info.transform, null, false);
        info.leaveButton.onClick.AddListener(info.leaveButton.gameObject.AddComponent<LeaveButton>().OnClick);
        // The results start hidden inside the info panel.
        info.resultsPanel = Obj("ResultsPanel", info.transform, false);
        Scoreboards(info.resultsPanel.transform, "Results");
        // The round's final screen: leave, or play the map again.
        Btn("FinalLeaveButton", info.resultsPanel.transform, info.resultsPanel.AddComponent<FinalScreen>().LeaveRoom);
        Button restart = Btn("RestartButton", info.resultsPanel.transform, null);
        restart.onClick.AddListener(restart.gameObject.AddComponent<RestartButton>().OnClick);
        RoundExp(info.resultsPanel.transform);

        Awoken<HintPanel>("HintPanel", h => h.HintPrefab = prefabs["HintItem"], canvas);
        LogoInGame logo = Add<LogoInGame>("LogoInGame", canvas);
        logo.letters = Enumerable.Range(0, 4).Select(i => Add<RandomMovRot>("LogoInGameLetter" + i, logo.transform).gameObject).ToArray();

        // UIMaster is woken last, after every panel is under the canvas, and with its canvas and
        // grenade timer already set.
        Awoken<UIMaster>("UIMaster", u => { u.gameObject.AddComponent<PhotonView>(); u.canvas = canvas; u.grenadeTimer = timer; });
    }

    /// <summary>One scoreboard for each mode; the panel shows the one of the mode played.</summary>
    static void Scoreboards(Transform parent, string prefix)
    {
        // Deathmatch has a single grid. Each team mode gets a grid and a total score text for red
        // and for green.
        StatsPanelDM dm = Add<StatsPanelDM>(prefix + "StatsDM", parent, false);
        dm.gamemode = Mode.DEATHMATCH_;
        dm.playerStatsPrefab = prefabs["StatsRowDM"];
        dm.gridGroup = Obj(prefix + "GridDM", dm.transform).transform;
        foreach (var (mode, name) in new[] { (Mode.TEAM_DEATHMATCH_, "TDM"), (Mode.CAPTURE_THE_FLAG_, "CTF") })
        {
            GameObject go = Obj(prefix + "Stats" + name, parent, false);
            Transform g1 = Obj(prefix + "GridRed" + name, go.transform).transform, g2 = Obj(prefix + "GridGreen" + name, go.transform).transform;
            Text t1 = Txt(prefix + "ScoreRed" + name, go.transform), t2 = Txt(prefix + "ScoreGreen" + name, go.transform);
            if (mode == Mode.TEAM_DEATHMATCH_)
            {
                var p = go.AddComponent<StatsPanelTDM>();
                p.gamemode = mode;
                p.playerStatsTeam1Prefab = p.playerStatsTeam2Prefab = prefabs["StatsRowTDM"];
                p.gridTeam1 = g1; p.gridTeam2 = g2; p.totalScoreTeam1 = t1; p.totalScoreTeam2 = t2;
            }
            else
            {
                var p = go.AddComponent<StatsPanelCTF>();
                p.gamemode = mode;
                // CTF uses the same row prefab as TDM, for both teams.
                p.playerStatsTeam1Prefab = p.playerStatsTeam2Prefab = prefabs["StatsRowTDM"];
                p.gridTeam1 = g1; p.gridTeam2 = g2; p.totalScoreTeam1 = t1; p.totalScoreTeam2 = t2;
            }
        }
    }
}
