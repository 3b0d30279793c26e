/*
 * Invisibility pickup: a collider with PlayerData that enters it has invisibility switched on for
 * casttime seconds, with the "invisAnn" announcement shown only on the owning client.
 */
using UnityEngine;

public class Invis : ObjectSpawnPoint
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
        if (playerData.photonView.isMine)
            AnnounceMaster.instance.AddAnnounce("invisAnn");

        AkSoundEngine.PostEvent("invisActiv", playerData.gameObject);
        playerData.SendSwitchInvis(true, casttime);
    }
}
