/*
 * Uses the same ray-cast hit logic as Bullet, with plasma sounds, but the projectile also climbs
 * by vertSpeed each step and loses 5% of its forward speed per step. Awake records the prefab's
 * speed values, and OnEnable restores them after each reuse because the decay changes the fields
 * in place.
 */
using UnityEngine;

public class FlamethrowerBullet : Bullet
{
    public float vertSpeed = 0.5f;
    private float origSpeed;
    private float origVertSpeed;

    void Awake()
    {
        origSpeed = speed;
        origVertSpeed = vertSpeed;
    }

    public override void OnEnable()
    {
        AkSoundEngine.PostEvent("plasmaShot", gameObject);
        base.OnEnable();
        // Restored after base.OnEnable, which leaves speed alone, so each shot starts at the
        // prefab value and not the decayed one.
        speed = origSpeed;
        vertSpeed = origVertSpeed;
    }

    public override void FixedUpdate()
    {
        if (hited)
            return;

        RaycastHit hit;
        Ray ray = new Ray(lastFramePos, transform.position - lastFramePos);
        Debug.DrawRay(ray.origin, ray.direction, Color.red);
        if (Physics.Raycast(ray, out hit, (lastFramePos - transform.position).magnitude))
        {
            transform.position = hit.point;
            IDamageble damaged = Helper.IsImplementsInterface<IDamageble>(hit.collider.gameObject);
            if (damaged != null)
            {
                if (parentView != null)
                {
                    if ((parentView == Player.LocalPlayer.photonView) ||
                        (PhotonNetwork.isMasterClient && parentView.GetComponent<PlayerAI>()) ||
                        (PhotonNetwork.isMasterClient && parentView.GetComponent<PlayerDummy>()))
                    {
                        damaged.SendApplyDamage(damage, parentView.viewID, hit.point, hit.normal, (int)weapon);

                    }
                    else
                    {
                        PoolMaster.instance.SendSpawnObject("Bleed", hit.point, hit.normal, false);
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                // Unlike Bullet, no impact effect is spawned when explosionName is empty.
                if (PoolMaster.instance != null && explosionName != string.Empty)
                {
                    if (coloredExplosion)
                    {
                        PoolMaster.instance.SendSpawnFXWithColor(explosionName, hit.point, hit.normal, explosionColor, false);
                    }
                    else
                    {
                        PoolMaster.instance.SendSpawnObject(explosionName, hit.point, hit.normal, false);
                    }
                }
            }
            CancelInvoke();
            Disable();
            hited = true;
        }
        else
        {
            lastFramePos = transform.position;
            transform.position += transform.forward * speed * Time.fixedDeltaTime + transform.up * vertSpeed * Time.fixedDeltaTime;
            // Decay is geometric: after 20 steps speed is 0.95^20, about 0.36 of its start, while
            // the upward drift stays constant.
            speed *= 0.95f;
        }
    }

    public override void Disable()
    {
        // Posted on every Disable, so lifetime expiry also plays the impact sound.
        AkSoundEngine.PostEvent("plasmaExpl", gameObject);
        base.Disable();
    }
}
