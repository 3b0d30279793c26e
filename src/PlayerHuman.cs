/*
 * A networked human Player. On Photon instantiate the owner applies its appearance, sends player
 * data, and broadcasts name and level RPCs. The damage RPC skips hidden players, lets a shield
 * absorb the hit, blocks damage from teammates and cuts self-damage to 30%. It then logs the hit
 * and records stats for the local shooter or the local victim. On death it drops the flag, logs
 * the kill, spawns effects, hides the player and notifies both killer and victim. The respawn RPC
 * resets position, health and weapons, then shows the player after 0.1 s. SerializeState syncs
 * eight fields in a fixed order.
 */
using UnityEngine;


public class PlayerHuman : Player
{
    public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        
        // Only reacts when the disconnecting player is the local one. It reads the view ID that
        // PlayerSpawner stored under "PLAYER_VIEW" and destroys that player's network object.
        if (otherPlayer.IsLocal)
        {
            if (otherPlayer.CustomProperties.ContainsKey("PLAYER_VIEW"))
            {
                Player myPlayer = Helper.FindUsingPhotonID<Player>((int)otherPlayer.CustomProperties["PLAYER_VIEW"]);
                if (myPlayer != null)
                {
                    Debug.Log("Destroy "+ myPlayer.name);
                    PhotonNetwork.Destroy(myPlayer.photonView);
                }
            }
        }
    }

    public override void Awake()
    {

        // Frag and death counters start at zero on every instance. Remote copies then take their
        // values from SerializeState.
        FragsCount = 0;
        DeathsCount = 0;

        if (photonView.isMine)
        {
            // The owning client's instance becomes the static LocalPlayer, which the stats code
            // below compares against.
            LocalPlayer = this;
        }

    }

    public override void Update()
    {
        if (GamemodeManager.CurrentGamemode != null) GamemodeManager.CurrentGamemode.HasPlayer(this);

        base.Update();
    }

    [PunRPC]
    public override void OnRespawn(Vector3 pos, Quaternion rot)
    {
        base.OnRespawn(pos, rot);

        if (photonView.isMine)
        {
            UIMaster.instance.ClearSticks();
        }

        // Position, rotation and health are set directly on every copy that receives the RPC.
        transform.position = pos; transform.rotation = rot;
        health = defHealth; PlayerData.SendInitData();

        PlayerWeapons.OnRespawn();

        // Invoke looks the method up by its name string, so renaming TurnVisibilityOn would
        // silently stop the reveal.
        Invoke("TurnVisibilityOn", 0.1f);
    }

    void TurnVisibilityOn()
    {
        SetVisibility(true);
    }

    public override void OnPhotonInstantiate(PhotonMessageInfo info)
    {

        if (photonView.isMine)
        {
            PlayerAppearance.ApplyAppearance();
            PlayerData.SendInitData();	
			
			// An empty nickname falls back to "Player" plus the owner ID, uppercased: owner 3
			// becomes "PLAYER3".
			photonView.RPC("OnNameChanged", PhotonTargets.All, (photonView.owner.NickName != string.Empty ? photonView.owner.NickName : "Player" + photonView.owner.ID).ToUpper());
			photonView.RPC("OnSetLevel", PhotonTargets.All, RanksMaster.instance.PlayerLevel);
        }
    }

    [PunRPC]
    public override void OnApplyDamage(float damage, int ownerID, Vector3 pos, Vector3 norm, int killerWeapon)
    {

        // Hidden players ignore hits, which covers dead players until the respawn reveal.
        if (!isVisible)
        {
            return;
        }

        // A shield takes the whole hit: no sound, no health change and no stats.
        if (PlayerData.shield)
        {
            PlayerData.ImpactShield();
            return;
        }

        AkSoundEngine.PostEvent("injureFx", gameObject);

        // Only the owner gets the hurt feedback and camera shake; the shake adds a random vector
        // of up to 3 on each axis.
        if (photonView.isMine)
        {
            PlayerData.Hurt();
            GlobalData.cameraShake += new Vector3(UnityEngine.Random.value * 2 - 1, UnityEngine.Random.value * 2 - 1, UnityEngine.Random.value * 2 - 1) * 3f;
        }

        Player shootPlayer = Helper.FindUsingPhotonID<Player>(ownerID);

        // Damage is dropped when another player on the same non-NONE team fired the shot.
        // Self-damage still goes through. The sound and hurt feedback above have already played by
        // this point.
        if (shootPlayer != this &&
           team != GlobalData.Team.NONE && shootPlayer != null && shootPlayer.team == team)
        {
            return;
        }

        // Self-damage is cut to 30%, then capped at the remaining health. Damage 50 from yourself
        // gives 15; at health 10 that is recorded as 10.
        float sdamage = ownerID == photonView.viewID ? (damage * 0.3f) : damage;
        sdamage = health < sdamage ? health : sdamage;

        new LogEventDamage(damage, sdamage, (GlobalData.WeaponsNames)killerWeapon, shootPlayer, this);

        if (shootPlayer == LocalPlayer)
        {
            SavingData.PlayerStatData.AddWeaponEvent((GlobalData.WeaponsNames)killerWeapon, WeaponStatData.WeaponEvents.HIT);
            SavingData.PlayerStatData.AddCausedDamage((GlobalData.WeaponsNames)killerWeapon, sdamage);
        }
        else if(LocalPlayer == this)
        {
            SavingData.PlayerStatData.AddReceivedDamage((GlobalData.WeaponsNames)killerWeapon, sdamage);
        }

        // The subtraction uses the scaled but uncapped amount, so health can fall below zero.
        health -= (ownerID == photonView.viewID ? (damage * 0.3f) : damage);
        if (health <= 0)
        {
            if (shootPlayer == LocalPlayer)
            {
                SavingData.PlayerStatData.AddWeaponEvent((GlobalData.WeaponsNames)killerWeapon, WeaponStatData.WeaponEvents.FRAG);
            }
            else if (LocalPlayer == this)
            {
                SavingData.PlayerStatData.AddWeaponEvent((GlobalData.WeaponsNames)killerWeapon, WeaponStatData.WeaponEvents.DEATH);
            }

            // The flag is dropped before the kill is logged and the player is hidden.
            DropFlag();

            new LogEventKill(shootPlayer, this, (GlobalData.WeaponsNames)killerWeapon);
            PoolMaster.instance.SendSpawnObject("BodyExplosion", transform.position, transform.rotation);

            for (int i = 0; i < 3; i++)
            {
                PoolMaster.instance.SendSpawnObject("Bleed", pos + UnityEngine.Random.onUnitSphere, norm + UnityEngine.Random.insideUnitSphere);
            }
            SetVisibility(false);

            // shootPlayer is null when ownerID matches no player. Then the killer callback and
            // kill message are skipped, but OnKilledByOther still runs with null.
            if (shootPlayer != null)
                shootPlayer.OnKilledOther(this);
            OnKilledByOther(shootPlayer);

            if (shootPlayer != null)
                SendKillMessage(shootPlayer, this, (GlobalData.WeaponsNames)killerWeapon);
        }
        else
        {
            PoolMaster.instance.SendSpawnObject("Bleed", pos, norm);
        }
    }

    public override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {

        // Player state, weapons and appearance are written in this order; readers depend on the
        // same order.
        SerializeState(stream, info);
        PlayerWeapons.SerializeState(stream, info);
        PlayerAppearance.SerializeState(stream, info);

    }

    public override void SerializeState(PhotonStream stream, PhotonMessageInfo info)
    {
        // Each SendNext must line up with the ReceiveNext below it in both order and type, or the
        // reading side's casts fail.
        if (stream.isWriting)
        {
            stream.SendNext(playerName);
            stream.SendNext(level);
            stream.SendNext((int)team);
            stream.SendNext(health);
            stream.SendNext(FragsCount);
            stream.SendNext(DeathsCount);
            stream.SendNext(isVisible);
            stream.SendNext(spawned);

			// Flushes queued Photon commands right away instead of waiting for the next send
			// cycle.
			PhotonNetwork.SendOutgoingCommands();
        }
        else
        {
            playerName = (string)stream.ReceiveNext();
            int rcvlevel = (int)stream.ReceiveNext();
			
			// Level, team and visibility handlers run only when the received value differs, so
			// repeated updates don't trigger them again.
			if(level != rcvlevel)
				OnSetLevel(rcvlevel);
          
            int rcvteam = (int)stream.ReceiveNext();
			
			if((int)team != rcvteam)
			{
				OnSetTeam(rcvteam);	
			}
			
			// Health and counters are overwritten directly with the owner's values.
			health = (float)stream.ReceiveNext();
            FragsCount = (int)stream.ReceiveNext();
            DeathsCount = (int)stream.ReceiveNext();
            bool rcvvisible = (bool)stream.ReceiveNext();
			if(rcvvisible != isVisible)
			{
				SetVisibility(rcvvisible);
			}

			spawned = (bool)stream.ReceiveNext();
        }
    }

   

    
}
