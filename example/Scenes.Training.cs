// The "trainRoom" scene: the training that a first start opens and the menu's tutorial button loads. TrainingMaster
// (Photon offline, a local room), the training mode, the chain of TrainingScreens (typed texts, stick and swipe
// hints, waiting screens ended by their OK button, zones to walk into, spawn points, dummies to shoot), the dead
// screen, and the controls the player moves and shoots with.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static partial class Scenes
{
    /// <summary>The virtual button that a waiting screen's OK button releases.</summary>
    public const string TrainingNextButton = "trainingNext";

    static partial void AddTraining(Dictionary<string, Action> scenes)
    {
        scenes["trainRoom"] = BuildTrainRoom;
    }

    static void BuildTrainRoom()
    {
        MainCamera().gameObject.AddComponent<PlayerCamera>().transform.position = new Vector3(0, 16, -8);

        // The room: a floor and four walls around it.
        TrainBox("Floor", new Vector3(0, -0.5f, 10), new Vector3(30, 1, 50));
        TrainBox("WallLeft", new Vector3(-15, 1.5f, 10), new Vector3(1, 3, 50));
        TrainBox("WallRight", new Vector3(15, 1.5f, 10), new Vector3(1, 3, 50));
        TrainBox("WallBack", new Vector3(0, 1.5f, -15), new Vector3(30, 3, 1));
        TrainBox("WallFront", new Vector3(0, 1.5f, 35), new Vector3(30, 3, 1));

        // The mode first: its Awake must see Photon before TrainingMaster switches it offline.
        GameObject manager = Obj("GamemodeManager");
        manager.AddComponent<PhotonView>();
        manager.AddComponent<GamemodeManager>().selectedGamemode = GlobalData.Gamemode.TRAINING;
        manager.AddComponent<GamemodeTraining>();
        Add<PlayerSpawner>("PlayerSpawner").playerPrefab = prefabs[PlayerPrefab];
        Add<LogoRemoover>("LogoRemoover");
        Settings();
        Ranks();
        Pools();

        // The UI: the controls (sticks) while a player is in play, an empty panel while texts show.
        Transform canvas = Add<Canvas>("Canvas").transform;
        ControlsPanel(canvas);
        Add<UIPanelBase>("TextPanel", canvas, false).type = GlobalData.UIPanel.STATS_PANEL;
        Transform screens = Obj("TrainingScreens", canvas).transform;
        GameObject ui = Obj("UIMaster");
        ui.AddComponent<PhotonView>();
        ui.AddComponent<UIMaster>().canvas = canvas;

        // The screens, in order; the first one shows at once, the others when the one before ends.
        TrainingScreen welcome = Screen("ScreenWelcome", screens, "WELCOME TO THE TRAINING ROOM! TAP OK WHEN YOU ARE READY.", ok: "WelcomeOk");
        TrainingScreen moveScr = Screen("ScreenMove", screens, "USE THE LEFT STICK TO MOVE. WALK INTO THE GREEN ZONE.", wait: true);
        moveScr.playerSpawnPoint = TrainPoint("SpawnMove", new Vector3(0, 0, -10));
        StickHint(moveScr);
        moveScr.screenObjects = new[] { Zone("ZoneMove", new Vector3(0, 0, 0), moveScr) };
        TrainingScreen aimScr = Screen("ScreenAim", screens, "DRAG THE RIGHT STICK TO AIM, HOLD IT TO SHOOT. DESTROY THE DUMMY.", wait: true);
        aimScr.playerAlreadySpawned = true;
        aimScr.playerCanShoot = true;
        SwipeHints(aimScr);
        aimScr.screenObjects = new[] { TrainingDummy("Dummy", new Vector3(0, 0, 8), aimScr, false) };
        TrainingScreen fight = Screen("ScreenFight", screens, "THIS DUMMY MOVES AND SHOOTS BACK. DESTROY IT!", wait: true);
        fight.playerSpawnPoint = TrainPoint("SpawnFight", new Vector3(0, 0, 14));
        fight.playerCanShoot = true;
        fight.screenObjects = new[] { TrainingDummy("ShootingDummy", new Vector3(0, 0, 24), fight, true) };
        TrainingScreen done = Screen("ScreenDone", screens, "WELL DONE! YOUR TRAINING IS COMPLETE. TAP OK TO GO TO THE MENU.", ok: "DoneOk");
        done.lastScreen = true;
        done.GetComponentInChildren<Button>(true).onClick.AddListener(() => UIMaster.instance.LeaveRoom());

        welcome.nextScreen = moveScr;
        moveScr.nextScreen = aimScr;
        aimScr.nextScreen = fight;
        fight.nextScreen = done;
        welcome.firstScreen = welcome;
        moveScr.firstScreen = aimScr.firstScreen = moveScr;
        fight.firstScreen = fight;
        done.firstScreen = done;
        foreach (TrainingScreen s in new[] { moveScr, aimScr, fight, done }) s.gameObject.SetActive(false);

        // Dying shows this screen, which goes on to the first screen of the sequence the player died in.
        TrainingScreen dead = Screen("ScreenDead", screens, "YOU DIED. TRY AGAIN!");
        dead.gameObject.SetActive(false);
        GameObject master = Obj("TrainingMaster");
        master.AddComponent<PhotonView>();
        master.AddComponent<TrainingMaster>().deadScreen = dead;
    }

    /// <summary>
    /// A screen: a panel with its typed text. A waiting screen ends when something else ends it (a zone, a dummy) or,
    /// with an OK button, when that button is released; any other screen ends once its text is typed and gone.
    /// </summary>
    static TrainingScreen Screen(string name, Transform parent, string text, bool wait = false, string ok = null)
    {
        TrainingScreen s = Add<TrainingScreen>(name, parent);
        s.waitPlayer = wait || ok != null;
        s.finishButton = ok != null ? TrainingNextButton : string.Empty;
        s.enableObjects = new GameObject[0];
        s.screenObjects = new GameObject[0];
        Image panel = Add<Image>(name + "Panel", s.transform);
        panel.color = new Color(0, 0, 0, 0.75f);
        // The text as the scene holds it (not shown: the typewriter types it when the screen shows).
        Text t = Add<Text>(name + "Text", panel.transform);
        t.m_Text = text;
        Typewriter tw = t.gameObject.AddComponent<Typewriter>();
        tw.delay = 0.5f;
        // A waiting screen keeps its text (and shows its OK button) until it ends.
        tw.autoHideText = !s.waitPlayer;
        if (ok != null)
            Btn(ok, panel.transform, () =>
            {
                CrossPlatformInputManager.SetButtonDown(TrainingNextButton);
                CrossPlatformInputManager.SetButtonUp(TrainingNextButton);
            });
        return s;
    }

    /// <summary>The move stick hint: a stick image circling over the left of the screen.</summary>
    static void StickHint(TrainingScreen s)
    {
        Transform panel = s.transform.GetChild(0);
        TrainingStick hint = Add<Image>(s.name + "StickHint", panel).gameObject.AddComponent<TrainingStick>();
        hint.transform.position = new Vector3(-300, -150, 0);
        hint.stick = Add<Image>(s.name + "StickHintKnob", hint.transform);
    }

    /// <summary>The aim stick hints: a swipe to the right, then one upwards, then the first again.</summary>
    static void SwipeHints(TrainingScreen s)
    {
        Transform panel = s.transform.GetChild(0);
        TrainingSwipe Swipe(string name, Vector3 to, bool active)
        {
            TrainingSwipe sw = Add<Image>(s.name + name, panel, false).gameObject.AddComponent<TrainingSwipe>();
            sw.transform.position = new Vector3(300, -150, 0);
            sw.swipeSpeed = 1;
            sw.plume = Add<Image>(s.name + name + "Plume", sw.transform);
            sw.stic = Add<Image>(s.name + name + "Stick", sw.transform);
            sw.endPoint = Obj(s.name + name + "End", sw.transform);
            sw.endPoint.transform.localPosition = to;
            sw.gameObject.SetActive(active);
            return sw;
        }
        TrainingSwipe right = Swipe("SwipeRight", new Vector3(100, 0, 0), true);
        TrainingSwipe up = Swipe("SwipeUp", new Vector3(0, 100, 0), false);
        right.nextSwipe = up;
        up.nextSwipe = right;
    }

    /// <summary>A zone on the floor that ends the screen when the player walks in (a copy is made each time it shows).</summary>
    static GameObject Zone(string name, Vector3 pos, TrainingScreen screen)
    {
        GameObject go = Obj(name, null, false);
        go.transform.position = pos;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(6, 3, 6);
        box.center = new Vector3(0, 1.5f, 0);
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
        NextScreenTrigger t = go.AddComponent<NextScreenTrigger>();
        t.screen = screen;
        t.color = Color.green;
        return go;
    }

    /// <summary>
    /// A dummy facing the player, kept off in the scene: its screen shows a copy and ends when the copy is destroyed.
    /// A moving one walks slowly around the player and shoots at it.
    /// </summary>
    static GameObject TrainingDummy(string name, Vector3 pos, TrainingScreen screen, bool fights)
    {
        GameObject go = BuildPlayer(name, true, true);
        go.SetActive(false);
        go.transform.position = pos;
        go.transform.eulerAngles = new Vector3(0, 180, 0);
        PlayerDummy dummy = go.GetComponent<PlayerDummy>();
        dummy.screen = screen;
        dummy.playerName = name.ToUpper();
        dummy.canMove = dummy.canShoot = fights;
        PlayerData data = go.GetComponent<PlayerData>();
        data.plRend = new Renderer[0];
        data.defShaders = new Shader[0];
        go.GetComponent<PlayerDummyMovement>().movementSpeed = 2;
        return go;
    }

    /// <summary>A spawn point, off until its screen shows.</summary>
    static Transform TrainPoint(string name, Vector3 pos)
    {
        SpawnPoint sp = Add<SpawnPoint>(name, null, false);
        sp.transform.position = pos;
        return sp.transform;
    }

    static void TrainBox(string name, Vector3 pos, Vector3 size)
    {
        BoxCollider b = Add<BoxCollider>(name);
        b.transform.position = pos;
        b.size = size;
    }
}
