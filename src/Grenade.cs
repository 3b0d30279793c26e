/*
 * Flies a thrown grenade using a 2D speed (forward and up) that accel changes each frame, and
 * explodes at the first surface a per-frame raycast finds. InitGrenade copies tuning from the
 * GameSettings entry with the same grenadeName. The result of Explode depends on the type: FREEZE
 * spawns its effect just above the hit point, FLASH blinds nearby players facing it, and other
 * names only hide the attached object. The lifetime timer started in OnEnable deactivates the
 * grenade.
 */
using UnityEngine;

public class Grenade : MonoBehaviour
{
    public GlobalData.GrenadesNames grenadeName;

    public GameObject go;
    public Color grenadeColor;
    public float lifetime;
    public float cooldown;
    public Vector2 startSpeed;
    public Vector2 accel;
    public float damage;
    public string explosionName;
    public float expRadius;

    public PhotonView parentView;

    /// <summary>
    /// Counts Explode calls since the last hit; RaycastVector resets it to 0 just before calling
    /// Explode.
    /// </summary>
    int explosionNum;

    [HideInInspector]
    public RaycastHit explosionHit;

    private bool hited;


    private Vector2 speed;
    
    void OnEnable()
    {
        speed = startSpeed;
        GetComponent<TrailRenderer>().material.color = grenadeColor;
        hited = false;
        if (go != null)
        {
            go.SetActive(true);
        }
        Invoke("Disable", lifetime);
    }

    public void InitGrenade()
    {
        // Every matching entry is copied, so with duplicates the last one in the list wins; with
        // no match the fields keep their current values.
        foreach (Grenade grenade_specs in GameSettings.instance.grenadeSettings)
        {
            if (grenade_specs.grenadeName == grenadeName)
            {
                grenadeColor = grenade_specs.grenadeColor;
                cooldown = grenade_specs.cooldown;
                startSpeed = grenade_specs.startSpeed;
                accel = grenade_specs.accel;
                damage = grenade_specs.damage;
                explosionName = grenade_specs.explosionName;
                expRadius = grenade_specs.expRadius;
                lifetime = grenade_specs.lifetime;
            }
        }
    }
    
    void Update()
    {
        if (hited)
            return;

        // Example: accel (0, -10) lowers the vertical speed by 10 per second, bending the path
        // down into an arc.
        speed += accel * Time.deltaTime;
        Vector3 grVec = transform.forward * speed.x + Vector3.up * speed.y;

        if (RaycastVector(grVec))
            return;
        // Lerp from p to p+grVec by deltaTime equals p + grVec*deltaTime, a plain velocity step
        // while deltaTime is at most 1.
        transform.position = Vector3.Lerp(transform.position, transform.position + grVec, Time.deltaTime);
    }

    public virtual void Explode()
    {
        if (go != null)
        {
            go.SetActive(false);
        }

        if (grenadeName == GlobalData.GrenadesNames.FREEZE)
        {
            PoolMaster.instance.SendSpawnObject(explosionName, new Vector3(explosionHit.point.x, explosionHit.point.y + 0.1f, explosionHit.point.z), Quaternion.identity, false);            
        }
        else if (grenadeName == GlobalData.GrenadesNames.FLASH)
        {
            foreach (Player playr in GamemodeManager.CurrentGamemode.GetPlayers())
            {
                if (playr == null)
                {
                    continue;
                }
                
                // Only players within 40 units are checked, and only when the first collider on
                // the line from grenade to player, both raised 1.5 units, has PlayerData.
                if ((playr.transform.position - transform.position).magnitude < 40)
                {
                    RaycastHit hit;
                    Ray ray = new Ray(transform.position + Vector3.up * 1.5f, ((playr.transform.position + Vector3.up * 1.5f) - (transform.position + Vector3.up * 1.5f)) / ((playr.transform.position + Vector3.up * 1.5f) - (transform.position + Vector3.up * 1.5f)).magnitude);
                    if (Physics.Raycast(ray, out hit, 50))
                    {
                        if (hit.collider.GetComponent<PlayerData>())
                        {
                            Vector3 dirToPoint = (transform.position - playr.transform.position) / (transform.position - playr.transform.position).magnitude;
                            dirToPoint.y = 0;
                            Vector3 playerForward = playr.transform.forward;
                            playerForward.y = 0;

                            // blind is facing times falloff, clamped to 0..1. Facing the grenade
                            // (dot 1) at 5 units with expRadius 20 gives 1*(1-0.25)=0.75, and
                            // facing away or standing beyond expRadius gives 0. The y is zeroed
                            // after normalizing, so a height difference lowers the dot.
                            playr.PlayerData.blind = Mathf.Clamp01(Vector3.Dot(dirToPoint, playerForward) * (1 - (playr.transform.position - transform.position).magnitude / expRadius));
                        }
                    }
                }
            }
            PoolMaster.instance.SendSpawnObject(explosionName, explosionHit.point + explosionHit.normal * 0.5f, Vector3.forward, false);
        }
        ++explosionNum;
    }

    private bool RaycastVector(Vector3 dir)
    {
        RaycastHit hit;
        Ray ray = new Ray(transform.position, dir);
        // The test length is about the distance moved this frame, so only the coming step is
        // checked.
        if (Physics.Raycast(ray, out hit, speed.magnitude * Time.deltaTime))
        {
            transform.position = hit.point;
            hited = true;
            explosionNum = 0;
            explosionHit = hit;
            Explode();
            return true;
        }

        return false;
    }
    public void Disable()
    {
        gameObject.SetActive(false);
    }
}
