using UnityEngine;

/// <summary>
/// Weapon pickup point. A collider with PlayerWeapons that enters gets the weapon, a colored pickup
/// effect and a matching player light color, and an AI mover drops its target pickup before the
/// base disable runs.
/// </summary>
public class WeaponSpawnPoint : ObjectSpawnPoint
{
    public GlobalData.WeaponsNames weapon;
    public Color color;
    public int weaponRank;

    override public void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<PlayerWeapons>())
        {
            other.GetComponent<PlayerWeapons>().ChangeWeapon(weapon);
            PoolMaster.instance.SendSpawnFXWithColor("PickUp_01", transform.position, transform.rotation, color, true);
            // Expects the entering collider to also have PlayerData.
            other.GetComponent<PlayerData>().playerLightColor = color;
            obj.SetActive(false);
            if (other.GetComponent<PlayerAIMovement>())
            {
                other.GetComponent<PlayerAIMovement>().ClearTargetPickup();
            }
            base.OnTriggerEnter(other);
        }
    }


    /// <summary>
    /// Master client only: each AI player that is not a dummy and is within 10 units is told to
    /// pick up this weapon.
    /// </summary>
    void CheckAI()
    {
        if (!PhotonNetwork.isMasterClient)
            return;

        foreach (Player playr in GamemodeManager.CurrentGamemode.GetPlayers())
        {
            if (playr == null)
            {
                continue;
            }
            if (playr.GetComponent<PlayerDummy>())
            {
                continue;
            }
            if (playr.GetComponent<PlayerAIMovement>())
            {
                if ((transform.position - playr.transform.position).magnitude < 10)
                {
                    playr.GetComponent<PlayerAIMovement>().PickupWeapon(this);
                }
            }
        }
    }
}
