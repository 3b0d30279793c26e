/*
 * Fires a burst of rocketsCount rockets from a coroutine, one every delay seconds, each with its
 * own random yaw within plus or minus spread. The firepoint is read again for each rocket, so
 * later rockets follow the current aim; this class adds no recoil and no flash.
 */
using UnityEngine;
using System.Collections;

public class RocketLauncher : Weapon {

	public int rocketsCount;

	public float delay = 0.2f;

	public override void ShootActivity (PlayerData pData, PhotonView parentView)
    {
        if(PoolMaster.instance!=null)
        {
			StartCoroutine(LaunchRockets(pData, parentView));
        }
    }

	IEnumerator LaunchRockets (PlayerData pData, PhotonView parentView)
	{
		for(int i = 0; i < rocketsCount; i ++)
		{
			Vector3 shootDir = firepoint.eulerAngles;
            shootDir.y += Random.Range(-spread, spread);

			PoolMaster.instance.SendSpawnBullet(bulletName, firepoint.position, Quaternion.Euler(shootDir), bulletLifetime, bulletSpeed, damage*pData.damage, parentView.viewID, true, (int)weaponName);
			yield return new WaitForSeconds(delay);
		}
	}
}
