using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game-wide tuning: the weapon and grenade presets that each player's copies load on init, the
/// offline room size, the wait before a match starts and the names given to bots. One instance
/// lives for the whole run.
/// </summary>
public class GameSettings : MonoBehaviour
{
    public static GameSettings instance;

    /// <summary>
    /// One preset per weapon; Weapon.InitWeapon copies the entry with its weaponName.
    /// </summary>
    public Weapon[] weaponsSettings = new Weapon[0];

    /// <summary>
    /// One preset per grenade; Grenade.InitGrenade copies the entry with its grenadeName.
    /// </summary>
    public Grenade[] grenadeSettings = new Grenade[0];

    /// <summary>
    /// Room size offline, the local player included; bots fill the other places.
    /// </summary>
    public int offlineMaxPlayers = 6;

    /// <summary>
    /// Seconds between the room opening and the match start.
    /// </summary>
    public float waitTime = 10f;

    public string[] botNames =
    {
        "Viper", "Ghost", "Blaze", "Raven", "Hunter", "Nova", "Razor", "Shadow",
        "Titan", "Falcon", "Cobra", "Storm", "Reaper", "Frost", "Jackal", "Orion",
        "Spike", "Bolt", "Phantom", "Wolf", "Havoc", "Comet", "Sniper", "Ronin"
    };

    void Awake()
    {
        // A copy in a later scene gives way to the first one; only the component goes, since the
        // object may carry others.
        if (instance != null && instance != this)
        {
            Destroy(this);
            return;
        }

        instance = this;

        if (transform.parent == null)
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    /// <summary>
    /// A random bot name, preferring one that no player in the scene has yet.
    /// </summary>
    public string GetRandomName()
    {
        if (botNames == null || botNames.Length == 0)
        {
            return "BOT " + Random.Range(1, 1000);
        }

        HashSet<string> usedNames = new HashSet<string>();

        foreach (Player player in FindObjectsOfType<Player>())
        {
            if (player != null && !string.IsNullOrEmpty(player.playerName))
            {
                usedNames.Add(player.playerName.ToUpper());
            }
        }

        List<string> freeNames = new List<string>();

        foreach (string botName in botNames)
        {
            if (!usedNames.Contains(botName.ToUpper()))
            {
                freeNames.Add(botName);
            }
        }

        if (freeNames.Count == 0)
        {
            return botNames[Random.Range(0, botNames.Length)];
        }

        return freeNames[Random.Range(0, freeNames.Count)];
    }
}
