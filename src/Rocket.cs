/*
 * A rocket that speeds up each physics step, trails smoke once its launch delay ends, and on a
 * ray-cast hit damages every IDamageble collider within expRadius. The impact effect is a
 * coroutine that spawns three explosions over about 0.15 s and then disables the rocket. Until
 * then the object stays active, with hited stopping its movement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rocket : Bullet
{
    public float freezeTime = 0.5f;
    public float speedMult = 5;
    public float expRadius = 2;

    float lastTime;
    
    private IEnumerator coroutine;

    public override void OnEnable()
    {
        AkSoundEngine.PostEvent("rocketShot", gameObject);
        base.OnEnable();
        freezeTime = 0.5f;
    }

    public override void FixedUpdate()
    {
        // Acceleration runs before the hited check, so speed keeps rising while Boom plays.
        freezeTime -= Time.deltaTime;

        if (freezeTime > 0)
        {
            speed += 0.2f;
        }
        else
        {
            speed += speedMult;
        }

        if (hited)
            return;

        RaycastHit hit;
        Ray ray = new Ray(lastFramePos, transform.position - lastFramePos);
        Debug.DrawRay(ray.origin, ray.direction, Color.red);
        // Smoke starts 0.01 s after the delay ends and spawns at most once per 0.016 s, 0.3 units
        // behind the rocket with up to 0.3 units of random jitter per axis.
        if(freezeTime < -0.01f && Time.time - lastTime > 0.016f)
        {
            PoolMaster.instance.SendSpawnObject("Smoke", -transform.forward*0.3f+transform.position + 0.3f * new Vector3(Random.value * 2 - 1, Random.value * 2 - 1, Random.value * 2 - 1), transform.forward, false);
            lastTime = Time.time;
        }
        if (Physics.Raycast(ray, out hit, (lastFramePos - transform.position).magnitude))
        {
            transform.position = hit.point;
            if (PoolMaster.instance != null)
            {
                coroutine = Boom(hit);
                StartCoroutine(coroutine);
            }
            Collider[] hitColliders = Physics.OverlapSphere(hit.point, expRadius);
            for (int i = 0; i < hitColliders.Length; ++i)
            {
                IDamageble damaged = Helper.IsImplementsInterface<IDamageble>(hitColliders[i].gameObject);
                if (damaged != null)
                {
                    if ((parentView == Player.LocalPlayer.photonView) || (PhotonNetwork.isMasterClient && parentView.GetComponent<PlayerAI>()))
                    {
                        damaged.SendApplyDamage(damage, parentView.viewID, hit.point, hit.normal, (int)weapon);
                    }
                    else
                    {
                        PoolMaster.instance.SendSpawnObject("Bleed", hit.point, hit.normal, false);
                    }
                }
            }
            // Only the lifetime timer is cancelled here; Disable is left to the end of Boom.
            CancelInvoke();
            hited = true;
        }
        else
        {
            lastFramePos = transform.position;
            transform.position += transform.forward * speed * Time.fixedDeltaTime;
        }
    }

    private IEnumerator Boom(RaycastHit hit)
    {
        PoolMaster.instance.SendSpawnObject(explosionName, hit.point, hit.normal*5, false);

        // Each later spawn adds random jitter to the direction argument, scaled by 1.5 and then by
        // 3.
        yield return new WaitForSeconds(0.05f);

        PoolMaster.instance.SendSpawnObject(explosionName, hit.point, (hit.normal * 5 + new Vector3(Random.value * 2 - 1, Random.value * 2 - 1, Random.value * 2 - 1))*1.5f, false);

        yield return new WaitForSeconds(0.1f);

        PoolMaster.instance.SendSpawnObject(explosionName, hit.point, (hit.normal * 5 + new Vector3(Random.value * 2 - 1, Random.value * 2 - 1, Random.value * 2 - 1))*3, false);
        Disable();
    }

    public override void Disable()
    {
        AkSoundEngine.PostEvent("explosion", gameObject);
        base.Disable();
    }
}
