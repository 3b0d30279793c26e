/*
 * Counts one weapon's events in a dictionary keyed by event type, where a key with no entry reads
 * as zero. Shots, hits, frags and deaths are counted one at a time, damage events add truncated
 * amounts, and ACCURACY is never stored but computed from hits and shots. A flag lets only the
 * first HIT after each SHOT count.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WeaponStatData
{
    public enum WeaponEvents
    {
        SHOT,
        HIT,
        FRAG,
        DEATH,
        DAMAGE_RECEIVED,
        DAMAGE_CAUSED,
        ACCURACY
    }

    public GlobalData.WeaponsNames name;
    private Dictionary<WeaponEvents, int> eventsDict;
    /// <summary>
    /// True once a hit has been counted for the latest shot; each SHOT resets it.
    /// </summary>
    private bool lastBulletHitted;

    public WeaponStatData()
    {
        name = GlobalData.WeaponsNames.PLASMAGUN;
        eventsDict = new Dictionary<WeaponEvents, int>();
    }

    public WeaponStatData(GlobalData.WeaponsNames weaponName)
    {
        name = weaponName;
        eventsDict = new Dictionary<WeaponEvents, int>();
    }

    /// <summary>
    /// Damage values are truncated to int, e.g. 12.9 is stored as 12, and ACCURACY gets no entry.
    /// </summary>
    public WeaponStatData(GlobalData.WeaponsNames weaponName, int shots, int hits, int frags, int deaths, float damageReceived, float damageCaused)
    {
        name = weaponName;
        eventsDict = new Dictionary<WeaponEvents, int>();
        eventsDict.Add(WeaponEvents.DEATH, deaths);
        eventsDict.Add(WeaponEvents.FRAG, frags);
        eventsDict.Add(WeaponEvents.HIT, hits);
        eventsDict.Add(WeaponEvents.SHOT, shots);
        eventsDict.Add(WeaponEvents.DAMAGE_CAUSED, (int)damageCaused);
        eventsDict.Add(WeaponEvents.DAMAGE_RECEIVED, (int)damageReceived);
    }

    /// <summary>
    /// Returns 0 when either counter is missing or no shots are recorded; otherwise hits over
    /// shots, e.g. 4 of 10 gives 0.4.
    /// </summary>
    public float accuracy
    {
        get
        {
            if (!eventsDict.ContainsKey(WeaponEvents.HIT) ||
                    !eventsDict.ContainsKey(WeaponEvents.SHOT) || eventsDict[WeaponEvents.SHOT] == 0)
            {
                return 0;
            }

            return (float)eventsDict[WeaponEvents.HIT] / (float)eventsDict[WeaponEvents.SHOT];
        }
    }

    /// <summary>
    /// Accepts only the two damage events and ignores any other; the amount is truncated toward
    /// zero before it is added, so 12.9 adds 12 and damage below 1 adds nothing.
    /// </summary>
    public void AddWeaponEvent(WeaponEvents weaponEvent, float damageCount)
    {
        if(weaponEvent != WeaponEvents.DAMAGE_RECEIVED && weaponEvent != WeaponEvents.DAMAGE_CAUSED)
        {
            return;
        }

        if (!eventsDict.ContainsKey(weaponEvent))
        {
            eventsDict.Add(weaponEvent, 0);
        }
        eventsDict[weaponEvent] += (int)damageCount;
    }

    public void AddWeaponEvent(WeaponEvents weaponEvent)
    {
        if (weaponEvent == WeaponEvents.ACCURACY)
        {
            return;
        }

        // SHOT, HIT, HIT records 1 shot and 1 hit; a HIT before any shot still counts once because
        // the flag starts false.
        if (weaponEvent == WeaponEvents.SHOT)
        {
            lastBulletHitted = false;
        }

        if (weaponEvent == WeaponEvents.HIT)
        {
            if (lastBulletHitted)
            {
                return;
            }
            lastBulletHitted = true;
        }

        if (!eventsDict.ContainsKey(weaponEvent))
        {
            eventsDict.Add(weaponEvent, 0);
        }
        eventsDict[weaponEvent]++;
    }

    /// <summary>
    /// ACCURACY is computed on each call; any other event returns its stored count, or 0 when it
    /// has no entry.
    /// </summary>
    public float GetWeaponStatData(WeaponEvents weaponEvent)
    {
        if (weaponEvent == WeaponEvents.ACCURACY)
        {
            return accuracy;
        }
        if (!eventsDict.ContainsKey(weaponEvent))
        {
            return 0;
        }

        return eventsDict[weaponEvent];
    }
}
