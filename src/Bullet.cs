/*
 * Moves a pooled projectile forward each physics step and casts a ray over the distance it just
 * covered to find what it hit. When it hits an IDamageble, only the shooter's own client, or the
 * master client for AI and dummy shooters, sends damage; other clients show a Bleed effect. Other
 * surfaces get the explosion effect. After a hit, or when the lifetime timer fires, the object
 * deactivates itself for reuse, and subclasses override OnEnable, FixedUpdate and Disable to add
 * sounds and their own motion.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public string explosionName;
    public bool coloredExplosion = false;
    public Color explosionColor = Color.white;
    public PhotonView parentView;

    public float lifetime = 2.0f;
    public float speed = 2;
    public float damage = 0.1f;

    [HideInInspector]
    public Vector3 lastFramePos;

    [HideInInspector]
    public bool hited;

    public GlobalData.WeaponsNames weapon;

    public virtual void OnEnable()
    {
        // Runs on every reactivation from the pool, so parentView must be assigned before the
        // object is enabled; a shooter whose view is gone is logged as unknown.
        new LogEventShot(Helper.FindUsingPhotonID<Player>(parentView != null ? parentView.viewID : 0), weapon);
        Invoke("Disable", lifetime);
        hited = false;
        lastFramePos = transform.position;
    }

    public virtual void Update()
    {

    }

    public virtual void LateUpdate()
    {
    }

    public virtual void FixedUpdate()
    {
        if (hited)
            return;

        RaycastHit hit;
        // The ray covers the previous step's move, from lastFramePos to the current position, so a
        // fast bullet cannot skip over a thin collider between steps; on a hit it is pulled back
        // to the hit point.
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
                    // With no shooter view, hited stays false and the bullet sits at the hit point
                    // until the lifetime timer removes it.
                    return;
                }
            }
            else
            {
                if (PoolMaster.instance != null)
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
            // Example: speed 2 and a 0.02 s fixed step move the bullet 0.04 units per step.
            transform.position += transform.forward * speed * Time.fixedDeltaTime;
        }
    }

    public virtual void Disable()
    {
        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        CancelInvoke();
    }
}
