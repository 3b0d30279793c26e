/*
 * Plays the first offline deathmatch map and checks the map's props and effects against the time
 * that passes. The covered behaviour runs from the hatch schedule, the robot patrol,
 * post-processing and the benchmark, through the pools, emitters, movers, scrollers and power-up
 * effects. Map loads the match and, when alone, caps the room at one player; tests that need
 * shooting pass alone: false and call Match.Fight. The last two tests check the menu's debug
 * tools, which show only when Debug.isDebugBuild is set before the menu loads. They also check
 * screenshots, caught by swapping Debug.output and restored in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The map's props and effects, the menu's debug tools, the pick-up icon studio.</summary>
public class PropsTests
{
    /// <summary>
    /// Expects an active object with that name; GetComponent gives null if it lacks the component.
    /// </summary>
    static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    /// <summary>An offline deathmatch on the first map; without bots when alone.</summary>
    static void Map(bool alone = true)
    {
        Match.Load("DeathmatchOffline");
        // The cap is set after the load, on the room the match created.
        if (alone) PhotonNetwork.room.MaxPlayers = 1;
    }

    [Fact]
    public void HatchOpensAndClosesOnTheMastersScheduleWithItsSashesLightAndRocks()
    {
        Map();
        Hatch hatch = Object.FindObjectOfType<Hatch>();
        Transform rocks = hatch.flyingRocks;
        // The rocks' start height is kept to check that they rise 2 in the first second.
        float rocksY = rocks.position.y;
        // The master opens it at the start (the first frame, with no last frame time, opens it at once); rocks fly up.
        Assert.Equal(1f, hatch.value);
        // Open puts sash1 at x 0.5 and sash2 at -0.5, and closed swaps them; the light collider
        // goes from radius 1 to 0.001.
        Assert.Equal((0.5f, -0.5f), (hatch.sash1.localPosition.x, hatch.sash2.localPosition.x));
        Assert.True(hatch.hatchLight.gameObject.activeSelf && hatch.lightCollider.enabled);
        Assert.Equal(1f, hatch.lightCollider.radius);
        Host.Wait(1f);
        Assert.Equal(rocksY + 2f, rocks.position.y, 0.05f);

        // It closes 8 s after opening (3 rock parties), within a second; the rocks stop on their band.
        while (hatch.value == 1f) Host.Wait(0.02f);
        // Polling every 0.02 s catches the first frame the value leaves 1, so closing marks when
        // the close began.
        float closing = Time.time;
        Host.Wait(1.1f);
        Assert.Equal(0f, hatch.value);
        Assert.Equal((-0.5f, 0.5f), (hatch.sash1.localPosition.x, hatch.sash2.localPosition.x));
        Assert.False(hatch.hatchLight.gameObject.activeSelf || hatch.lightCollider.enabled);
        Assert.Equal(0.001f, hatch.lightCollider.radius);
        Assert.Equal(-4f, hatch.hatchLight.localPosition.y, 0.01f);
        while (Mathf.Repeat((rocks.position.y - hatch.transform.position.y) / 15f, 1f) > 0.1f) Host.Wait(0.02f);
        // The rocks cycle on a 15-unit band above the hatch; the loop waits until their offset is
        // within the band's first tenth (16.5 above gives Repeat(1.1, 1) = 0.1), where they should
        // then stay while closed.
        float stopped = rocks.position.y;
        Host.Wait(1f);
        Assert.Equal(stopped, rocks.position.y);

        // 8 s after closing it opens again, this time over a second.
        while (hatch.value == 0f) Host.Wait(0.02f);
        // Reopening starts 8 s after closing began, within 0.05 s; halfway through the one-second
        // opening the value is 0.5 and sash1 at x 0.
        Assert.Equal(8f, Time.time - closing, 0.05f);
        Host.Wait(0.5f);
        Assert.Equal(0.5f, hatch.value, 0.05f);
        Assert.Equal(0f, hatch.sash1.localPosition.x, 0.05f);
        Assert.True(hatch.hatchLight.gameObject.activeSelf);
    }

    [Fact]
    public void TheSpawnerMakesTheRobotWhichPatrolsItsWaypointsInIdOrderAndExplodes()
    {
        Map();
        GameObject robot = GameObject.Find("Robot(Clone)");
        Assert.True(robot.GetComponent<PhotonView>().isSceneView);
        Assert.Empty(Object.FindObjectOfType<Spawner>().GetComponentsInChildren<Waypoint>()); // handed to the robot
        Waypoint[] wps = Object.FindObjectsOfType<Waypoint>();
        Assert.Equal(4, wps.Length);

        var reached = new List<int>();
        // 300 steps of 0.02 s give the robot 6 s; a waypoint counts as reached within 0.3 of it,
        // and consecutive hits on the same one are recorded once.
        for (int i = 0; i < 300; i++)
        {
            Waypoint at = wps.FirstOrDefault(w => Vector3.Distance(w.transform.position, robot.transform.position) < 0.3f);
            if (at && (reached.Count == 0 || reached.Last() != at.waypointID)) reached.Add(at.waypointID);
            Host.Wait(0.02f);
        }
        // For example, reached [0, 1, 2, 3, 0, 1] drops the leading 0 and takes 1, 2, 3, 0.
        Assert.Equal(new[] { 1, 2, 3, 0 }, reached.SkipWhile(id => id == 0).Take(4)); // from the start (0) on

        var pool = Find<ExplosionsPool>("ExplosionsPool");
        // Explode is expected to switch on the pool's first item at once and put the robot back on
        // waypoint 0.
        robot.GetComponent<Robot>().Explode();
        Assert.True(pool.first.activeSelf);
        Assert.Equal(Scenes.RobotRoute.First(w => w.id == 0).pos, robot.transform.position); // back to the start
        var blasts = new HashSet<GameObject> { pool.first };
        // Sampling pool.first over ten frames must give more than one object as later blasts take
        // further items.
        for (int i = 0; i < 10; i++) { Host.Wait(0.02f); blasts.Add(pool.first); }
        Assert.True(blasts.Count > 1); // the big explosion's later blasts
    }

    [Fact]
    public void PostProcessingFlashesOnAFragFollowsHealthAndCapsFrameRateAndResolution()
    {
        // The screen is set above 1920x1080 to check that the map caps it; finally restores
        // 1280x720 even if the load throws.
        Screen.width = 2560;
        Screen.height = 1440;
        try
        {
            Map(alone: false);
            Assert.Equal((1920, 1080), (Screen.width, Screen.height));
        }
        finally { Screen.width = 1280; Screen.height = 720; }
        Match.Fight();
        Assert.Equal(30, Application.targetFrameRate);
        Material vignette = Camera.main.GetComponent<PostProcessing>().vignette.sharedMaterial;
        Assert.Equal(new Color(0, 0, 0, 0.5f), vignette.GetColor("_VignetteColor"));
        Assert.Equal(1f, Shader.GetGlobalFloat("_Helth"));
        Assert.Null(Camera.main.targetTexture); // rendered to its own texture, then back to the screen
        Material effect = Graphics.lastMaterial;
        Host.Wait(0.02f);
        Assert.Same(effect, Graphics.lastMaterial); // one material for all frames

        // The bot must be alive, visible and unshielded for the 1000 damage to kill it and count
        // as a frag.
        Player me = Player.LocalPlayer, bot = Match.Players.First(p => p != me && p.health > 0 && p.isVisible && !p.PlayerData.shield);
        bot.SendApplyDamage(1000, me.photonView.viewID, bot.transform.position, Vector3.up, 0);
        Host.Wait(0.04f);
        // 0.04 s after the frag the vignette's red lies between 0.45 and 0.5; a second later it is
        // plain half-alpha black again.
        Assert.InRange(vignette.GetColor("_VignetteColor").r, 0.45f, 0.5f);
        Host.Wait(1f);
        Assert.Equal(new Color(0, 0, 0, 0.5f), vignette.GetColor("_VignetteColor"));

        // Health: the world loses colour below 50, and the blood vignette shows.
        Image blood = Find<Image>("BloodLeft");
        // Health 25 gives _Helth 0.5, that is 25 of 50, and blood alpha 0.25; health 100 gives 1
        // and 0.
        me.health = 25;
        Host.Wait(0.02f);
        Assert.Equal(0.5f, Shader.GetGlobalFloat("_Helth"), 0.01f);
        Assert.Equal(0.25f, blood.color.a, 0.01f);
        me.health = 100;
        Host.Wait(0.02f);
        Assert.Equal((1f, 0f), (Shader.GetGlobalFloat("_Helth"), blood.color.a));
    }

    [Fact]
    public void TheBenchMarkLowersQualityOnlyWhenFramesAreSlow()
    {
        Map();
        GameObject bench = GameObject.Find("BenchMark");
        // Host.Wait runs 50 frames a second, so the bench turns itself off with high quality kept;
        // in the second run Engine.Run steps 0.05 s, 20 a second, which lowers quality and sets
        // the shader LOD to 200.
        Host.Wait(3f); // 50 frames a second
        Assert.False(bench.activeSelf);
        Assert.True(GlobalData.highQuality);

        Map();
        Engine.Run(3f, 0.05f); // 20 frames a second
        Assert.False(GlobalData.highQuality);
        Assert.Equal(200, Shader.globalMaximumLOD);
        // The global quality and LOD are set back so later tests start at high quality.
        GlobalData.highQuality = true;
        Shader.globalMaximumLOD = int.MaxValue;
    }

    [Fact]
    public void PoolsHandOutTheirItemsWithTheirColours()
    {
        // flamesColor is cleared first, so any colour found below was written during this match.
        Array.Clear(GlobalData.flamesColor);
        Map(alone: false);
        Match.Fight();
        Player me = Player.LocalPlayer, bot = Match.Players.First(p => p != me);
        // A weapon pick-up: the burst in the point's colour, gone after a second.
        Vector3 point = GameObject.Find("WeaponPoint").transform.position;
        // Standing on the weapon point picks up the weapon; its burst sits exactly at the point
        // and is expected red.
        me.transform.position = point;
        Host.Wait(0.1f);
        PickUp_01_FX burst = Object.FindObjectsOfType<PickUp_01_FX>().First(b => b.transform.position == point);
        Assert.Equal(Color.red, burst.GetComponent<Renderer>().material.GetColor("_Color"));
        Host.Wait(1f);
        Assert.False(burst.gameObject.activeSelf);

        Host.Wait(2f); // the bots shoot: muzzle flames and coloured plasma blasts
        // An xyz of (0, 1, 1) among the flame colours shows the bots fired; the shader global must
        // be the same array object as GlobalData's.
        Assert.Contains(GlobalData.flamesColor, c => (c.x, c.y, c.z) == (0, 1, 1));
        Assert.Same(GlobalData.flamesColor, Shader.GetGlobal("_flamesColor"));
        Assert.Contains(GlobalData.explosionsColor, c => c != Vector4.zero);

        // A kill: the body bursts and bleeds.
        bot = Match.Players.First(p => p != me && p.health > 0 && p.isVisible && !p.PlayerData.shield);
        bot.SendApplyDamage(1000, me.photonView.viewID, bot.transform.position, Vector3.up, 0);
        // The body explosion nearest the dead bot is taken as its body.
        var body = Object.FindObjectsOfType<BodyExplosion>().OrderBy(b => Vector3.Distance(b.transform.position, bot.transform.position)).First();
        Assert.Contains(AkSoundEngine.PostedEvents, e => e.eventName == "bloodSplat" && e.gameObject == body.gameObject);
        Host.Wait(1f);
        // After 1 s the body's _Mod has faded to about 0.4, and by 2.1 s the body is off; the
        // bleed pool's first item is expected among its particles.
        Assert.Equal(0.4f, body.GetComponentInChildren<SkinnedMeshRenderer>().material.GetFloat("_Mod"), 0.03f);
        Host.Wait(1.1f);
        Assert.False(body.gameObject.activeSelf);
        Assert.Contains(Find<BloodParticlesPool>("BleedPool").particles, p => p == Find<BloodParticlesPool>("BleedPool").first);


        // Flashes: round robin from the second item.
        GameObject f1 = PoolMaster.instance.SendSpawnObject("Flash", Vector3.one, Vector3.up);
        GameObject f2 = PoolMaster.instance.SendSpawnObject("Flash", Vector3.zero, Vector3.up);
        Assert.True(f1.activeSelf && f2.activeSelf && f1 != f2);
        Assert.Equal(Vector3.one, f1.transform.position);
    }

    [Fact]
    public void EmittersSpawnFromTheirPoolsAroundTheirAnchorsAndDrift()
    {
        Map();
        Transform T(string n) => GameObject.Find(n).transform;
        float drift = T("SparkDrift").position.y;
        Vector3 leaf = T("Leaf0").position, sparkle = T("Sparkle").localPosition;
        Host.Wait(1f);

        // Each pool's newest item is expected within 0.7 of a child of its emitter whose name
        // contains Anchor.
        foreach (var (pool, emitter) in new[] { ("BlueSparkPool", "BlueSparks"), ("DropPool", "Drops"), ("SteamPool", "Steam") })
        {
            Vector3 p = Find<ExplosionsPool>(pool).first.transform.position;
            Assert.Contains(T(emitter).Cast<Transform>(), a => a.name.Contains("Anchor") && Vector3.Distance(a.position, p) < 0.7f);
        }
        // SparkDrift rises 0.5 per second.
        Assert.Equal(drift + 0.5f, T("SparkDrift").position.y, 0.02f);
        Vector3 dust = Find<ExplosionsPool>("DustPool").first.transform.position - T("Duster").position;
        // Dust appears within ±2.1 by ±0.6 by ±2.1 around the Duster.
        Assert.True(Mathf.Abs(dust.x) <= 2.1f && Mathf.Abs(dust.y) <= 0.6f && Mathf.Abs(dust.z) <= 2.1f);

        Assert.NotEqual(leaf, T("Leaf0").position);
        Vector3 inBox = T("Leaf0").position - T("LeafBox").position;
        // Leaves move but stay within ±5, ±2 and ±3 of the LeafBox.
        Assert.True(Mathf.Abs(inBox.x) <= 5 && Mathf.Abs(inBox.y) <= 2 && Mathf.Abs(inBox.z) <= 3);
        Assert.NotEqual(sparkle, T("Sparkle").localPosition);
        PowerSurges surges = Find<PowerSurges>("PowerSurges");
        Color surge = surges.lightsMaterial.GetColor("_Color");
        Assert.Equal(surges.lightsColor * surge.r, surge); // the lights' colour, dimmed by the surge
        Vector3 ring = T("LightRing").localEulerAngles;
        // DeltaAngle turns x into a signed angle, e.g. 350 into -10, which must lie in [-15, 15)
        // while y stays 90.
        Assert.True(Mathf.DeltaAngle(0, ring.x) >= -15 && Mathf.DeltaAngle(0, ring.x) < 15 && Mathf.Approximately(ring.y, 90));
        Transform rock = T("Rock0");
        // A rock's alpha is 1 minus its height above ZeroY, so 0.3 above gives 0.7.
        Assert.Equal(1 - (rock.position.y - rock.GetComponent<FlyingRock>().ZeroY), rock.GetComponent<Renderer>().material.GetColor("_Color").a, 0.05f);
    }

    [Fact]
    public void LeavesThatFallOnTheFloorLieThereAndFadeOut()
    {
        Map();
        // With the box on the floor, a leaf can land within the wait; the loop checks up to 1000
        // frames, 20 s, for a leaf whose _Mod has begun to fall.
        GameObject.Find("LeafBox").transform.localPosition = new Vector3(0, 1.5f, 0); // the floor inside the box
        Material Mat(FlyingLeaves l) => l.GetComponent<Renderer>().material;
        FlyingLeaves leaf = null;
        for (int i = 0; i < 1000 && !leaf; i++)
        {
            Host.Wait(0.02f);
            leaf = Object.FindObjectsOfType<FlyingLeaves>().FirstOrDefault(l => Mat(l).GetFloat("_Mod") < 1);
        }
        Vector3 landed = leaf.transform.position;
        // A landed leaf lies at y 0 and stays put, its _Mod near 0.48 half a second later.
        Assert.Equal(0f, landed.y, 0.001f);
        Host.Wait(0.5f);
        Assert.Equal(landed, leaf.transform.position);
        Assert.Equal(0.48f, Mat(leaf).GetFloat("_Mod"), 0.03f);
    }

    [Fact]
    public void MoversAndScrollersChangeTheirTransformsAndMaterials()
    {
        Map();
        Transform T(string n) => GameObject.Find(n).transform;
        Vector3 cloud = T("Cloud").position, fan = T("Fan").eulerAngles, gear = T("Gear").localEulerAngles;
        Quaternion sign = T("Sign").rotation, ball = T("FlashBall").rotation;
        Host.Wait(1f);

        // Over the second the cloud moves 0.5 in x, the fan turns 90 degrees in y and the gear 45
        // in z; the buoy's height is |sin| of real time since start.
        Assert.Equal(cloud.x + 0.5f, T("Cloud").position.x, 0.01f);
        Assert.Equal(0, Mathf.DeltaAngle(fan.y + 90, T("Fan").eulerAngles.y), 0.5f);
        Assert.Equal(0, Mathf.DeltaAngle(T("Fan").eulerAngles.y, T("FanReflection").eulerAngles.y), 2f); // a frame behind
        Assert.Equal(0, Mathf.DeltaAngle(gear.z + 45, T("Gear").localEulerAngles.z), 0.5f);
        Assert.Equal(Mathf.Abs(Mathf.Sin(Time.realtimeSinceStartup)), T("Buoy").position.y, 0.01f);
        Assert.NotEqual(sign, T("Sign").rotation);
        Assert.NotEqual(ball, T("FlashBall").rotation);
        Transform billboard = T("Billboard");
        Assert.True(Vector3.Angle(billboard.forward, Camera.main.transform.position - billboard.position) < 1);
        Transform arrow = Object.FindObjectOfType<Arrow>().transform;
        Assert.Null(arrow.parent);
        Assert.InRange(arrow.localScale.x, 0f, 1.5f);

        // The fire offset is a whole multiple of 1/8, so times 8 its fraction is 0.
        Assert.Equal(0, Find<MaterialScroller>("FireScroller").materials[0].mainTextureOffset.x * 8 % 1, 0.001f);
        Assert.Same(GlobalData.explosionsColor, Shader.GetGlobal("_inColor"));
        // The rotor and fog offsets wrap Time.time times 0.5 and 0.1 into [0, 1), e.g. at 2.6 s
        // they are 0.3 and 0.26.
        Assert.Equal(2 / 6f, Find<Manual_Material_Scroller>("ManualScroller").mat.GetFloat("_offSet"), 0.001f);
        Assert.Equal(Mathf.Repeat(Time.time * 0.5f, 1), Find<RotorMaterialScroller>("Rotor").mat.GetTextureOffset("_MainTex").x, 0.001f);
        Assert.Equal(Mathf.Repeat(Time.time * 0.1f, 1), Find<Renderer>("Fog").material.GetTextureOffset("_MainTex").x, 0.001f);
        Assert.NotEqual(Vector2.zero, Find<GearsScroller>("GearsSheet").material.mainTextureOffset);
    }

    [Fact]
    public void QuadDamageAndShieldEffectsFollowThePlayersPowerUps()
    {
        Map();
        Match.Fight();
        Player me = Player.LocalPlayer;
        PlayerData data = me.GetComponent<PlayerData>();
        GameObject rings = me.GetComponentInChildren<QuadDamageRingsYMover>(true).gameObject;
        Assert.False(rings.activeSelf); // faded out at the start

        // Standing on the QuadDamage point grants it within 0.5 s, showing the rings and setting
        // every emitting ring moving.
        me.transform.position = GameObject.Find("QuadDamage").transform.position;
        Host.Wait(0.5f);
        Assert.True(data.HasQuadDamage && rings.activeSelf);
        Assert.All(me.GetComponentsInChildren<QuadeDamageEmmitRing>(), r => Assert.True(r.moving));
        Assert.InRange(rings.GetComponentInChildren<Renderer>().sharedMaterial.GetFloat("_Mod"), 0.1f, 1f);

        CharacterController body = me.GetComponent<CharacterController>();
        // The shield widens the controller from 0.5 to 0.65 while it lasts.
        Assert.Equal(0.5f, body.radius);
        GameObject shield = me.GetComponentInChildren<ShieldFX>().shield;
        me.transform.position = GameObject.Find("Shield").transform.position;
        Host.Wait(0.5f);
        Assert.True(data.shield && shield.activeSelf);
        Assert.Equal(0.65f, body.radius);
        Assert.True(shield.GetComponent<Renderer>().material.GetFloat("_Displace") > 0.1f);

        // Eleven seconds later both power-ups have run out and the radius is back to 0.5.
        Host.Wait(11f);
        Assert.False(data.HasQuadDamage || rings.activeSelf || data.shield || shield.activeSelf);
        Assert.Equal(0.5f, body.radius);
    }

    [Fact]
    public void DebugToolsAreGoneInAReleaseBuildAndWorkInADebugBuild()
    {
        Menu.Open();
        Assert.False(Menu.Shown("AddMoneyButton") || Menu.Shown("BuyPremiumButton") || Menu.Shown("ClearPrefsButton") || Menu.Shown("FPSCounter"));
        Assert.Equal("1280x720", Menu.Text("Resolution")); // the resolution counter has no such check

        // The Open steps are repeated by hand so isDebugBuild can be set between Play.Start and
        // the wait for the menu.
        string prefs = Play.Start();
        Debug.isDebugBuild = true;
        PlayerPrefs.SetInt("FirstRun", 1);
        while (Play.Scene != "menu") Host.Wait(0.02f);
        Host.Wait(3f);
        Menu.Tap();
        Host.Wait(2f);
        Vector4 fps = Shader.GetGlobalVector("_FPS");
        // _FPS holds the frame rate as digits, x tens, y units and z tenths; 50 fps is (5, 0, 0).
        Assert.Equal(50f, fps.x * 10 + fps.y + fps.z / 10, 0.2f);
        Host.Click("AddMoneyButton");
        Host.Click("BuyPremiumButton");
        Host.Wait(0.1f);
        // Money shows zero-padded to five digits, and premium is a day, 86400 s less the seconds
        // since the click.
        Assert.Equal(1000, (int)Helper.GetPlayerMoney());
        Assert.Equal("01000", Menu.Text("Money"));
        Assert.InRange(Helper.GetPremiumTime(), 86390, 86400); // a day

        // Clearing the prefs zeroes money and premium and writes the prefs file, so FirstRun is
        // gone from it.
        Host.Click("ClearPrefsButton");
        Assert.Equal(0, (int)Helper.GetPlayerMoney());
        Assert.True(Helper.GetPremiumTime() <= 0);
        Assert.DoesNotContain("FirstRun", System.IO.File.ReadAllText(prefs)); // cleared and saved
    }

    [Fact]
    public void ThePickupStudioShootsAFullTurnOfItsStageAndTheMapCameraShootsOnDemand()
    {
        var shots = new List<string>();
        Play.Start();
        Action<string> print = Debug.output;
        // The name after the 19-character prefix is collected; finally puts the previous printer
        // back.
        Debug.output = s => { if (s.StartsWith("CaptureScreenshot: ")) shots.Add(s.Substring(19)); };
        try
        {
            SceneManager.LoadScene(Scenes.PickupStudio);
            Host.Wait(1f);
            // The studio shoots 30 frames named PLASMAGUN_1 to PLASMAGUN_30 and ends with the
            // stage back at 0 degrees; setting action shoots 30 more.
            Assert.Equal(Enumerable.Range(1, 30).Select(i => "PLASMAGUN_" + i + ".png"), shots);
            Assert.Equal(0, Mathf.DeltaAngle(0, GameObject.Find("Stage").transform.eulerAngles.y), 0.01f);
            Object.FindObjectOfType<WeaponPickUpCreator>().action = true;
            Host.Wait(1f);
            Assert.Equal(60, shots.Count);

            shots.Clear();
            Map();
            ScreenShooter shooter = Camera.main.GetComponent<ScreenShooter>();
            // Each request gives one shot, numbered from 0 in the ScreenShots folder.
            shooter.takeScreenShot = true;
            Host.Wait(0.02f);
            shooter.takeScreenShot = true;
            Host.Wait(0.02f);
            Assert.Equal(new[] { "ScreenShots/ScreenShot_0.png", "ScreenShots/ScreenShot_1.png" }, shots);
        }
        finally { Debug.output = print; }
    }
}
