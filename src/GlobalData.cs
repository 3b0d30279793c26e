using UnityEngine;

#region Dictionaries
/// <summary>
/// Keyed by each pool's bulletName, which PoolMaster registers.
/// </summary>
[System.Serializable] public class PoolDictionary : SerializableDictionary<string, Pool> { }
[System.Serializable] public class WeaponsDictionary : SerializableDictionary<GlobalData.WeaponsNames, Weapon> { }
[System.Serializable] public class GrenadesDictionary : SerializableDictionary<GlobalData.GrenadesNames, Grenade> { }
/// <summary>
/// Each panel name is the key of its UIPanelBase entry.
/// </summary>
[System.Serializable] public class UIPanelsDictionary : SerializableDictionary<GlobalData.UIPanel, UIPanelBase> { }
[System.Serializable] public class GamemodeDictionary : SerializableDictionary<GlobalData.Gamemode, int> { }
[System.Serializable] public class AnnouncesDictionary : SerializableDictionary<string, Announce> { }
#endregion

/// <summary>
/// Game-wide enums and values shared by every scene. Enum values travel as ints (RPCs, stream
/// serialization, Random.Range over the count, array slots), so the order of each enum is part of
/// the protocol: new names go at the end.
/// </summary>
public static class GlobalData
{
    /// <summary>
    /// Weapon slots 0 to 7; PlayerWeapons.ChangeWeapon(int) wraps after the last.
    /// </summary>
    public enum WeaponsNames
    {
        PLASMAGUN,
        ROCKET_LAUNCHER,
        RAILGUN,
        SUPER_SHOTGUN,
        HOMING_LAUNCHER,
        BLOWGUN,
        PLASMA_MACHINEGUN,
        FLAMETHROWER
    }

    /// <summary>
    /// The names are also the pool names: a grenade is spawned from the pool called
    /// grenadeName.ToString().
    /// </summary>
    public enum GrenadesNames
    {
        FREEZE,
        FLASH,
        SPIKE
    }

    public enum UIPanel
    {
        START_PANEL,
        CONTROLS_PANEL,
        STATS_PANEL,
        INFO_PANEL
    }

    /// <summary>
    /// Values equal the slots of GamemodeManager's mode array.
    /// </summary>
    public enum Gamemode
    {
        DEATHMATCH_ = 0,
        CAPTURE_THE_FLAG_ = 1,
        TEAM_DEATHMATCH_ = 2,
        TRAINING = 3
    }

    /// <summary>
    /// NONE is the default of an unassigned player, so the friendly-fire checks skip it. RED is the
    /// red side, the same team as TEAM1 (the red spawn points belong to TEAM1); it only serves as
    /// the flags' default.
    /// </summary>
    public enum Team
    {
        NONE,
        TEAM1,
        TEAM2,
        /// <summary>
        /// RED shares the value 1 with TEAM1, so a switch can hold a case for only one of the two
        /// labels.
        /// </summary>
        RED = TEAM1
    }

    public enum LiftableObjectsTypes
    {
        PICKUP,
        FLAG,
        FLAG_SPAWNPOINT
    }

    /// <summary>
    /// These names prefix the saved purchase keys in BuyItem. Renaming one makes earlier purchases
    /// unreadable under the new key.
    /// </summary>
    public enum BuyItems
    {
        HEAD,
        BODY
    }

    public enum PlayerTypes
    {
        user,
        bot
    }

    /// <summary>
    /// Rank names in rising order, one per RanksMaster rank; shown with underscores as spaces.
    /// </summary>
    public enum Ranks
    {
        PRIVATE,
        PRIVATE_FIRST_CLASS,
        LANCE_CORPORAL,
        CORPORAL,
        SERGEANT,
        STAFF_SERGEANT,
        GUNNERY_SERGEANT,
        MASTER_SERGEANT,
        FIRST_SERGEANT,
        SERGEANT_MAJOR,
        WARRANT_OFFICER,
        CHIEF_WARRANT_OFFICER,
        SECOND_LIEUTENANT,
        FIRST_LIEUTENANT,
        CAPTAIN,
        MAJOR,
        LIEUTENANT_COLONEL,
        COLONEL,
        BRIGADIER_GENERAL,
        MAJOR_GENERAL,
        LIEUTENANT_GENERAL,
        GENERAL
    }

    /// <summary>
    /// Cleared by BenchMark on slow devices.
    /// </summary>
    public static bool highQuality = true;

    /// <summary>
    /// Explosion colours passed to the shaders as "_inColor". An explosion pool writes the slots
    /// below its own length, so pools of up to 64 explosions are covered.
    /// </summary>
    public static Vector4[] explosionsColor = new Vector4[64];

    /// <summary>
    /// Muzzle flame colours passed as "_flamesColor", one slot per flame: WeaponFlamesPool holds
    /// at most 30 flames.
    /// </summary>
    public static Vector4[] flamesColor = new Vector4[30];

    /// <summary>
    /// Camera kick in world space: weapons set it, hits add to it, PlayerCamera applies it and lets
    /// it decay.
    /// </summary>
    public static Vector3 cameraShake = Vector3.zero;

    public static Color team1Color = new Color(1f, 0.2f, 0.2f, 1f);
    public static Color team2Color = new Color(0.2f, 1f, 0.2f, 1f);

    /// <summary>
    /// RED resolves to team1Color here because it equals TEAM1. The tints differ only in the red
    /// and green channels.
    /// </summary>
    public static Color GetTeamColor(Team team)
    {
        switch (team)
        {
            case Team.TEAM1:
                return team1Color;
            case Team.TEAM2:
                return team2Color;
            default:
                // Players without a team (deathmatch, training) are drawn neutral.
                return Color.white;
        }
    }
}
