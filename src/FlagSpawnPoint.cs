/*
 * A team's flag base for capture-the-flag. Update keeps calling Init until a gamemode exists. In
 * capture-the-flag mode with a flag assigned, Init sets up the flag; otherwise it removes the flag
 * and this point over the network. On the master client, each frame also sends AI teammates who
 * carry a flag to this point. Serialization shares the init flag and the flag's view id.
 */
using UnityEngine;

public class FlagSpawnPoint : Photon.PunBehaviour, ILiftableObject
{
    public GameObject flagPrefab;

    public GlobalData.Team team = GlobalData.Team.RED;

    public Flag flag = null;

    bool init = false;

    public bool HasFlag
    {
        get
        {
            // Requires flag to be set; true while the flag sits at its spawn point.
            return flag.state == Flag.States.SPAWNPOINT;
        }
    }

    private void Update()
    {
        if (!init)
        {
            Init();
        }

        if (!PhotonNetwork.isMasterClient)
            return;

        CheckAI();
    }

    void Init()
    {
        if (GamemodeManager.CurrentGamemode == null)
            return;

        if (init)
            return;

        // Set before branching, so Init does its work only once, even when it destroys this point.
        init = true;

        if (GamemodeManager.CurrentGamemode != null
            && GamemodeManager.CurrentGamemode.GetGamemodeType() == GlobalData.Gamemode.CAPTURE_THE_FLAG_
            && flag != null)
        {
            flag.Init(team, this);
        }

        else
        {
            // Outside capture-the-flag mode, or when no flag is assigned, both the flag and this
            // point are removed over the network.
            if (flag != null)
                PhotonNetwork.Destroy(flag.photonView);
            PhotonNetwork.Destroy(photonView);
        }
    }

    public void SpawnFlag()
    {
        // The flag is created as a scene object from the prefab's name and initialized locally.
        // Other clients learn its team and spawn point through the flag's serialization.
        GameObject flagInst = PhotonNetwork.InstantiateSceneObject(this.flagPrefab.name, transform.position, transform.rotation, 0, null);
        flag = flagInst.GetComponent<Flag>();
        flag.Init(team, this);
        init = true;
    }

    public bool IsActive()
    {
        return true;
    }

    public Transform GetTransform()
    {
        return transform;
    }

    void CheckAI()
    {
        if (!IsActive())
            return;

        // Like Init, waits until a gamemode exists.
        if (!GamemodeManager.CurrentGamemode)
            return;

        foreach (Player pl in GamemodeManager.CurrentGamemode.GetPlayers())
        {
            if (pl == null)
                continue;

            // An AI teammate carrying a flag is sent here to score.
            if (pl.GetComponent<PlayerAIMovement>() && pl.team == this.team && pl.HasFlag)
            {
                pl.GetComponent<PlayerAIMovement>().PickupPowerup(this, true);
            }
        }
    }

    public GlobalData.LiftableObjectsTypes GetObjectType()
    {
        return GlobalData.LiftableObjectsTypes.FLAG_SPAWNPOINT;
    }



    //serialize
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(init);

            if (flag != null)
                stream.SendNext(flag.photonView.viewID);
            else
                stream.SendNext(0);
        }

        else
        {
            init = (bool)stream.ReceiveNext();

            // 0 means no flag. An id that cannot be found locally keeps the current flag.
            int tFlag = (int)stream.ReceiveNext();

            if (tFlag == 0)
            {
                flag = null;
            }

            else
            {
                Flag flag = Helper.FindUsingPhotonID<Flag>(tFlag);

                if (flag != null)
                {
                    this.flag = flag;
                }
            }
        }
    }
}
