// Map props, visual effects and debug tools, built into the scenes where they live: the hatch, the robot spawner
// and its waypoints, the camera's post-processing, the blood vignette, the benchmark, the emitters, movers and
// scrollers of the map's decor (Props, called from BuildMap); their pools (PropPools, from Pools); the quad damage
// rings and the speed boost's trail and light on the player (PlayerEffects, from BuildPlayer) and the robot prefab
// (PropPrefabs, from BuildPrefabs); the debug buttons and counters in the menu (DebugTools, from BuildMenu) and the
// pick-up icon studio, a scene of its own ("pickupStudio"). No art: renderers are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.AI;
using UnityEngine.UI;

public static partial class Scenes
{
    public const string RobotPrefab = "Robot", PickupStudio = "pickupStudio";

    /// <summary>The waypoint ids of the robot's route, in the order the spawner holds them, and their places.</summary>
    public static readonly (int id, Vector3 pos)[] RobotRoute =
        { (2, new Vector3(14, 0, -6)), (0, new Vector3(8, 0, -12)), (3, new Vector3(8, 0, -6)), (1, new Vector3(14, 0, -12)) };

    static void PropPrefabs()
    {
        GameObject go = Obj(RobotPrefab);
        PhotonView view = go.AddComponent<PhotonView>();
        Robot robot = go.AddComponent<Robot>();
        robot.bigExplosion = true;
        view.ObservedComponents.Add(robot);
        go.AddComponent<NavMeshAgent>().speed = 4;
        go.AddComponent<MeshRenderer>();
        Register(go);
    }

    /// <summary>The pools the props spawn from: the robot's explosions, the duster's dust.</summary>
    static void PropPools(Transform master)
    {
        foreach (string name in new[] { "Explosions", "Dust" })
        {
            ExplosionsPool ex = Add<ExplosionsPool>(name + "Pool", master);
            ex.bulletName = name;
            ex.mat = new Material((Shader)null);
            ex.explosions = Enumerable.Range(0, 8).Select(i => Add<MeshRenderer>(name + i, ex.transform, false).gameObject).ToArray();
        }
    }

    /// <summary>The quad damage rings on a player (the shield and fast-shot effects are built with the player); shown at
    /// first, QuadDamageFX hides them once it has faded them out. The speed boost's trail (FlashFX: a flash quad at a time,
    /// and its face) and light (FlashFXDropLight).</summary>
    static void PlayerEffects(GameObject player)
    {
        QuadDamageFX quad = Add<QuadDamageFX>("QuadDamageFX", player.transform);
        QuadDamageRingsYMover rings = Add<QuadDamageRingsYMover>("QuadRings", quad.transform);
        Add<MeshRenderer>("QuadRingsMesh", rings.transform).sharedMaterial = new Material((Shader)null);
        for (int i = 0; i < 2; i++)
            Add<MeshRenderer>("QuadEmitRingMesh" + i, Add<QuadeDamageEmmitRing>("QuadEmitRing" + i, quad.transform).transform);
        FlashFX trail = Add<FlashFX>("BoostTrail", player.transform);
        trail.flash = Enumerable.Range(0, 3).Select(i => Add<MeshRenderer>("BoostFlash" + i, trail.transform, false).transform).ToArray();
        trail.face = Obj("BoostFace", trail.transform, false);
        Add<MeshRenderer>("BoostLight", player.transform).gameObject.AddComponent<FlashFXDropLight>();
    }

