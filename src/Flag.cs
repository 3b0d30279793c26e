/*
 * Networked capture-the-flag flag with three states: at its spawn point, dropped on the ground, or
 * carried by a player. Only the master client detects trigger contacts and decides which event
 * happened. Each event goes as an RPC to all clients, and their handlers update the state, owner
 * view, announcements and the local player's flag stats. Each frame, Update places the flag
 * according to its state and keeps its color matched to its team. OnPhotonSerializeView keeps
 * team, state, position, owner, spawn point and drop position in step across clients.
 */
using UnityEngine;

public class Flag : Photon.PunBehaviour, ILiftableObject, IPunObservable
{
    public enum States
    { SPAWNPOINT, GROUND, PLAYER }
    
    public States state = States.SPAWNPOINT;

    public GlobalData.Team team = GlobalData.Team.RED;

    FlagSpawnPoint spawnPoint = null;

    /// <summary>
    /// Where a dropped flag stays; it is set from the flag's position at the moment of the drop.
    /// </summary>
    public Vector3 lastDropPos = new Vector3();

    Player lastPlayerRaised = null;

    PhotonView ownerView = null; //за кем закреплён флаг и кому следовать

    Renderer rend = null;

    /// <summary>
    /// The spawn point is sent as its Photon view id because an object reference cannot travel over
    /// the network. The RPC is buffered, so clients that join later also run OnInit.
    /// </summary>
    public void SendInit(GlobalData.Team team, FlagSpawnPoint fsp)
    {
        photonView.RPC("OnInit", PhotonTargets.AllBufferedViaServer, (int)team, fsp.photonView.viewID);
    }

    [PunRPC]
    void OnInit(int team, int spViewId)
    {
        state = States.SPAWNPOINT;
        this.team = (GlobalData.Team)team;
        spawnPoint = Helper.FindUsingPhotonID< FlagSpawnPoint>(spViewId);

        if(rend == null)
        {
            rend = GetComponentInChildren<Renderer>();
        }

        rend.material.color = GlobalData.GetTeamColor((GlobalData.Team)team);
    }

    /// <summary>
    /// Local counterpart of OnInit that sends no RPC; other clients get the team and spawn point
    /// through OnPhotonSerializeView. Unlike OnInit, it leaves the state unchanged.
    /// </summary>
    public void Init(GlobalData.Team team, FlagSpawnPoint fsp)
    {
        this.team = team;
        spawnPoint = fsp;

        if (rend == null)
        {
            rend = GetComponentInChildren<Renderer>();
        }

        rend.material.color = GlobalData.GetTeamColor(team);
    }

    private void Update()
    {
        // With no spawn point, for example after serialization delivered id 0, the flag neither
        // moves nor recolors.
        if (spawnPoint == null)
            return;

        if (state == States.GROUND)
        {
            transform.position = lastDropPos;
        }

        else if (state == States.SPAWNPOINT)
        {
            transform.position = spawnPoint.transform.position;
            transform.rotation = spawnPoint.transform.rotation;
        }

        else if (state == States.PLAYER)
        {
            if (ownerView != null)
            {
                // Follows the carrier's flag anchor, so the owner view must have a Player
                // component.
                transform.position = ownerView.GetComponent<Player>().flagPosition.position;
                transform.rotation = ownerView.GetComponent<Player>().flagPosition.rotation;
            }

            else
            {
                // The carrier's view is gone, so the flag is dropped where it stands. This runs on
                // every client, since it comes before the master check below. It passes null, so
                // no drop stat is counted.
                SendFlagDropped(null);
            }
        }

        if (rend == null)
        {
            rend = GetComponentInChildren<Renderer>();
        }

        // Recolors whenever the team changes, for example when serialization delivers a different
        // team.
        if (rend.material.color != GlobalData.GetTeamColor(team))
        {
            rend.material.color = GlobalData.GetTeamColor(team);
        }

        // Only the master client steers AI players toward the flag.
        if (!PhotonNetwork.isMasterClient)
            return;

        CheckAI();
    }

    private void OnTriggerEnter(Collider other)
    {
        // Contacts are judged on the master client only; all clients learn the outcome through the
        // RPCs.
        if (!PhotonNetwork.isMasterClient)
            return;

        if (other.GetComponent<Player>())
        {
            Player player = other.GetComponent<Player>();

            if (player.team == this.team)
            {
                // A teammate touching the dropped flag returns it home.
                if (state == States.GROUND)
                {
                    SendFlagReturned(player);
                }

                else if(state == States.SPAWNPOINT)
                {
                    // A teammate who reaches this flag at home while carrying an enemy flag
                    // scores. The carried flag sends the capture, so the handler runs on that
                    // flag.
                    if (player.HasFlag && player.Flag.team != this.team)
                    {
                        player.Flag.SendFlagCaptured(player);
                    }
                }
            }

            else if (state == States.SPAWNPOINT || state == States.GROUND)
            {
                SendFlagRaised(player);
            }
        }
    }

