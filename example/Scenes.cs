// Engine scenes are not written as files here: the host builds each scene in code when SceneManager loads it,
// as Unity would load it, with only the objects, components and field values that the game's code reads.
// The scenes are split over partial files: Scenes.Menu.cs, Scenes.Maps.cs (with the prefabs), Scenes.Training.cs.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    public const string Boot = "boot";
    /// <summary>The map scenes; each serves deathmatch, capture the flag and team deathmatch.</summary>
    public static readonly string[] MapNames = { "arena1", "arena2" };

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

    static void BuildBoot()
    {
        new GameObject("StartSceneMaster").AddComponent<StartSceneMaster>();
    }
}
