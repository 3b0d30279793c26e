/*
 * Weapon and grenade handling for a bot. On instantiation it registers every child Weapon and
 * Grenade by name, then starts with the plasma gun and a random grenade. After that, shots and
 * throws are triggered by the AI movement code. The current weapon is synced as an int through
 * SerializeState, and respawn returns the bot to the plasma gun.
 */
using UnityEngine;

public class PlayerAIWeapons : PlayerWeapons {

    public override void Update()
    {
        if (PhotonNetwork.isMasterClient)
        {
            UpdateGrenade();
        }
    }

    void UpdateGrenade()
    {
        if (PhotonNetwork.time - lastGrenadeTime < curGrenade.cooldown)
            return;
    }

    public override void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        // The true argument includes inactive children, so weapons hidden in the prefab are
        // registered too.
        Weapon[] weaps = GetComponentsInChildren<Weapon>(true);

        foreach (Weapon weap in weaps)
        {
            weaponsDict.Add(weap.weaponName, weap);
            weap.gameObject.SetActive(weap.weaponName == GlobalData.WeaponsNames.PLASMAGUN);
            weap.InitWeapon();
        }

        curWeapon = weaponsDict[GlobalData.WeaponsNames.PLASMAGUN];
        ChangeWeapon(GlobalData.WeaponsNames.PLASMAGUN);

        Grenade[] gren = GetComponentsInChildren<Grenade>(true);

        foreach (Grenade g in gren)
        {
            grenadesDict.Add(g.grenadeName, g);
            g.InitGrenade();
        }

        // Draws an index from 0 to Count-1 and casts it to the grenade enum, which assumes the
        // enum values run 0..Count-1 in step with the registered grenades.
        ChangeGrenade((GlobalData.GrenadesNames)(Random.Range(0, grenadesDict.Count)));

        // Only the owner starts the grenade cooldown at spawn.
        if (photonView.isMine)
            lastGrenadeTime = (float)PhotonNetwork.time;
    }

    #region Weapon

    public override void Shoot()
    {
        if (!Player.isVisible)
            return;

        curWeapon.Shoot();
    }

    #endregion

    #region Grenade
    public override void ThrowGrenade()
    {
        GetComponent<Animator>().SetTrigger("ThrowGrenade");

        lastGrenadeTime = (float)PhotonNetwork.time;

        // Briefly freezes rotation while the throw animation starts.
        PlayerMovement.RotationHold(0.1f);

        // Spawns through the pool, passing the grenade name, the fire point pose and this view's
        // id.
        if (PoolMaster.instance != null)
            PoolMaster.instance.SendSpawnGrenade(curGrenade.grenadeName.ToString(), grenFirePoint.position, grenFirePoint.rotation, photonView.viewID, true);
    }

    #endregion

    public override void SerializeState(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            // Writer and reader must agree on one int per update; receivers switch weapons only
            // when the value differs.
            stream.SendNext((int)curWeapon.weaponName);
        }
        else
        {
            GlobalData.WeaponsNames weapon = (GlobalData.WeaponsNames)((int)stream.ReceiveNext());

            if (weapon != curWeapon.weaponName)
                ChangeWeapon(weapon);
        }
    }

    public override void OnRespawn()
    {
        ChangeWeapon(GlobalData.WeaponsNames.PLASMAGUN);
    }
}