    void SendFlagReturned(Player pl)
    {
        photonView.RPC("OnFlagReturned", PhotonTargets.All, pl.photonView.viewID);
    }

    [PunRPC]
    void OnFlagReturned(int id)
    {
        // Stats count only on the returning player's own client; every other client ignores this.
        Player pl = Helper.FindUsingPhotonID<Player>(id);
        if (pl && pl == Player.LocalPlayer)
        {
            SavingData.PlayerStatData.AddFlagEvent(PlayerStatData.FlagEvents.RETURN);
        }

        // Announcements are chosen from the local player's point of view: Player.LocalPlayer.team
        // == team means the flag belongs to the local team.
        if(Player.LocalPlayer != null)
        {
            if (Player.LocalPlayer.team == team)
            {
                AnnounceMaster.instance.AddAnnounce("yourTeamReturnedFlag");
            }

            else
            {
                AnnounceMaster.instance.AddAnnounce("enemyReturnedFlag");
            }
        }

        // Disables the trigger for 0.2 s so that moving back to the spawn point does not at once
        // register another contact.
        SwitchTriggerOff(0.2f);

        state = States.SPAWNPOINT;
        // In the SPAWNPOINT state, Update follows spawnPoint rather than ownerView. This value is
        // what OnPhotonSerializeView sends as the owner id.
        ownerView = spawnPoint.photonView;
    }

    public void SendFlagDropped(Player pl)
    {
        // Unlike the other events, the caller counts the drop stat before sending the RPC, and
        // only when the dropping player is the local one.
        if (pl && pl == Player.LocalPlayer)
        {
            SavingData.PlayerStatData.AddFlagEvent(PlayerStatData.FlagEvents.DROP);
        }

        photonView.RPC("OnFlagDropped", PhotonTargets.All);
    }

    [PunRPC]
    void OnFlagDropped()
    {
        // A flag already on the ground is not announced again, so repeated drop RPCs stay silent.
        if (state != States.GROUND && Player.LocalPlayer != null)
        {
            if (Player.LocalPlayer.team == team)
            {
                AnnounceMaster.instance.AddAnnounce("enemyDroppedYourFlag");
            }

            else
            {
                AnnounceMaster.instance.AddAnnounce("yourTeamDroppedEnemyFlag");
            }
        }

        state = States.GROUND;
        // A carried flag sits at the carrier's anchor, so it lands where the carrier last was.
        lastDropPos = transform.position;
        ownerView = null;
    }

    void SendFlagRaised(Player pl)
    {
        photonView.RPC("OnFlagRaised", PhotonTargets.All, pl.photonView.viewID);
    }

    [PunRPC]
    void OnFlagRaised(int id)
    {
        Player pl = Helper.FindUsingPhotonID<Player>(id);

        // An unknown player id makes the whole event a no-op; the state stays as it was.
        if (pl == null)
            return;

        if (pl == Player.LocalPlayer)
        {
            SavingData.PlayerStatData.AddFlagEvent(PlayerStatData.FlagEvents.RAISE);
        }

        if (Player.LocalPlayer != null)
        {
            if (Player.LocalPlayer.team == team)
            {
                AnnounceMaster.instance.AddAnnounce("enemyTookYourFlag");
            }

            else
            {
                // The player who took the flag gets no team announcement for their own pickup.
                if (pl != Player.LocalPlayer)
                {
                    AnnounceMaster.instance.AddAnnounce("yourTeamTookEnemyFlag");
                }
            }
        }

        ownerView = pl.photonView;
        pl.RaiseFlag(this);
        state = States.PLAYER;
    }

    public void SendFlagCaptured(Player pl)
    {
        // Called on the carried enemy flag, so inside the handler team is the team that lost this
        // flag.
        photonView.RPC("OnFlagCaptured", PhotonTargets.All, pl.photonView.viewID);
    }

