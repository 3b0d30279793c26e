// Engine scenes are not written as files here: the host builds each scene in code when SceneManager loads it,
// as Unity would load it, with only the objects, components and field values that the game's code reads.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public const string Boot = "boot";

    static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
    {
        { Boot, BuildBoot },
    };

    public static void Register()
    {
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
