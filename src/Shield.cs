/*
 * Shield pickup: the player entering it gets a shield for casttime seconds and has
 * playerLightColor set to this pickup's color, with the announcement shown only on the owning
 * client.
 */
using UnityEngine;

public class Shield : ObjectSpawnPoint
{
    public float casttime;

    public Color color;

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
            AnnounceMaster.instance.AddAnnounce("shieldAnn");

        AkSoundEngine.PostEvent("shieldActiv", playerData.gameObject);
        playerData.SendSwitchShield(true, casttime);
        // The colour is assigned directly on every client where the trigger fires.
        playerData.playerLightColor = color;
    }
}
