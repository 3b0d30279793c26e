/*
 * Runs a bot player's life cycle over Photon. While the bot is hidden after death, a timer counts
 * down to a respawn request. The respawn RPC warps the navigation agent, restores health and shows
 * the bot again a tenth of a second later. Incoming damage passes a shield check, a same-team
 * check and a self-damage reduction before health drops. A lethal hit hides the bot, raises kill
 * events and, on the owning client, arms the respawn timer. Each serialization streams the bot's
 * own state, then its weapon state, then its appearance state.
 */
using UnityEngine;
using System;

public class PlayerAI : Player {
    /// <summary>
    /// Seconds until the next respawn request. It only counts down while the bot is hidden, gets 5
    /// to 8 s on death from the owner, and goes back to 10 s after each request.
    /// </summary>
    private float respawnTimer;

    /// <summary>
    /// Does not call the base Awake, so only the score counters are reset here.
    /// </summary>
    public override void Awake() {
        FragsCount = 0;
        DeathsCount = 0;
    }

    public override void Update() {
        if (!isVisible) {
            respawnTimer -= Time.deltaTime;
            // Resetting to 10 s means a bot that is still hidden afterwards sends another request
            // 10 s later.
            if (respawnTimer <= 0) {
                SendRespawn();
                respawnTimer = 10f;
            }
        }

        if (AIMaster.instance != null)
            AIMaster.instance.HasAI(this);

        base.Update();
    }

    public override void SendRespawn() {
        base.SendRespawn();

        // While level is still -1, the gamemode's AI level is broadcast to all clients through the
        // OnSetLevel RPC.
        if (level == -1)            
            photonView.RPC("OnSetLevel", PhotonTargets.All, GamemodeManager.CurrentGamemode.GetAILevel());
    }

    [PunRPC]
    public override void OnRespawn(Vector3 pos, Quaternion rot) {
        base.OnRespawn(pos, rot);
        GetComponent<PlayerAIMovement>().WarpAgent(pos);
        transform.rotation = rot;
        health = defHealth;
        PlayerData.SendInitData();
        PlayerWeapons.OnRespawn();
        // Invoke finds TurnVisibilityOn by its name string, so renaming that method silently stops
        // the bot from reappearing.
        Invoke("TurnVisibilityOn", 0.1f);
    }

    private void TurnVisibilityOn() {
        SetVisibility(true);
    }

    public override void OnPhotonInstantiate(PhotonMessageInfo info) {
        // Only the master client picks the appearance, sends init data and broadcasts a random
        // upper-case name to everyone.
        if (PhotonNetwork.isMasterClient) {
            PlayerAppearance.ApplyAppearance();
            PlayerData.SendInitData();

            photonView.RPC("OnNameChanged", PhotonTargets.All, GameSettings.instance.GetRandomName().ToUpper());
        }

    }


    [PunRPC]
    public override void OnApplyDamage(float damage, int ownerID, Vector3 pos, Vector3 norm, int killerWeapon) {
        // A hidden, dead bot takes no damage, effects or kill events.
        if (!isVisible)
            return;

        
        // An active shield absorbs the whole hit, and no sound is played.
        if (PlayerData.shield) {            
            PlayerData.ImpactShield();
            return;
        }

        AkSoundEngine.PostEvent("injureFx", gameObject);

        Player other = ownerID.FindUsingPhotonID<Player>();

        // The hit is dropped when the bot has a team and a different player on that same team
        // fired it; self-hits and team NONE pass.
        if (other != this && team != GlobalData.Team.NONE && other != null && other.team == team) {
            return;
        }

        // Self-damage is scaled to 30 percent and then capped at remaining health, for logs and
        // stats only. For example, 50 own damage at 10 health gives 15, which is capped to 10.
        float realDamage = ownerID == photonView.viewID ? damage * 0.3f : damage;
        realDamage = health < realDamage ? health : realDamage;

        new LogEventDamage(damage, realDamage, (GlobalData.WeaponsNames)killerWeapon, other, this);

        if (other == Player.LocalPlayer) {
            SavingData.PlayerStatData.AddWeaponEvent((GlobalData.WeaponsNames)killerWeapon, WeaponStatData.WeaponEvents.HIT);
            SavingData.PlayerStatData.AddCausedDamage((GlobalData.WeaponsNames)killerWeapon, realDamage);
        }

        // Health is lowered by the uncapped amount, so it can drop below zero.
        health -= ownerID == photonView.viewID ? damage * 0.3f : damage;

        if (health <= 0) {
            DropFlag();

            if (other == Player.LocalPlayer)
                SavingData.PlayerStatData.AddWeaponEvent((GlobalData.WeaponsNames)killerWeapon, WeaponStatData.WeaponEvents.FRAG);

            new LogEventKill(other, this, (GlobalData.WeaponsNames)killerWeapon);

            PoolMaster.instance.SendSpawnObject("BodyExplosion", transform.position, transform.rotation, false);

            for (int k = 0; k < 3; k++) {
                PoolMaster.instance.SendSpawnObject("Bleed", pos + UnityEngine.Random.onUnitSphere, norm + UnityEngine.Random.insideUnitSphere, false);
            }

            SetVisibility(false);
            // The killer is credited before this bot records its own death; a null killer still
            // yields OnKilledByOther.
            if (other != null)
                other.OnKilledOther(this);
            OnKilledByOther(other);
            if (other != null)
                SendKillMessage(other, this, (GlobalData.WeaponsNames)killerWeapon);

            // Only the owner arms the timer, because its Update is what sends SendRespawn.
            if (photonView.isMine) {
                respawnTimer = UnityEngine.Random.Range(5f, 8f);
            }
        } else {
            PoolMaster.instance.SendSpawnObject("Bleed", pos, norm, false);
        }
    }

    /// <summary>
    /// Writer and reader must make these three calls in the same order, because a Photon stream is
    /// read back in write order.
    /// </summary>
    public override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
        SerializeState(stream, info);
        PlayerWeapons.SerializeState(stream, info);
        PlayerAppearance.SerializeState(stream, info);
    }

    public override void SerializeState(PhotonStream stream, PhotonMessageInfo info) {
        if (stream.isWriting) {
            stream.SendNext(playerName);
            stream.SendNext(level);
            stream.SendNext((int)team);
            stream.SendNext(health);
            stream.SendNext(FragsCount);
            stream.SendNext(DeathsCount);

            PhotonNetwork.SendOutgoingCommands();

        } else {
            playerName = (string)stream.ReceiveNext();
            // Level and team call their setters only when the value changed, so movement's
            // ApplyLevel runs on real changes only.
            int serLevel = (int)stream.ReceiveNext();            
            if (level != serLevel)
                OnSetLevel(serLevel);
            int serTeam = (int)stream.ReceiveNext();
            if ((int)team != serTeam)
                OnSetTeam(serTeam);
            health = (float)stream.ReceiveNext();
            FragsCount = (int)stream.ReceiveNext();
            DeathsCount = (int)stream.ReceiveNext();
        }
    }
    [PunRPC]
    public override void OnSetLevel(int lev) {
        base.OnSetLevel(lev);
        GetComponent<PlayerAIMovement>().ApplyLevel(lev);
    }
}
