using UnityEngine;

/// <summary>
/// Networked pickup point: the master client disables it for all by RPC, and every client
/// respawns it timeout seconds after being taken.
/// </summary>
public class ObjectSpawnPoint : Photon.PunBehaviour, ILiftableObject
{
    public GameObject obj;
    public float timeout;
    public bool spawnAtStart = true;
    public bool active = true;
    bool firstSpawn = true;

    /// <summary>
    /// Covers connecting after Start; Start covers already being connected.
    /// </summary>
    public override void OnConnectedToMaster()
    {
        Spawn();
    }

    void Start()
    {
        if (PhotonNetwork.connected)
        {
            Spawn();
        }
    }

    public virtual void Update()
    {
        if (!active)
            return;

        // The master client steers nearby AI players toward active pickups.
        CheckAI();
    }

    void CheckAI()
    {
        if (!PhotonNetwork.isMasterClient)
            return;

        if (!GamemodeManager.CurrentGamemode)
            return;

        foreach (Player playr in GamemodeManager.CurrentGamemode.GetPlayers())
        {
            if (playr == null)
            {
                continue;
            }
            if (playr.GetComponent<PlayerAIMovement>())
            {
                // AI within 10 units is told to take this pickup.
                if ((transform.position - playr.transform.position).magnitude < 10)
                {
                    playr.GetComponent<PlayerAIMovement>().PickupPowerup(this, false);
                }
            }
        }
    }

    void Spawn()
    {
        if (spawnAtStart)
        {
            Enable();
        }
        else
        {
            Disable();
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        // Only a player takes the pickup.
        if (other.GetComponent<Player>())
            Disable();
    }

    [PunRPC]
    public void DisableRPC()
    {
        // No sound for the initial spawn state.
        if(!firstSpawn)
        {
            AkSoundEngine.PostEvent("weaponAct", this.gameObject);
        }
        GetComponent<Collider>().enabled = false;
        obj.SetActive(false);
        active = false;
        // Every client schedules its own re-enable and runs it locally, so no Enable RPC is sent on
        // timeout.
        Invoke("EnableRPC", timeout);
        firstSpawn = false;
    }

    public void Disable()
    {
        // Every client sees the pickup taken; only the master client sends, so it is disabled once.
        if (!PhotonNetwork.isMasterClient)
            return;

        photonView.RPC("DisableRPC", PhotonTargets.All);
        // Sends now instead of waiting for the next network tick.
        PhotonNetwork.SendOutgoingCommands();
    }

    [PunRPC]
    public void EnableRPC()
    {
        if (!firstSpawn)
        {
            AkSoundEngine.PostEvent("weaponPickup", this.gameObject);
        }
        GetComponent<Collider>().enabled = true;
        obj.SetActive(true);
        active = true;
        firstSpawn = false;
    }

    private void Enable()
    {
        photonView.RPC("EnableRPC", PhotonTargets.All);
        PhotonNetwork.SendOutgoingCommands();
    }

    public bool IsActive()
    {
        return active;
    }

    public Transform GetTransform()
    {
        return transform;
    }

    public GlobalData.LiftableObjectsTypes GetObjectType()
    {
        return GlobalData.LiftableObjectsTypes.PICKUP;
    }
}
