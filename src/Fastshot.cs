/*
 * Pickup that switches fast shot on for casttime seconds for the PlayerData that enters it, then
 * calls Disable and has a bot's PlayerAIMovement clear its target pickup.
 */
using UnityEngine;

public class Fastshot : ObjectSpawnPoint
{
    public float casttime;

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
        playerData.SendSwitchFastShot(true, casttime);
    }
}