    [PunRPC]
    void OnFlagCaptured(int id)
    {
        Player pl = Helper.FindUsingPhotonID<Player>(id);

        if (pl == null)
            return;

        if (pl == Player.LocalPlayer)
        {
            SavingData.PlayerStatData.AddFlagEvent(PlayerStatData.FlagEvents.CAPTURE);
        }

        if(Player.LocalPlayer != null)
        {
            if (Player.LocalPlayer.team == team)
            {
                AnnounceMaster.instance.AddAnnounce("enemyCaptureYourFlag");
            }

            else
            {
                if (pl != Player.LocalPlayer)
                {
                    AnnounceMaster.instance.AddAnnounce("yourTeamCaptureEnemyFlag");
                }
            }
        }

		ReturnEnemyFlag(pl);
		
		// Analytics fire only on the master client, so each capture is counted once.
		if(PhotonNetwork.isMasterClient)
		{
			CyneVik.Utils.GameAnalytics.OnLevelCustomEvent ("FlagCaptured", CyneVik.Utils.GameAnalytics.Data ("Team", team.ToString()));
		}
    }

    /// <summary>
    /// Notifies the capturing player through OnFlagCaptured and ReturnFlag. It then sends this flag
    /// home with the same trigger pause and owner view that a return uses.
    /// </summary>
    void ReturnEnemyFlag(Player player)
    {
        SwitchTriggerOff(0.2f);
        player.OnFlagCaptured();
        player.ReturnFlag();

        state = States.SPAWNPOINT;
        ownerView = spawnPoint.photonView;
    }

    void SwitchTriggerOn()
    {
        GetComponent<BoxCollider>().enabled = true;
    }

    void SwitchTriggerOff(float time)
    {
        GetComponent<BoxCollider>().enabled = false;
        // Invoke finds the method by its name, so renaming SwitchTriggerOn leaves the collider
        // disabled.
        Invoke("SwitchTriggerOn", time);
    }

    /// <summary>
    /// Runs on the master only and does nothing while the flag is carried. Every AI player is sent
    /// here except teammates while the flag is home. So teammates go for their own dropped flag,
    /// and enemies go for the flag at home or on the ground.
    /// </summary>
    void CheckAI()
    {
        if (!IsActive())
            return;

        foreach (Player pl in GamemodeManager.CurrentGamemode.GetPlayers())
        {
            if (pl == null)
                continue;

            if (pl.team == this.team && state == States.SPAWNPOINT)
                continue;

            if (pl.team != this.team && state == States.PLAYER)
                continue;

            if (pl.GetComponent<PlayerAIMovement>())
            {
                pl.GetComponent<PlayerAIMovement>().PickupPowerup(this, true);
            }
        }
    }

    /// <summary>
    /// False only while a player carries the flag.
    /// </summary>
    public bool IsActive()
    {
        return (state != States.PLAYER);
    }

    public Transform GetTransform()
    {
        return transform;
    }

    public GlobalData.LiftableObjectsTypes GetObjectType()
    {
        return GlobalData.LiftableObjectsTypes.FLAG;
    }




    //serialize
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Writes and reads must stay in the same order: team, state, position, owner view id,
        // spawn point view id, drop position. A value of 0 stands for no view.
        if (stream.isWriting)
        {
            stream.SendNext((int)team);
            stream.SendNext((int)state);
            stream.SendNext(transform.position);
            if (ownerView != null)
                stream.SendNext(ownerView.viewID);
            else
                stream.SendNext(0);

            if (spawnPoint != null)
                stream.SendNext(spawnPoint.photonView.viewID);
            else
                stream.SendNext(0);

            stream.SendNext(lastDropPos);
        }

        else
        {
            int tTeam = (int)stream.ReceiveNext();
            if (tTeam != (int)team)
            {
                team = (GlobalData.Team)tTeam;
            }

            int tState = (int)stream.ReceiveNext();
            if (tState != (int)state)
            {
                state = (States)tState;
            }

            Vector3 tPos = (Vector3)stream.ReceiveNext();
            // Position snaps only when it is more than 5 units off. Smaller gaps are left alone,
            // and Update repositions the flag from its state every frame anyway.
            if ((tPos - transform.position).magnitude > 5f)
            {
                transform.position = tPos;
            }

            ownerView = Helper.SyncPhotonView(stream);
            PhotonView spView = Helper.SyncPhotonView(stream);
            // A missing spawn point view clears spawnPoint, which stops Update from moving the
            // flag until one arrives.
            if(spView == null)
            {
                spawnPoint = null;
            }

            else
            {
                spawnPoint = spView.GetComponent<FlagSpawnPoint>();
            }

            Vector3 lastDrop = (Vector3)stream.ReceiveNext();
            lastDropPos = lastDrop;
        }
    }
}
