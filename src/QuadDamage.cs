/*
 * Damage pickup: the player entering it has damage multiplied by damageMult (4 by default) for
 * casttime seconds. The pickup then calls Disable, and a bot's PlayerAIMovement clears its target
 * pickup.
 */
using UnityEngine;

public class QuadDamage : ObjectSpawnPoint
{
    public float casttime;
    public float damageMult = 4f;
    public override void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<PlayerData>())
        {
            Activate(other.GetComponent<PlayerData>());
            Disable();

            if (other.GetComponent<PlayerAIMovement>())
                other.GetComponent<PlayerAIMovement>().ClearTargetPickup();
        }
    }

    void Activate(PlayerData playerData)
    {
        if (playerData.photonView.isMine)
            AnnounceMaster.instance.AddAnnounce("quadDamageAnn");

        AkSoundEngine.PostEvent("quadDamActiv", playerData.gameObject);
        playerData.SendIncreaseDamage(damageMult, casttime);
    }
}
