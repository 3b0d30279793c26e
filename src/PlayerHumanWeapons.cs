/*
 * Handles weapon and grenade input for the human player. Update does nothing outside the PLAY
 * state or while the player is hidden, and only the owner polls input, grenade before gun.
 * OnPhotonInstantiate builds the weapon and grenade tables, shows only the plasma gun, picks a
 * random grenade, and starts the grenade cooldown on the owner. Shoot is blocked in training mode
 * while TrainingMaster.canShoot is false. ThrowGrenade plays the throw animation, holds rotation
 * for 0.2 s and asks the PoolMaster to spawn the grenade.
 */
using UnityEngine;


public class PlayerHumanWeapons : PlayerWeapons
{
    public override void Update()
    {

        if (GamemodeManager.CurrentGamemode != null && GamemodeManager.CurrentGamemode.state != GamemodeBase.GameStates.PLAY)
        {
            return;
        }

        if (!Player.isVisible)
        {
            return;
        }

        if (photonView.isMine)
        {
            UpdateGrenade();
            UpdateWeapon();
        }

    }

    private void UpdateWeapon()
    {
        if (PlayerControls.WeaponShoot)
        {
            Shoot();
        }
    }

    private void UpdateGrenade()
    {
        // Cooldown is measured against PhotonNetwork.time. Because lastGrenadeTime is set at
        // instantiate, the first throw only becomes possible after one cooldown.
        if (PhotonNetwork.time - lastGrenadeTime < curGrenade.cooldown)
        {
            return;
        }
        if (PlayerControls.GrenadeInput)
        {
            ThrowGrenade();
        }
    }

    public override void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        Weapon[] foundWeapons = GetComponentsInChildren<Weapon>(true);
        foreach (Weapon weapon in foundWeapons)
        {
            // Dictionary.Add throws on a duplicate weaponName; inactive child weapons are
            // included.
            weaponsDict.Add(weapon.weaponName, weapon);
            weapon.gameObject.SetActive(weapon.weaponName == GlobalData.WeaponsNames.PLASMAGUN);
            weapon.InitWeapon();
        }

        // The plasma gun lookup throws if no child weapon has that name.
        curWeapon = weaponsDict[GlobalData.WeaponsNames.PLASMAGUN];
        ChangeWeapon(GlobalData.WeaponsNames.PLASMAGUN);

        Grenade[] foundGrenades = GetComponentsInChildren<Grenade>(true);
        foreach (Grenade grenade in foundGrenades)
        {
            grenadesDict.Add(grenade.grenadeName, grenade);
            grenade.InitGrenade();
        }
        // Picks a grenade enum value by random index in [0, Count).
        ChangeGrenade((GlobalData.GrenadesNames)Random.Range(0, grenadesDict.Count));
        if (photonView.isMine)
        {
            lastGrenadeTime = (float)PhotonNetwork.time;
        }

    }

    public override void Shoot()
    {
        if (GamemodeManager.CurrentGamemode != null && GamemodeManager.CurrentGamemode.GetGamemodeType() == GlobalData.Gamemode.TRAINING && !TrainingMaster.canShoot){
            return;
        }
        curWeapon.Shoot();
    }

    public override void ThrowGrenade()
    {
        GetComponent<Animator>().SetTrigger("ThrowGrenade");
        // The timestamp is taken at the throw itself, so the cooldown starts even when no
        // PoolMaster exists to spawn the grenade.
        lastGrenadeTime = (float)PhotonNetwork.time;

        PlayerMovement.RotationHold(0.2f);

        if (PoolMaster.instance != null)
        {
            PoolMaster.instance.SendSpawnGrenade(curGrenade.grenadeName.ToString(), grenFirePoint.position, grenFirePoint.rotation, photonView.viewID);
        }
    }

    public override void OnRespawn()
    {
        // Every respawn resets the weapon to the plasma gun.
        ChangeWeapon(GlobalData.WeaponsNames.PLASMAGUN);
    }
}
