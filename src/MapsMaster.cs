using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map list. One instance lives for the whole session (kept across scene loads), so the menu and every map
/// scene can pick the next map from it; a second copy removes itself.
/// </summary>
public class MapsMaster : MonoBehaviour
{
    public static MapsMaster instance;

    public List<MapSettings> maps = new List<MapSettings>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(this);
        }
    }

    /// <summary>
    /// A random map that serves the mode, other than exceptScene when there is another choice (so the next round
    /// changes map, and a mode with a single map plays that map again). Null when no map serves the mode.
    /// </summary>
    public MapSettings GetRandomMap(GlobalData.Gamemode mode, string exceptScene = null)
    {
        List<MapSettings> candidates = new List<MapSettings>();
        MapSettings excepted = null;

        foreach (MapSettings map in maps)
        {
            if (map == null || !map.Serves(mode))
            {
                continue;
            }

            if (exceptScene != null && map.sceneName == exceptScene)
            {
                excepted = map;
                continue;
            }

            candidates.Add(map);
        }

        if (candidates.Count == 0)
        {
            if (excepted == null)
            {
                Debug.LogWarning("MapsMaster: no map serves " + mode);
            }
            return excepted;
        }

        return candidates[Random.Range(0, candidates.Count)];
    }
}