    /// <summary>The map's props and effects, in an arena of half size h.</summary>
    static void Props(float h)
    {
        // The hatch: two sashes slide apart, a light column with its collider grows, rocks fly up while open.
        Hatch hatch = Add<Hatch>("Hatch");
        hatch.transform.position = new Vector3(-12, 0, -12);
        hatch.gameObject.AddComponent<PhotonView>();
        hatch.sash1 = Add<MeshRenderer>("Sash1", hatch.transform).transform;
        hatch.sash1.localPosition = new Vector3(-0.5f, 0, 0);
        hatch.sash2 = Add<MeshRenderer>("Sash2", hatch.transform).transform;
        hatch.sash2.localPosition = new Vector3(0.5f, 0, 0);
        hatch.hatchLight = Add<MeshRenderer>("HatchLight", hatch.transform).transform;
        hatch.lightCollider = hatch.hatchLight.gameObject.AddComponent<CapsuleCollider>();
        hatch.lightCollider.isTrigger = true;
        hatch.lightCollider.radius = 1;
        hatch.flyingRocks = Obj("FlyingRocks", hatch.transform).transform;
        for (int i = 0; i < 3; i++)
        {
            FlyingRock rock = Add<FlyingRock>("Rock" + i, hatch.flyingRocks);
            rock.gameObject.AddComponent<MeshRenderer>();
            rock.transform.localPosition = new Vector3(0.3f * (i - 1), -i * 0.3f, 0);
            rock.tintColor = Color.gray;
            rock.ZeroY = 3;
        }
        hatch.rocksSpeed = 2;
        hatch.reinitialize = hatch.play = true;

        // The robot's spawner, holding the waypoints of its route.
        Spawner spawner = Add<Spawner>("RobotSpawner");
        spawner.transform.position = RobotRoute[1].pos;
        spawner.gameObject.AddComponent<PhotonView>();
        spawner.objPrefab = prefabs[RobotPrefab];
        foreach (var (id, pos) in RobotRoute)
        {
            Waypoint wp = Add<Waypoint>("Waypoint" + id, spawner.transform);
            wp.transform.position = pos;
            wp.waypointID = id;
            wp.waitTime = id == 2 ? 1 : 0;
        }

        // The camera's image effect, the blood vignette over the match UI, the frame-rate benchmark.
        Camera cam = Camera.main;
        PostProcessing post = cam.gameObject.AddComponent<PostProcessing>();
        post.shader = Shader.Find("PostProcessing");
        post.vignette = Add<MeshRenderer>("Vignette", cam.transform);
        post.vignette.sharedMaterial = new Material(post.shader);
        cam.gameObject.AddComponent<ScreenShooter>();
        Transform canvas = GameObject.Find("Canvas").transform;
        Add<Blood_Vignette>("BloodVignette", canvas).objects = new[] { Add<Image>("BloodLeft", canvas), Add<Image>("BloodRight", canvas) };
        Add<BenchMark>("BenchMark");

        // Emitters: sparks, drops and steam drift up from their anchors; dust in a box; leaves blow across.
        Transform decor = Obj("Decor").transform;
        decor.position = new Vector3(0, 0, h - 8);
        Transform[] Anchors(string name, Transform parent) =>
            Enumerable.Range(0, 2).Select(i => { Transform a = Obj(name + i, parent).transform; a.localPosition = new Vector3(4 * i - 2, 0, 0); return a; }).ToArray();
        BlueSparkEmitter sparks = Add<BlueSparkEmitter>("BlueSparks", decor);
        (sparks.positions, sparks.pool, sparks.scatter, sparks.moveUpSpeed, sparks.frequency) = (Anchors("SparkAnchor", sparks.transform), Obj("SparkDrift", sparks.transform).transform, 0.5f, 0.5f, 4);
        DropsEmitter drops = Add<DropsEmitter>("Drops", decor);
        (drops.positions, drops.pool, drops.scatter, drops.moveUpSpeed, drops.frequency) = (Anchors("DropAnchor", drops.transform), Obj("DropDrift", drops.transform).transform, 0.5f, 0.2f, 4);
        SteamEmitter steam = Add<SteamEmitter>("Steam", decor);
        (steam.positions, steam.pool, steam.scatter, steam.moveUpSpeed, steam.frequency) = (Anchors("SteamAnchor", steam.transform), Obj("SteamDrift", steam.transform).transform, 0.5f, 0.5f, 4);
        Duster dust = Add<Duster>("Duster", decor);
        dust.frequency = 2;
        dust.transform.localScale = new Vector3(4, 1, 4);
        Transform leafBox = Obj("LeafBox", decor).transform;
        leafBox.localPosition = new Vector3(0, 2, 0);
        leafBox.localScale = new Vector3(10, 4, 6);
        for (int i = 0; i < 3; i++)
        {
            FlyingLeaves leaf = Add<FlyingLeaves>("Leaf" + i, decor, false);
            leaf.gameObject.AddComponent<MeshRenderer>();
            (leaf.box, leaf.force, leaf.gravity) = (leafBox, new Vector3(2, 0, 0), 1);
            leaf.gameObject.SetActive(true);
        }
        Transform sky = Obj("Sparkles", decor).transform;
        Sparkle sparkle = Add<Sparkle>("Sparkle", sky);
        (sparkle.speed, sparkle.rotSpeed, sparkle.scatter) = (3, 1, 30);
        PowerSurges surges = Add<PowerSurges>("PowerSurges", decor);
        (surges.lightsMaterial, surges.lightsColor, surges.offset, surges.surgesIntencity, surges.surgesFrequency) = (new Material((Shader)null), Color.yellow, 0.5f, 0.1f, 1);
        Add<LightRing>("LightRing", decor);

        // Movers and scrollers (RandomMovRot moves the logo's letters, in the boot scene and the match UI).
        Add<ConstMov>("Cloud", decor).mov = new Vector3(0.5f, 0, 0);
        ConstRot fan = Add<ConstRot>("Fan", decor);
        fan.speed = 90;
        fan.gameObject.AddComponent<MeshRenderer>();
        Add<EditorConstRot>("Gear", decor).speed = new Vector3(0, 0, 45);
        SinMove buoy = Add<SinMove>("Buoy", decor);
        (buoy.direction, buoy.speed) = (new Vector3(0, 1, 0), 1);
        Add<SinRot>("Sign", decor).effect = new Vector3(5, 5, 5);
        Add<MaterialScroller>("FireScroller", decor).materials = new[] { new Material((Shader)null) };
        Manual_Material_Scroller manual = Add<Manual_Material_Scroller>("ManualScroller", decor);
        (manual.mat, manual.offset) = (new Material((Shader)null), 2.7f);
        RotorMaterialScroller rotor = Add<RotorMaterialScroller>("Rotor", decor);
        (rotor.mat, rotor.speed) = (new Material((Shader)null), 0.5f);
        Add<MeshRenderer>("Fog", decor).gameObject.AddComponent<FogScroler>().speed = 0.1f;
        Add<GearsScroller>("GearsSheet", decor).material = new Material((Shader)null);
        Add<FaseCamera>("Billboard", decor);
        Add<FlashBallRotate>("FlashBall", decor);
        Add<ReflectObject>("FanReflection", decor).referenceObject = fan.transform;
        Transform arrowTarget = Obj("ArrowTarget", decor).transform;
        Add<Arrow>("Arrow", arrowTarget).transform.localPosition = new Vector3(0, 2, 0);
    }

