/*
 * Pickup point that, when a collider with PlayerWeapons enters, switches that player's grenade,
 * plays a colored pickup effect, hides the object locally and then runs the base disable.
 */
using UnityEngine;

public class GrenadeSpawnPoint : ObjectSpawnPoint
{
    public GlobalData.GrenadesNames grenade;
    public Color color;

    override public void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<PlayerWeapons>())
        {
            other.GetComponent<PlayerWeapons>().ChangeGrenade(grenade);
            PoolMaster.instance.SendSpawnFXWithColor("PickUp_01", transform.position, transform.rotation, color, false);
            obj.SetActive(false);
            base.OnTriggerEnter(other);
        }
    }
}
