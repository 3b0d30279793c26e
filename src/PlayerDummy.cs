/*
 * A training-dummy Player whose Photon serialization, SerializeState and SendRespawn do nothing.
 * Awake only initializes player data. The damage RPC records hit and frag stats when the local
 * player dealt the damage, then lowers health. At zero it spawns a body explosion and three
 * bleeds, hides the dummy and hides any linked training screen. Each frame it registers with the
 * current gamemode before the base update.
 */
using System;
using UnityEngine;

public class PlayerDummy : Player
{

    public TrainingScreen screen;

    public bool canMove;
    public bool canShoot;

    // Use this for initialization
    public override void Awake()
    {
        PlayerData.OnInitData();
    }

    [PunRPC]
    public override void OnApplyDamage(float damage, int ownerID, Vector3 pos, Vector3 norm, int killerWeapon)
    {

        // Hits on a dead dummy are ignored, so one kill can't be counted twice.
        if (health <= 0) return;

        // Only damage up to the remaining health counts toward stats: health 20 and damage 50
        // records 20.
        float temp = health < damage ? health : damage;

        if (ownerID == LocalPlayer.photonView.viewID)
        {
            SavingData.PlayerStatData.AddWeaponEvent((GlobalData.WeaponsNames)killerWeapon, WeaponStatData.WeaponEvents.HIT);
            SavingData.PlayerStatData.AddCausedDamage((GlobalData.WeaponsNames)killerWeapon, temp);
        }

        // The full damage is subtracted, so health can go below zero.
        health -= damage;

        if (health <= 0)
        {          

            if (ownerID == LocalPlayer.photonView.viewID)
            {
                SavingData.PlayerStatData.AddWeaponEvent((GlobalData.WeaponsNames)killerWeapon, WeaponStatData.WeaponEvents.FRAG);
            }

            PoolMaster.instance.SendSpawnObject("BodyExplosion", transform.position, transform.rotation);

            for (int i = 0; i < 3; i++)
            {
                // Three extra bleed effects, each offset by a random unit vector from the hit
                // point, with their normals jittered.
                PoolMaster.instance.SendSpawnObject("Bleed", pos + UnityEngine.Random.onUnitSphere, norm + UnityEngine.Random.insideUnitSphere);
            }

            SetVisibility(false);
            // screen is optional; without one the dummy just hides.
            if (screen) screen.HideScreen();
        }
        else
        {
            PoolMaster.instance.SendSpawnObject("Bleed", pos, norm);
        }
    }
    // Update is called once per frame
    public override void Update()
    {
        // Reports the dummy to the gamemode every frame, and only when a gamemode is active.
        if (GamemodeManager.CurrentGamemode != null) GamemodeManager.CurrentGamemode.HasPlayer(this);

        base.Update();
    }

    public override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {

    }

    public override void SendRespawn()
    {

    }

    public override void SerializeState(PhotonStream stream, PhotonMessageInfo info)
    {

    }
}
