/*
 * Accumulates a player's statistics in dictionaries: per-weapon event counters held in
 * WeaponStatData, per-gamemode counters, and plain counts for flag events, pickups and grenades,
 * plus the best kill streak and money totals. Entries are created on first use, so a key with no
 * entry reads as zero. Totals such as frags, deaths, shots and hits are summed across all weapons
 * on every read and combined into ratios. Recording a frag also pushes achievement increments.
 * SaveData binary-serializes the whole object into one ObscuredPrefs key, and LoadData restores
 * it.
 */
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[System.Serializable]
public class PlayerStatData
{
    public enum FlagEvents
    {
        RAISE,
        CAPTURE,
        DROP,
        RETURN
    }
    public enum Pickups
    {
        QUADDAMAGE,
        FASTSHOT,
        BOOST,
        SHIELD,
        INVIS
    }

    /// <summary>
    /// Keyed by weapon; each WeaponStatData holds that weapon's event counters, and the summing
    /// properties below iterate over its values.
    /// </summary>
    private Dictionary<GlobalData.WeaponsNames, WeaponStatData> weaponsDict;
    private Dictionary<GlobalData.Gamemode, GamemodeStatData> gamemodesDict;
    private Dictionary<FlagEvents, int> flagsDict;
    private Dictionary<Pickups, int> pickupsDict;
    private Dictionary<GlobalData.GrenadesNames, int> grenadesDict;

    public PlayerStatData()
    {
        weaponsDict = new Dictionary<GlobalData.WeaponsNames, WeaponStatData>();
        gamemodesDict = new Dictionary<GlobalData.Gamemode, GamemodeStatData>();
        flagsDict = new Dictionary<FlagEvents, int>();
        pickupsDict = new Dictionary<Pickups, int>();
        grenadesDict = new Dictionary<GlobalData.GrenadesNames, int>();
        killsStreak = 0;
        moneySpent = 0;
        moneyReceived = 0;
    }

    /// <summary>
    /// Copies references, so the new instance shares the same dictionaries with psd, and events
    /// added through either object show in both.
    /// </summary>
    public PlayerStatData(PlayerStatData psd)
    {
        weaponsDict = psd.weaponsDict;
        gamemodesDict = psd.gamemodesDict;
        flagsDict = psd.flagsDict;
        pickupsDict = psd.pickupsDict;
        grenadesDict = psd.grenadesDict;
        killsStreak = psd.killsStreak;
        moneySpent = psd.moneySpent;
        moneyReceived = psd.moneyReceived;
    }

    /// <summary>
    /// Recomputed on every read by summing each weapon's FRAG counter; a weapon with no FRAG entry
    /// contributes zero.
    /// </summary>
    public int fragsCount
    {
        get
        {
            return weaponsDict.Values.Sum(wsd => (int)wsd.GetWeaponStatData(WeaponStatData.WeaponEvents.FRAG));
        }
    }

    public int deathsCount
    {
        get
        {
            return weaponsDict.Values.Sum(wsd => (int)wsd.GetWeaponStatData(WeaponStatData.WeaponEvents.DEATH));
        }
    }

    /// <summary>
    /// Frags per death, e.g. 6 frags and 3 deaths give 2.0; returns 0 when no deaths are recorded,
    /// which avoids dividing by zero, and a negative ratio is clamped to 0.
    /// </summary>
    public float utility
    {
        get
        {
            if (deathsCount == 0)
                return 0.0f;

            float value = (float)fragsCount / (float)deathsCount;
            if (value < 0)
                return 0;
            return value;
        }
    }

    public int shotsCount
    {
        get
        {
            return weaponsDict.Values.Sum(wsd => (int)wsd.GetWeaponStatData(WeaponStatData.WeaponEvents.SHOT));
        }
    }

    public int hitsCount
    {
        get
        {
            return weaponsDict.Values.Sum(wsd => (int)wsd.GetWeaponStatData(WeaponStatData.WeaponEvents.HIT));
        }
    }

    /// <summary>
    /// Hit ratio over all weapons, e.g. 3 hits from 12 shots give 0.25; returns 0 when no shots are
    /// recorded.
    /// </summary>
    public float accuracy
    {
        get
        {
            if (shotsCount == 0)
                return 0.0f;

            float value = (float)hitsCount / (float)shotsCount;
            if (value < 0)
                return 0;
            return value;
        }
    }

