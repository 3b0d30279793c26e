/*
 * Builds the dummy's weapon and grenade tables in Awake and gates firing on both visibility and
 * the dummy's canShoot flag. Update and ThrowGrenade are empty overrides, so no per-frame weapon
 * logic and no grenade throw run here.
 */
using UnityEngine;

public class PlayerDummyWeapons : PlayerAIWeapons
{
    PlayerDummy playerDummy;
    public PlayerDummy PlayerDummy
    {
        get
        {
            return Helper.GetCachedComponent<PlayerDummy>(gameObject, ref playerDummy);
        }
    }

    public GlobalData.WeaponsNames startWeapon;
    
    private void Awake()
    {
        // Passing true includes inactive children, so weapons that are currently hidden are found
        // too.
        Weapon[] foundWeapons = GetComponentsInChildren<Weapon>(true);
        foreach (Weapon weapon in foundWeapons) {
            // Dictionary.Add throws if two child weapons share a weaponName.
            weaponsDict.Add(weapon.weaponName, weapon);
            weapon.gameObject.SetActive(weapon.weaponName == GlobalData.WeaponsNames.PLASMAGUN);
            weapon.InitWeapon();
        }

        // curWeapon is set to the plasma gun before ChangeWeapon(startWeapon) runs; this lookup
        // throws if no child weapon is a PLASMAGUN.
        curWeapon = weaponsDict[GlobalData.WeaponsNames.PLASMAGUN];
        ChangeWeapon(startWeapon);

        Grenade[] foundGrenades = GetComponentsInChildren<Grenade>(true);
        foreach (Grenade grenade in foundGrenades) {
            grenadesDict.Add(grenade.grenadeName, grenade);
            grenade.InitGrenade();
        }
        // Picks a grenade enum value by random index in [0, Count).
        ChangeGrenade((GlobalData.GrenadesNames)Random.Range(0, grenadesDict.Count));
        if (photonView.isMine) {
            lastGrenadeTime = (float)PhotonNetwork.time;
        }
    }

    public override void Shoot()
    {
        // Both conditions must hold; if either fails the call returns before reaching the weapon.
        if (!Player.isVisible || !PlayerDummy.canShoot) return;
        curWeapon.Shoot();
    }

    public override void Update()
    {
    }

    public override void ThrowGrenade()
    {
    }


}