    /// <summary>The menu's debug tools: money, premium and clear buttons, the frame and resolution counters.</summary>
    static void DebugTools(Transform canvas)
    {
        Transform panel = Obj("DebugTools", canvas).transform;
        DebugButton<AddMoneyButton>("AddMoneyButton", panel, b => b.moneyCount = 1000, b => b.AddMoney);
        DebugButton<BuyPremiumButton>("BuyPremiumButton", panel, b => b.periodInDays = 1, b => b.BuyPremium);
        DebugButton<ClearPrefsButton>("ClearPrefsButton", panel, b => { }, b => b.ClearPrefs);
        Add<GFPSCounter>("FPSCounter", panel);
        Txt("Resolution", panel).gameObject.AddComponent<ResCounter>();
    }

    /// <summary>A debug button: its component removes it in a release build (on Awake), else a tap does its work.</summary>
    static void DebugButton<T>(string name, Transform parent, Action<T> set, Func<T, UnityAction> click) where T : Component
    {
        Button b = Btn(name, parent, null, false);
        T c = b.gameObject.AddComponent<T>();
        set(c);
        b.onClick.AddListener(click(c));
        b.gameObject.SetActive(true);
    }

    /// <summary>The pick-up icon studio: a turning stage with a weapon on it, shot from the camera in 30 steps.</summary>
    static void BuildPickupStudio()
    {
        MainCamera().transform.position = new Vector3(0, 1, -3);
        Transform stage = Obj("Stage").transform;
        Add<MeshRenderer>("StageWeapon", stage);
        WeaponPickUpCreator creator = Add<WeaponPickUpCreator>("PickUpCreator", null, false);
        (creator.stage, creator.imageName) = (stage, "PLASMAGUN");
        creator.gameObject.SetActive(true);
    }
}
