// Engine scenes are not written as files here: the host builds each scene in code when SceneManager loads it,
// as Unity would load it, with only the objects, components and field values that the game's code reads.
// The scenes are split over partial files: Scenes.Menu.cs, Scenes.Maps.cs (with the prefabs), Scenes.Training.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using CyneVik.Ads;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    public const string Boot = "boot";
    /// <summary>The map scenes, two for each mode; a scene's mode is set in its GamemodeManager (the room's
    /// GAMEMODE reaches it only online).</summary>
    public static readonly string[] MapNames = { "arena1", "arena2", "arena1CTF", "arena2CTF", "arena1TDM", "arena2TDM" };

    static GlobalData.Gamemode MapMode(string scene) =>
        scene.EndsWith("CTF") ? GlobalData.Gamemode.CAPTURE_THE_FLAG_ : scene.EndsWith("TDM") ? GlobalData.Gamemode.TEAM_DEATHMATCH_ : GlobalData.Gamemode.DEATHMATCH_;

    static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

    static partial void AddMenu(Dictionary<string, Action> scenes);
    static partial void AddMaps(Dictionary<string, Action> scenes);
    static partial void AddTraining(Dictionary<string, Action> scenes);
    /// <summary>Builds the prefabs once and registers them with Resources by name.</summary>
    static partial void BuildPrefabs();

    public static void Register()
    {
        builders.Clear();
        builders[Boot] = BuildBoot;
        AddMenu(builders);
        AddMaps(builders);
        AddTraining(builders);
        Engine.BuildPrefabs(() => BuildPrefabs());
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (builders.TryGetValue(scene.name, out Action build)) build();
        };
    }

    /// <summary>The boot scene: StartSceneMaster and what is kept across scenes (logo, time counter, ads).</summary>
    static void BuildBoot()
    {
        MainCamera();
        new GameObject("StartSceneMaster").AddComponent<StartSceneMaster>();
        Add<IOUnscaledTimeCounter>("IOUnscaledTimeCounter");
        Add<AdManager>("AdManager");
        Transform screen = Add<LogoScreen>("LogoScreen").transform;
        Logo logo = Add<Logo>("Logo", screen);
        logo.backGround = Add<MeshRenderer>("LogoBackground", screen).gameObject;
        logo.letters = Enumerable.Range(0, 4).Select(i => Add<RandomMovRot>("LogoLetter" + i, logo.transform).gameObject).ToArray();
    }

    // ---- small builders shared by the scene files ----

    /// <summary>A new object under the parent (a root object when none), active or not.</summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();

    static Camera MainCamera()
    {
        Camera cam = Add<Camera>("Main Camera");
        cam.tag = "MainCamera";
        return cam;
    }

    static Text Txt(string name, Transform parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    static Button Btn(string name, Transform parent, UnityAction onClick, bool active = true)
    {
        Button b = Add<Button>(name, parent, active);
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }
}