    /// <summary>
    /// Holds the best streak reported so far, not a running count; see AddKillStreak.
    /// </summary>
    public int killsStreak { get; private set; }

    public int moneySpent { get; private set; }

    public int moneyReceived { get; private set; }

    /// <summary>
    /// Can be negative, e.g. 200 received and 500 spent give -300.
    /// </summary>
    public int profit
    {
        get
        {
            return moneyReceived - moneySpent;
        }
    }

    /// <summary>
    /// Creates the weapon entry on first use, then leaves WeaponStatData to apply its own counting
    /// rules, such as counting at most one HIT per SHOT.
    /// </summary>
    public void AddWeaponEvent(GlobalData.WeaponsNames weaponName, WeaponStatData.WeaponEvents weaponEvent)
    {
        if (!weaponsDict.ContainsKey(weaponName))
        {
            weaponsDict.Add(weaponName, new WeaponStatData(weaponName));
        }

        weaponsDict[weaponName].AddWeaponEvent(weaponEvent);

        // Only frags feed achievements: every frag increments the three general frag counters,
        // weapons listed in the switch also increment one weapon-specific counter, and other
        // weapons add nothing more.
        if(weaponEvent == WeaponStatData.WeaponEvents.FRAG)
        {
            AchievementsBuffer.AddIncrement("ACHIEVEMENT_ID_FRAGS_1", 1);
            AchievementsBuffer.AddIncrement("ACHIEVEMENT_ID_FRAGS_2", 1);
            AchievementsBuffer.AddIncrement("ACHIEVEMENT_ID_FRAGS_3", 1);
            switch (weaponName)
            {
                case GlobalData.WeaponsNames.PLASMAGUN:
                    AchievementsBuffer.AddIncrement("ACHIEVEMENT_ID_FRAGS_PLASMA", 1);
                    break;
                case GlobalData.WeaponsNames.ROCKET_LAUNCHER:
                    AchievementsBuffer.AddIncrement("ACHIEVEMENT_ID_FRAGS_ROCKET", 1);
                    break;
                case GlobalData.WeaponsNames.RAILGUN:
                    AchievementsBuffer.AddIncrement("ACHIEVEMENT_ID_FRAGS_RAIL", 1);
                    break;
                case GlobalData.WeaponsNames.SUPER_SHOTGUN:
                    AchievementsBuffer.AddIncrement("ACHIEVEMENT_ID_FRAGS_SSG", 1);
                    break;
                case GlobalData.WeaponsNames.HOMING_LAUNCHER:
                    AchievementsBuffer.AddIncrement("ACHIEVEMENT_ID_FRAGS_HOMING", 1);
                    break;
                case GlobalData.WeaponsNames.BLOWGUN:
                    AchievementsBuffer.AddIncrement("ACHIEVEMENT_ID_FRAGS_BLOW", 1);
                    break;
                case GlobalData.WeaponsNames.PLASMA_MACHINEGUN:
                    AchievementsBuffer.AddIncrement("ACHIEVEMENT_ID_FRAGS_PMG", 1);
                    break;
                case GlobalData.WeaponsNames.FLAMETHROWER:
                    AchievementsBuffer.AddIncrement("ACHIEVEMENT_ID_FRAGS_FT", 1);
                    break;
            }
            // These checks read the local player's current state rather than anything tied to
            // weaponName, and they need Player.LocalPlayer to be set when a frag is recorded.
            if (Player.LocalPlayer.PlayerData.blind > 0.3f)
                AchievementsBuffer.AddAchievement("ACHIEVEMENT_ID_SNAPSHOT", true);
            if (Player.LocalPlayer.PlayerData.HasQuadDamage)
                AchievementsBuffer.AddIncrement("ACHIEVEMENT_ID_QUADDAMAGE_KILLS", 1);
        }
    }

    /// <summary>
    /// Returns 0 for a weapon that has never had an event, so callers need not check for the entry.
    /// </summary>
    public float GetWeaponStatData(GlobalData.WeaponsNames weaponName, WeaponStatData.WeaponEvents weaponEvent)
    {
        if (!weaponsDict.ContainsKey(weaponName))
        {
            return 0;
        }

        return weaponsDict[weaponName].GetWeaponStatData(weaponEvent);
    }

