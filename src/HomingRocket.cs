/*
 * A rocket that, until it locks on, checks each frame for a visible player within searchRadius who
 * is not its shooter. On lock it turns toward that player on the horizontal plane, doubles its
 * move multiplier and raises speed to at least 20. Each physics step it accelerates and casts a
 * ray over its last move. On a hit it explodes and damages every IDamageble collider within
 * expRadius of the impact.
 */
using UnityEngine;

public class HomingRocket : Bullet
{
    private bool targetFounded;

    public float searchRadius = 3;

    public float expRadius = 2;

    float speedMult = 1;

    private float freezeTime = 0.5f;

    public override void OnEnable()
    {
        AkSoundEngine.PostEvent("wheelShot", gameObject);
        base.OnEnable();
        freezeTime = 0.5f;
        // Reset on each reuse, because lock-on state and the multiplier stay on the pooled object.
        speedMult = 1;
        targetFounded = false;
    }

    public override void Update()
    {
        if (hited)
            return;

        if (!targetFounded)
        {
            // The loop does not stop at a match, so with several candidates the last one in
            // GetPlayers order sets the heading.
            foreach (Player playr in GamemodeManager.CurrentGamemode.GetPlayers())
            {
                if (playr == null)
                {
                    continue;
                }
                if ((transform.position - playr.transform.position).magnitude > searchRadius)
                {
                    continue;
                }
                if (parentView == playr.photonView)
                {
                    continue;
                }
                if (playr.isVisible == false)
                {
                    continue;
                }
                targetFounded = true;

                transform.LookAt(playr.transform);
                // Keeps only the yaw from LookAt, so the rocket stays level even when the target
                // is higher or lower.
                transform.localEulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
                speedMult = 2;
                if (speed < 20)
                {
                    speed = 20;
                }
            }
        }
    }

    public override void FixedUpdate()
    {
        if (hited)
            return;

        // speed grows by 0.2 per step for the first 0.5 s and by 0.5 per step after that; with
        // 0.02 s steps that is +5 over the first 0.5 s, then +25 per second.
        freezeTime -= Time.deltaTime;

        if (freezeTime > 0)
        {
            speed += 0.2f;
        }
        else
        {
            speed += 0.5f;
        }
        RaycastHit hit;
        Ray ray = new Ray(lastFramePos, transform.position - lastFramePos);

        if (Physics.Raycast(ray, out hit, (lastFramePos - transform.position).magnitude))
        {
            transform.position = hit.point;
            if (PoolMaster.instance != null)
            {
                PoolMaster.instance.SendSpawnFXWithColor(explosionName, hit.point, hit.normal, explosionColor, false);
            }
            Collider[] hitColliders = Physics.OverlapSphere(hit.point, expRadius);
            for (int i = 0; i < hitColliders.Length; ++i)
            {
                IDamageble damaged = Helper.IsImplementsInterface<IDamageble>(hitColliders[i].gameObject);
                if (damaged != null)
                {
                    // Only the owner's client, or the master client for an AI shooter, sends
                    // damage; dummy shooters are not part of this check.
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
            CancelInvoke();
            Disable();
            hited = true;
        }
        else
        {
            lastFramePos = transform.position;
            transform.position += transform.forward * speed * speedMult * Time.fixedDeltaTime;
        }
    }

    public override void Disable()
    {
        AkSoundEngine.PostEvent("explosion", gameObject);
        base.Disable();
    }
}
