/*
 * Fires a hitscan rail beam that can ricochet. ShootActivity walks up to ricCounter segments and
 * sends each one to all clients as an RPC that ends in ShootRaycast. It then continues from the
 * shared hit field and reflects the direction off the hit normal. ShootRaycast draws a stretched
 * beam for the segment, damages or explodes what it hits, and sets donthit to end the chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Railgun : Weapon {
	
	public string lastExplosionName;

	public string explosionName;
	public int ricCounter = 2;
	/// <summary>
	/// Written by ShootRaycast and read back by ShootActivity to place the next ricochet segment.
	/// </summary>
	RaycastHit hit;

	bool donthit;

    public override void ShootActivity (PlayerData pData, PhotonView parentView)
    {
        if(PoolMaster.instance!=null)
		{
			Vector3 orig = firepoint.position;
			Vector3 dir = firepoint.forward;

			donthit = false;

			// With ricCounter 2, segment 0 is sent with last false and segment 1 with last true,
			// so only the final segment can set off Boom on a plain surface.
			for(int i = 0; i < ricCounter; i++)
			{
				if(donthit)
				{
					return;
				}

				pData.PlayerWeapons.photonView.RPC("ShootRailRaycast", PhotonTargets.All, orig, dir, (i==ricCounter-1));
				PhotonNetwork.SendOutgoingCommands();

				// The next segment starts at this segment's impact point, mirrored about the
				// surface normal, using the hit and donthit values that ShootRaycast left for this
				// segment.
				orig = hit.point;
				dir = Vector3.Reflect(dir, hit.normal);
			}
		}
    }

	public void ShootRaycast (Vector3 orig, Vector3 dir, bool last=false)
	{
		
		Ray ray = new Ray(orig, dir);

		if(firepoint == null)
		{
			return;
		}

		GameObject bullet = PoolMaster.instance.SendSpawnBullet(bulletName, firepoint.position, Quaternion.Euler(dir), bulletLifetime, bulletSpeed, damage*pData.damage, parentView.viewID, false, (int)weaponName);

		Material m = bullet.GetComponent<Renderer>().material;

		if(Physics.Raycast(ray, out hit, 100))
		{
			// The beam is centred between start and impact and stretched along its length; a
			// 10-unit segment gets x scale 8 and texture tiling 8, so the texture repeats instead
			// of smearing.
			float distance = Vector3.Magnitude(hit.point - orig);
			float rand = Random.value;
			bullet.transform.position = (orig + hit.point)/2;
			bullet.transform.forward = dir;
			bullet.transform.Rotate(bullet.transform.up, 90);

			bullet.transform.localScale = new Vector3(distance*0.8f, 1.2f, 1.2f);
			m.SetTextureScale("_MainTex", new Vector2(distance*0.8f, 1));

			IDamageble damaged = (IDamageble)hit.collider.gameObject.IsImplementsInterface<IDamageble>();
			
			if(damaged != null)
			{
				damaged.SendApplyDamage(damage*pData.damage, parentView.viewID, hit.point, hit.normal, (int)weaponName);
			} else {
				
				// Plain surfaces explode only on the last segment; a DestroyTrigger hit explodes
				// at once and ends the chain; any other surface gets a white impact effect.
				if(last)
				{
					if(PoolMaster.instance!=null)
						StartCoroutine(Boom(hit));
				} else
				if(hit.collider.CompareTag("DestroyTrigger"))
				{
					donthit = true;
					StartCoroutine(Boom(hit));
				}
				else
					PoolMaster.instance.SendSpawnFXWithColor (explosionName, hit.point, hit.normal, new Color(1,1,1,1), false);
			}
		
		} else
		{
			// A miss ends the ricochet chain and draws a fixed 50-unit beam.
			donthit = true;
			Vector3 point = orig + dir*50;
			float distance = (point-orig).magnitude;
			float rand = Random.value;
			bullet.transform.position = (orig + point)/2;
			bullet.transform.forward = dir;
			bullet.transform.Rotate(bullet.transform.up, 90);
			bullet.transform.localScale = new Vector3(distance*0.8f, 1.2f, 1.2f);
			m.SetTextureScale("_MainTex", new Vector2(distance*0.8f, 1));
		}

		ApplyForceBack();

		flamePos = firepoint.position;
		flameDir = firepoint.forward;
		GetFlame();
		Invoke("GetFlame", 0.05f);
		Invoke("GetFlame", 0.1f);
	}

	IEnumerator Boom (RaycastHit hit)
	{
		PoolMaster.instance.SendSpawnObject(lastExplosionName, hit.point, hit.normal*5, false);
		yield return new WaitForSeconds(0.05f);
		PoolMaster.instance.SendSpawnObject(lastExplosionName, hit.point, (hit.normal*5 + new Vector3(Random.value*2-1, Random.value*2-1, Random.value*2-1))*1.5f, false);
		yield return new WaitForSeconds(0.1f);
		
		PoolMaster.instance.SendSpawnObject(lastExplosionName, hit.point, (hit.normal*5 + new Vector3(Random.value*2-1, Random.value*2-1, Random.value*2-1))*3, false);
		yield return new WaitForSeconds(0.33f);
	}

	void GetFlame ()
    {
        // Each puff spawns at flamePos, which then jitters by up to 0.4 per axis without moving
        // forward, so the three puffs cluster at the muzzle.
        PoolMaster.instance.SendSpawnFXWithColor("weaponFlame", flamePos, flameDir, flameColor, false);
		flamePos += new Vector3(Random.value*2-1, Random.value*2-1, Random.value*2-1)*0.4f;
    }
}