    /// <summary>
    /// Follows the same pattern as weapons: the gamemode entry is added on its first event.
    /// </summary>
    public void AddGamemodeEvent(GlobalData.Gamemode gamemode, GamemodeStatData.GamemodeStatEvents gamemodeEvent)
    {
        if (!gamemodesDict.ContainsKey(gamemode))
        {
            gamemodesDict.Add(gamemode, new GamemodeStatData(gamemode));
        }

        gamemodesDict[gamemode].AddGamemodeEvent(gamemodeEvent);
    }

    public float GetGamemodeData(GlobalData.Gamemode gamemode, GamemodeStatData.GamemodeStatEvents gamemodeEvent)
    {
        if (!gamemodesDict.ContainsKey(gamemode))
        {
            return 0;
        }

        return gamemodesDict[gamemode].GetGamemodeData(gamemodeEvent);
    }

    /// <summary>
    /// The damage is passed on as a float, and WeaponStatData truncates it to an int when it adds
    /// it.
    /// </summary>
    public void AddReceivedDamage(GlobalData.WeaponsNames weaponName, float damage)
    {
        if (!weaponsDict.ContainsKey(weaponName))
        {
            weaponsDict.Add(weaponName, new WeaponStatData(weaponName));
        }

        weaponsDict[weaponName].AddWeaponEvent(WeaponStatData.WeaponEvents.DAMAGE_RECEIVED, damage);
    }

    public void AddCausedDamage(GlobalData.WeaponsNames weaponName, float damage)
    {
        if (!weaponsDict.ContainsKey(weaponName))
        {
            weaponsDict.Add(weaponName, new WeaponStatData(weaponName));
        }

        weaponsDict[weaponName].AddWeaponEvent(WeaponStatData.WeaponEvents.DAMAGE_CAUSED, damage);
    }

    /// <summary>
    /// The amount is not checked, so a negative value lowers the total.
    /// </summary>
    public void AddReceivedMoney(int money)
    {
        moneyReceived += money;
    }

    public void AddSpentMoney(int money)
    {
        moneySpent += money;
    }

    /// <summary>
    /// Keeps the maximum: with a best of 5, AddKillStreak(3) leaves 5 and AddKillStreak(7) sets 7.
    /// </summary>
    public void AddKillStreak(int streak)
    {
        if (killsStreak < streak)
        {
            killsStreak = streak;
        }
    }

    /// <summary>
    /// The counter starts at 0 on first sight and is then incremented; every CAPTURE also reports
    /// the capture achievement.
    /// </summary>
    public void AddFlagEvent(FlagEvents flagEvent)
    {
        if (!flagsDict.ContainsKey(flagEvent))
        {
            flagsDict.Add(flagEvent, 0);
        }

        flagsDict[flagEvent]++;
        if (flagEvent == FlagEvents.CAPTURE)
            AchievementsBuffer.AddAchievement("ACHIEVEMENT_ID_CTF_CAPTURE", true);
    }

    /// <summary>
    /// Uses the same counter pattern as flag events, with no achievements attached.
    /// </summary>
    public void AddPickupEvent(Pickups pickup)
    {
        if (!pickupsDict.ContainsKey(pickup))
        {
            pickupsDict.Add(pickup, 0);
        }

        pickupsDict[pickup]++;
    }

    public void AddGrenadeEvent(GlobalData.GrenadesNames grenade)
    {
        if (!grenadesDict.ContainsKey(grenade))
        {
            grenadesDict.Add(grenade, 0);
        }

        grenadesDict[grenade]++;
    }

    /// <summary>
    /// Serializes the whole object, including every dictionary, into a single byte array stored
    /// under PLAYER_STAT_DATA.
    /// </summary>
    public void SaveData()
    {
        ObscuredPrefs.SetByteArray("PLAYER_STAT_DATA", BinarySerializer.SerializeData<PlayerStatData>(this));
    }

    /// <summary>
    /// Returns a new empty PlayerStatData both when the key is absent and when deserialization
    /// throws, so callers always get an object; unreadable stored data is dropped without being
    /// reported.
    /// </summary>
    public static PlayerStatData LoadData()
    {
        PlayerStatData psd;

        if (ObscuredPrefs.HasKey("PLAYER_STAT_DATA"))
        {
            try
            {
                psd = BinarySerializer.DeserealizeData<PlayerStatData>(ObscuredPrefs.GetByteArray("PLAYER_STAT_DATA"));
            }
            catch
            {
                psd = new PlayerStatData();
            }
        }
        else
        {
            psd = new PlayerStatData();
        }

        return psd;
    }
}
