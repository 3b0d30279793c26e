/*
 * Speed pickup: a collider carrying PlayerData that enters it has its speed multiplied by
 * boostMult (2 by default) for casttime seconds, and the pickup then calls Disable.
 */
using UnityEngine;

public class Boost : ObjectSpawnPoint
{
    public float casttime;
    public float boostMult = 2f;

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
        // The announcement shows only on the client that owns the player; the sound and speed
        // change run on each client where the trigger fires.
        if (playerData.photonView.isMine)
            AnnounceMaster.instance.AddAnnounce("boostAnn");

        AkSoundEngine.PostEvent("boostActiv", playerData.gameObject);
        playerData.SendIncreaseSpeed(boostMult, casttime);
        playerData.SendSwitchShadow(false);
    }
}
