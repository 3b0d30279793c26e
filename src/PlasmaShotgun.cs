/*
 * Fires seven plasma pellets per shot in a fixed pattern around the firepoint's rotation, then
 * applies the shared recoil and plays a five-puff muzzle flash. ShootActivity sets flamePos and
 * flameDir, and GetFlame reads them when it is called directly and again from four delayed
 * Invokes.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlasmaShotgun : Weapon {

    public override void ShootActivity (PlayerData pData, PhotonView parentView)
    {
        if(PoolMaster.instance!=null)
        {
            List<Vector3> dirs = new List<Vector3>();
            // Pellet 0 keeps the aim, pellets 1 and 2 fan out in yaw, 3 and 4 go along one
            // diagonal and 5 and 6 along the other; with spread 2, pellet 1 gets yaw -2, pellet 2
            // yaw +4, pellet 3 pitch and yaw -3, and pellet 6 pitch +6 with yaw -6.
            for(int i = 0; i < 7; i ++)
            {
                dirs.Add(firepoint.eulerAngles);

                if(i < 3)
                {
                    if(i%2==0)
                    {
                        dirs[i] = new Vector3(dirs[i].x, dirs[i].y + spread*i, dirs[i].z);
                    } else {
                        dirs[i] = new Vector3(dirs[i].x, dirs[i].y - spread*i, dirs[i].z);
                    }
                }else if(i < 5)
                {
                    if(i%2==0)
                    {
                        dirs[i] = new Vector3(dirs[i].x + spread*i*0.5f, dirs[i].y + spread*i*0.5f, dirs[i].z);
                    } else {
                        dirs[i] = new Vector3(dirs[i].x - spread*i*0.5f, dirs[i].y - spread*i*0.5f, dirs[i].z);
                    }
                }else if(i < 7)
                {
                    if(i%2==0)
                    {
                        dirs[i] = new Vector3(dirs[i].x + spread*i*0.5f, dirs[i].y - spread*i*0.5f, dirs[i].z);
                    } else {
                        dirs[i] = new Vector3(dirs[i].x - spread*i*0.5f, dirs[i].y + spread*i*0.5f, dirs[i].z);
                    }
                }

                PoolMaster.instance.SendSpawnBullet(bulletName, firepoint.position, Quaternion.Euler(dirs[i]), bulletLifetime, bulletSpeed, damage*pData.damage, parentView.viewID, true, (int)weaponName);
            }

            ApplyForceBack();

            flamePos = firepoint.position;
            flameDir = firepoint.forward;
            GetFlame();
            Invoke("GetFlame", 0.025f);
            Invoke("GetFlame", 0.05f);
            Invoke("GetFlame", 0.075f);
            Invoke("GetFlame", 0.1f);
        }
    }

    void GetFlame ()
    {
        // flamePos is never advanced here, so each of the five puffs lands at a new random offset
        // of up to 0.4 per axis around a point a third of a unit ahead of the muzzle.
        Vector3 flameNewPos = flamePos + flameDir*0.3333f + new Vector3(Random.value*2-1, Random.value*2-1, Random.value*2-1)*0.4f;
        PoolMaster.instance.SendSpawnFXWithColor("weaponFlame", flameNewPos, flameDir, flameColor, false);
    }
}
