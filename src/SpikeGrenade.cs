using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A grenade that, instead of exploding where it lands, glides to a point about 1.05 units above
/// the hit. It then spawns a Spike at each spike transform, passing on its damage, radius and
/// shooter, and deactivates.
/// </summary>
public class SpikeGrenade : Grenade
{
    public Transform[] spikes;
    
    public override void Explode()
    {
        // Stops the lifetime Disable so the grenade is not removed before the spikes spawn.
        CancelInvoke();
        StartCoroutine(MoveOnPosition(explosionHit));

    }
    
    void SpawnSpikes()
    {
        foreach (Transform trans in spikes)
        {
            GameObject go = PoolMaster.instance.SendSpawnObject(explosionName, trans.position, trans.rotation, false);
            go.GetComponent<Spike>().parentView = parentView;
            go.GetComponent<Spike>().damage = damage;
            go.GetComponent<Spike>().expRadius = expRadius;
        }
    }

    IEnumerator MoveOnPosition(RaycastHit hit)
    {
        AkSoundEngine.PostEvent("spikeExpl", this.gameObject);
        Vector3 pos = transform.position;
        if (transform.position.y > 0.1f)
        {
            pos = transform.position + hit.normal * 1.0f;
        }
        pos.y = hit.point.y + 1.05f;

        while ((transform.position - pos).magnitude > 0.2f)
        {
            // Closes 30*deltaTime of the remaining gap every 0.05 s until within 0.2 units, then
            // snaps to the target point.
            transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime*30);
            yield return new WaitForSeconds(0.05f);
        }

        transform.position = pos;

        SpawnSpikes();

        Disable();
    }

}
