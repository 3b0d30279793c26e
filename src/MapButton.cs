/*
 * Asks MenuMaster to connect for the configured gamemode, online or offline. LoadMapDeathmatch
 * does the same after a 0.5 second delay, with Invoke finding LoadMap by its name.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;
using UnityEngine.UI;

public class MapButton : MonoBehaviour
{
    public bool offline;
    public GlobalData.Gamemode gamemode;

    public Button mapButton;

    public virtual void Awake()
    {
        if (mapButton == null)
            mapButton = GetComponent<Button>();
    }

    public virtual void LoadMapDeathmatch()
    {
        // Renaming LoadMap would silently break this string-based Invoke.
        Invoke("LoadMap", 0.5f);
    }

    public virtual void LoadMap()
    {
        MenuMaster.instance.Connect((int)gamemode, offline);
    }
}
