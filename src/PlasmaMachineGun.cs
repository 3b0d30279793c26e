/*
 * Weapon that fires each shot from the next of six points on a hexagon around the firepoint, with
 * random yaw spread.
 */
using UnityEngine;

public class PlasmaMachinegun : Weapon
{
    int lastFP;

    Vector3 firepointOrigPos;

    public float radius = 0.2f;

    /// <summary>
    /// Offsets of length one, 60 degrees apart; each is scaled by radius around the firepoint's
    /// original local position.
    /// </summary>
    Vector3[] firepoints = 
    {
        new Vector3(-1, 0), 
        new Vector3(-0.5f, 0.87f), 
        new Vector3(0.5f, 0.87f),
        new Vector3(1, 0),
        new Vector3(0.5f, -0.87f), 
        new Vector3(-0.5f, -0.87f)
    };

    public override void Awake()
    {
        base.Awake();
        firepointOrigPos = firepoint.localPosition;
    }

    public override void ShootActivity(PlayerData pData, PhotonView parentView)
    {
        if(!PoolMaster.instance)
        {
            return;
        }

        // The index advances before use, so the first shot uses entry 1 and the cycle runs 1..5,
        // then 0.
        lastFP++;
        if(lastFP >= firepoints.Length)
        {
            lastFP = 0;
        }

        firepoint.localPosition = firepointOrigPos + radius * firepoints[lastFP];

        Vector3 newRot = firepoint.eulerAngles;
        newRot.y += Random.Range(-spread, spread); 

        PoolMaster.instance.SendSpawnBullet(bulletName, firepoint.position, Quaternion.Euler(newRot), bulletLifetime, bulletSpeed,
                                    damage*pData.damage, parentView.viewID, true, (int)weaponName);

        ApplyForceBack();

        flamePos = firepoint.position;
        flameDir = firepoint.forward;

        GetFlame();
        // GetFlame runs now and again after 0.05 s and 0.1 s, each time reading flamePos and
        // flameDir as they are when it runs.
        Invoke("GetFlame", 0.05f);
        Invoke("GetFlame", 0.1f);
    }
}
