/*
 * Keeps a player's current weapon and grenade, each taken from a dictionary keyed by name.
 * Changing weapon hides the old object and shows the new one. Changing grenade resets
 * lastGrenadeTime against PhotonNetwork.time, which drives the cooldown. The weapon is streamed as
 * its enum value, and receivers switch when it differs. Subclasses provide update, shooting,
 * throwing and respawn.
 */
using System;
using System.Linq;
using UnityEngine;

public abstract class PlayerWeapons : PlayerBase {
    public Weapon curWeapon;
    public Grenade curGrenade;

    public Transform weapFirePoint;
    public Transform grenFirePoint;

    private Railgun railgun;
    /// <summary>
    /// Network time of the last grenade change or throw. GetGrenadeTime turns it into progress: 3 s
    /// elapsed with a 6 s cooldown gives 0.5, clamped to the range 0 to 1.
    /// </summary>
    public float lastGrenadeTime;

    public WeaponsDictionary weaponsDict = new WeaponsDictionary();
    public GrenadesDictionary grenadesDict = new GrenadesDictionary();

    public void RemoveWeapon() {
        weaponsDict[curWeapon.weaponName].gameObject.SetActive(false);
        curWeapon = null;
    }

    public abstract void Update();
    public abstract void Shoot();
    public abstract void ThrowGrenade();
    public abstract void OnRespawn();

    [PunRPC]
    public void ShootRailRaycast(Vector3 orig, Vector3 dir, bool last = false) {
        // The railgun is searched once, including inactive children, and then cached.
        if (railgun == null)
            railgun = GetComponentInChildren<Railgun>(true);
        if (railgun == null)
            return;
        railgun.ShootRaycast(orig, dir, last);
    }

    public float GetGrenadeTime() {
        if (curGrenade == null)
            return 0f;
        return Mathf.Clamp01(((float)PhotonNetwork.time - lastGrenadeTime) / curGrenade.cooldown);
    }

    public void ChangeGrenade(GlobalData.GrenadesNames grenadename) {
        // In training, any change backdates the clock by one cooldown, so the grenade is ready at
        // once.
        if (GamemodeManager.CurrentGamemode.GetGamemodeType() == GlobalData.Gamemode.TRAINING) {
            curGrenade = grenadesDict[grenadename];
            lastGrenadeTime = (float)PhotonNetwork.time - curGrenade.cooldown;
            return;
        }

        // Outside training, picking the same grenade keeps its cooldown, while a different one
        // starts a full cooldown.
        if (curGrenade && curGrenade.grenadeName == grenadename)
            return;
        curGrenade = grenadesDict[grenadename];
        lastGrenadeTime = (float)PhotonNetwork.time;
    }

    public void ChangeGrenade(int dir) {
        // max is the highest enum value, and stepping wraps: max+1 becomes 0 and -1 becomes max.
        int max = Enum.GetValues(typeof(GlobalData.GrenadesNames)).Cast<int>().Max();
        int value = 0;
        // With no current grenade the search starts at 0 itself, not at 0+dir.
        if (curGrenade != null)
            value = (int)curGrenade.grenadeName + dir;

        if (value > max)
            value = 0;
        if (value < 0)
            value = max;

        // Steps over names that are missing from the dictionary, at most 10 times; a dir of 0
        // steps backwards.
        for (int i = 0; !grenadesDict.ContainsKey((GlobalData.GrenadesNames)value) && i < 10; i++) {
            value += dir > 0 ? 1 : -1;

            if (value > max)
                value = 0;
            if (value < 0)
                value = max;
        }
        curGrenade = grenadesDict[(GlobalData.GrenadesNames)value];
        lastGrenadeTime = (float)PhotonNetwork.time - curGrenade.cooldown;
    }

    public void ChangeWeapon(GlobalData.WeaponsNames weaponName) {
        if (curWeapon)
            weaponsDict[curWeapon.weaponName].gameObject.SetActive(false);
        curWeapon = null;
        
        // Tries the requested name first, then random values from 0 to Count-1, until one is a
        // key.
        while (!curWeapon) {
            if (weaponsDict.ContainsKey(weaponName))
                curWeapon = weaponsDict[weaponName];
            weaponName = (GlobalData.WeaponsNames)UnityEngine.Random.Range(0, weaponsDict.Count);
        }

        weaponsDict[curWeapon.weaponName].gameObject.SetActive(true);
        // In training, the weapon object stays hidden while TrainingMaster.canShoot is false.
        if (GamemodeManager.CurrentGamemode != null && GamemodeManager.CurrentGamemode.GetGamemodeType() == GlobalData.Gamemode.TRAINING && TrainingMaster.canShoot == false)
            curWeapon.gameObject.SetActive(false);
    }

    public void ChangeWeapon(int dir) {
        weaponsDict[curWeapon.weaponName].gameObject.SetActive(false);
        // Forward picks the next higher key and wraps to the lowest key above 0, so key 0 is
        // skipped on wrap.
        if (dir > 0) {
            if (!weaponsDict.Keys.Any(key => (int)key > (int)curWeapon.weaponName))
                curWeapon = weaponsDict.Where(item => ((int)item.Key) > 0).OrderBy(item => ((int)item.Key)).First().Value;
            else
                curWeapon = weaponsDict.Where(item => ((int)item.Key) > (int)curWeapon.weaponName).OrderBy(item => ((int)item.Key)).First().Value;

        } else {
            // Backward picks the next lower key; from key 0 or below it wraps to the highest key
            // under 9.
            if ((int)curWeapon.weaponName <= 0)
                curWeapon = weaponsDict.Where(item => ((int)item.Key) < 9).OrderBy(item => ((int)item.Key)).Last().Value;
            else
                curWeapon = weaponsDict.Where(item => ((int)item.Key) < (int)curWeapon.weaponName).OrderBy(item => ((int)item.Key)).Last().Value;

        }
        weaponsDict[curWeapon.weaponName].gameObject.SetActive(true);
    }

    public virtual void SerializeState(PhotonStream stream, PhotonMessageInfo info) {
        // Without a current weapon, nothing is written or read.
        if (curWeapon == null)
            return;

        if (stream.isWriting) {
            stream.SendNext((int)curWeapon.weaponName);
        } else {
            var serWeapon = (GlobalData.WeaponsNames)stream.ReceiveNext();
            if (serWeapon != curWeapon.weaponName)
                ChangeWeapon(serWeapon);
        }
    }
}
