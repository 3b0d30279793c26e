/*
 * Holds a player's buff and stat state: speed, damage, fire rate, scale, invisibility, shield,
 * blind and hurt values. Each change goes out through a Send method that RPCs to all clients,
 * including the sender, and flushes at once; the matching PunRPC On method then applies it
 * locally. Update derives speed and firerate every frame, decays scale, blind and hurt, counts
 * buff timers down by PhotonNetwork.time deltas and sends the reset RPC when one runs out. Nothing
 * in Update past the timing runs until OnInitData has set init.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerData : PlayerBase, IScalable
{
    //------------- Speed --------------

    float speedMultiplyer = 1;

    float defSpeed = 1;
    /// <summary>
    /// Additive speed bonus from a boost and the seconds it has left; the bonus clears when the
    /// timer ends.
    /// </summary>
    float speedDelta = 0;
    float speedDeltaTimer = 0;
    /// <summary>
    /// Recomputed by Update and read as PlayerData.Speed by the movement code.
    /// </summary>
    float speed = 0;

    //------------ Damage ------------

    float defDamage = 1;
    public float damage = 1;

    bool hasQuadDamage = false;
    /// <summary>
    /// Seconds left of the damage boost.
    /// </summary>
    float damageTimer = 0;

    //----------- Firerate -----------

    FastShotFX fastshotFX;
    /// <summary>
    /// Fast shot doubles firerate while fastshotTimer runs.
    /// </summary>
    float fastshotTimer;
    bool fastshot;

    /// <summary>
    /// Multiplier set over the network that Update folds into firerate.
    /// </summary>
    float fireRateMultiplyer = 1;

    float defFirerate = 1;
    public float firerate = 1;

    //-------------- Invis ------------

    float invisTimer = 0;
    bool invis;

    //--------------------------------

    public float SpeedDelta
    {
        get
        {
            return speedDelta;
        }
    }

    public float Speed
    {
        get
        {
            return speed;
        }
    }

    public bool HasQuadDamage
    {
        get
        {
            return hasQuadDamage;
        }
    }

    public bool Invis
    {
        get
        {
            return invis;
        }
    }

    //--------

    public bool IsInit
    {
        get
        {
            return init;
        }
    }

    public void SendInitData()
    {
        photonView.RPC("OnInitData", PhotonTargets.All);
        PhotonNetwork.SendOutgoingCommands();
    }

    //--------------------------------

    [PunRPC]
    public void OnInitData()
    {
        // Restores every stat to its default; init is set last, so Update ignores the object until
        // the reset is complete.
        OnResetDamage();
        OnResetFirerate();
        OnResetSpeed();
        OnResetSpeedMult();

        scale = 1;
        blind = 0;
        hasQuadDamage = false;
        invis = false;

        shield = false;
        

        // FX components are looked up once and reused on later re-inits.
        if (!shieldFX)
            shieldFX = GetComponentInChildren<ShieldFX>();

        if (!fastshotFX)
            fastshotFX = GetComponentInChildren<FastShotFX>();

        init = true;
    }

    #region Update

    public float CurrentSpeed
    {
        get
        {
            // Distance moved between the last two frames, per frame rather than per second; zero
            // means the player stood still.
            return (thisFramePos - lastFramePos).magnitude;
        }
    }

    void Update()
    {
        lastFramePos = thisFramePos;
        thisFramePos = transform.position;

        lastFrameTime = thisFrameTime;
        thisFrameTime = PhotonNetwork.time;

        // The delta comes from network time. On the first frame lastFrameTime is 0, so the method
        // stops before using a delta that spans all elapsed network time.
        photonDeltaTime = (float)(thisFrameTime - lastFrameTime);
        if (lastFrameTime == 0)
            return;

        if (!init)
            return;

        if (scale > 1)
        {
            // Scale shrinks by 0.1 per second toward 1 and is capped at 4.1.
            scale = Mathf.Clamp(scale - photonDeltaTime * 0.1f, 1, 4.1f);

           
            // Each unit of scale above 1 costs a quarter of base speed. Scale 3 with no bonus and
            // multiplier 1 gives 1 - 0.5 = 0.5, and scale 4.1 gives 0.225.
            speed = (defSpeed + speedDelta - ((scale - 1) / 2) * 0.5f) * speedMultiplyer;

            float fireRateMult = fastshot ? 2 : 1;
            // firerate is defFirerate times the network multiplier, doubled under fast shot, for
            // example 1 × 1.5 × 2 = 3.
            firerate = defFirerate * fireRateMultiplyer * fireRateMult;
        }
        else
        {
            speed = (defSpeed + speedDelta) * speedMultiplyer;

            float fireRateMult = fastshot ? 2 : 1;
            firerate = defFirerate * fireRateMultiplyer * fireRateMult;
        }

        // Blind wears off at 0.15 per second and stops decreasing once it is at or below zero.
        if (blind > 0)
            blind -= photonDeltaTime * 0.15f;

        if (plRend.Length > 0 && defShaders.Length > 0)
        {
            // plRend and defShaders are parallel arrays filled by ApplyRends. Index i in one must
            // match index i in the other, and defShaders needs at least as many entries.
            for (int i = 0; i < plRend.Length; i++)
            {
                if (invis)
                {
                    // The shader is assigned only when it differs, so the material is not
                    // rewritten every frame.
                    if (plRend[i].material.shader != invisShader)
                    {
                        plRend[i].material.shader = invisShader;
                    }
                }
                else if (plRend[i].material.shader != defShaders[i])
                {
                    plRend[i].material.shader = defShaders[i];
                }
            }
        }

        // Hidden players keep their laser, shadow and team ring off every frame.
        if (!Player.isVisible)
        {
            if (laser.enabled)
                laser.enabled = false;

            if (shadow.enabled)
                shadow.enabled = false;

            if (teamRing && teamRing.enabled)
                teamRing.enabled = false;
        }

        // x stays 1 while y and z follow scale.
        scaleTransform.transform.localScale = new Vector3(1, scale, scale);

        if (hasQuadDamage)
        {
            damageTimer -= photonDeltaTime;
            if (damageTimer <= 0)
            {
                // Expiry is broadcast, so every client resets the damage boost.
                SendResetDamage();
            }
        }

        if (invis)
        {
            invisTimer -= photonDeltaTime;
            if (invisTimer <= 0)
            {
                SendSwitchInvis(false, 0);
            }
            else
            {
                // If the shadow was re-enabled during invisibility, for example by OnResetSpeed,
                // invisibility is applied again locally with the remaining time.
                if (shadow.enabled)
                    OnSwitchInvis(true, invisTimer);
            }
        }

        if (shield)
        {
            shieldTimer -= photonDeltaTime;
            if (shieldTimer <= 0)
            {
                SendSwitchShield(false, 0);
            }
        }

        if (fastshot)
        {
            fastshotTimer -= photonDeltaTime;
            if (fastshotTimer <= 0)
            {
                SendSwitchFastShot(false, 0);
            }
        }

        if (speedDelta != 0)
        {
            speedDeltaTimer -= photonDeltaTime;
            if (speedDeltaTimer <= 0)
            {
                SendResetSpeed();
            }
        }

        // The hurt flash falls from 1 to 0 in a quarter second.
        hurted = Mathf.Clamp01(hurted - photonDeltaTime * 4);
    }

    double lastFrameTime;
    double thisFrameTime;
    public float photonDeltaTime;

    Vector3 lastFramePos;
    Vector3 thisFramePos;

    #endregion

    #region Shield

    public void ImpactShield()
    {
        if (shieldFX != null)
        {
            shieldFX.ImpactShield();
        }
    }

    public bool shield;

    float shieldTimer;

    public float blind;
    public float hurted;

    public Color playerLightColor;

    ShieldFX shieldFX;

    #endregion

    public void Hurt()
    {
        // Sets the hurt flash to full strength; Update fades it.
        hurted = 1;
    }

    #region Scale

    public void SendIncreaseScale(float val)
    {
        photonView.RPC("OnIncreaseScale", PhotonTargets.All, val);
        PhotonNetwork.SendOutgoingCommands();
    }

    [PunRPC]
    public void OnIncreaseScale(float val)
    {
        // Growth is additive; Update then clamps the value to 4.1 and decays it.
        scale += val;
    }

    #endregion

    #region Damage

    public void SendIncreaseDamage(float mult, float time)
    {
        photonView.RPC("OnIncreaseDamage", PhotonTargets.All, mult, time);
        PhotonNetwork.SendOutgoingCommands();
    }

    [PunRPC]
    public void OnIncreaseDamage(float mult, float time)
    {
        damageTimer = time;
        // Damage is defDamage times mult rather than stacked on a current boost, and a new boost
        // restarts the timer.
        damage = defDamage * mult;
        hasQuadDamage = true;
    }

    public void SendResetDamage()
    {
        photonView.RPC("OnResetDamage", PhotonTargets.All);
        PhotonNetwork.SendOutgoingCommands();
    }

    [PunRPC]
    public void OnResetDamage()
    {
        damage = defDamage;
        // The sound plays only when a boost was actually active.
        if (hasQuadDamage)
            AkSoundEngine.PostEvent("quadDamDeact", gameObject);

        hasQuadDamage = false;
    }

    #endregion

    #region Firerate

    public void SendIncreaseFirerate(float mult)
    {
        photonView.RPC("OnIncreaseFirerate", PhotonTargets.All, mult);
        PhotonNetwork.SendOutgoingCommands();
    }

    [PunRPC]
    public void OnIncreaseFirerate(float mult)
    {
        // Sets firerate at once as well as the multiplier, so the change shows before Update
        // recomputes it.
        fireRateMultiplyer = mult;
        firerate = defFirerate * mult;
    }

    public void SendSetFireRateMultiplyer(float mult)
    {
        photonView.RPC("OnSetFireRateMultiplyer", PhotonTargets.All, mult);
        PhotonNetwork.SendOutgoingCommands();
    }

    [PunRPC]
    public void OnSetFireRateMultiplyer(float mult)
    {
        fireRateMultiplyer = mult;
    }

    public void SendResetFirerate()
    {
        photonView.RPC("OnResetFirerate", PhotonTargets.All);
        PhotonNetwork.SendOutgoingCommands();
    }

    [PunRPC]
    public void OnResetFirerate()
    {
        firerate = defFirerate;
        fireRateMultiplyer = 1;
    }

    public void SendSwitchFastShot(bool active, float time)
    {
        photonView.RPC("OnSwitchFastShot", PhotonTargets.All, active, time);
        PhotonNetwork.SendOutgoingCommands();
    }

    [PunRPC]
    public void OnSwitchFastShot(bool active, float time)
    {
        fastshotTimer = time;
        fastshot = active;

        fastshotFX.active = active;
    }

    #endregion

    #region Shield

    public void SendSwitchShield(bool active, float time)
    {
        photonView.RPC("OnSwitchShield", PhotonTargets.All, active, time);
        PhotonNetwork.SendOutgoingCommands();
    }

    [PunRPC]
    public void OnSwitchShield(bool active, float time)
    {
        // The sound plays only on a switch from on to off.
        if (shield && !active)
            AkSoundEngine.PostEvent("shieldDeact", gameObject);

        shieldTimer = time;

        shield = active;
    }

    #endregion

    #region Invis

    public void SendSwitchInvis(bool active, float time)
    {
        photonView.RPC("OnSwitchInvis", PhotonTargets.All, active, time);
        PhotonNetwork.SendOutgoingCommands();
    }

    [PunRPC]
    public void OnSwitchInvis(bool active, float time)
    {
        invisTimer = time;

        // Leaving invisibility restores a fixed light color and plays the deactivation sound.
        if (invis && !active)
        {
            playerLightColor = new Vector4(0.29f, 1, 0.65f, 0);
            AkSoundEngine.PostEvent("invisDeact", gameObject);
        }

        invis = active;

        // While invisible, the laser, shadow, team ring and every weapon renderer are hidden;
        // turning invisibility off shows them again.
        if (laser != null)
            laser.enabled = !active;

        if (shadow != null)
            shadow.enabled = !active;

        if (teamRing != null)
            teamRing.enabled = !active;

        foreach (Renderer rend in weapons)
        {
            rend.enabled = !active;
        }
    }

    public Shader[] defShaders;

    public Renderer[] plRend;

    public Shader invisShader;

    public Renderer laser;
    public Renderer teamRing;
    public Renderer shadow;

    public Renderer[] weapons;

    #endregion

    #region Speed

    public void SendIncreaseSpeed(float mult, float time)
    {
        photonView.RPC("OnIncreaseSpeed", PhotonTargets.All, mult, time);
        PhotonNetwork.SendOutgoingCommands();
    }

    [PunRPC]
    public void OnIncreaseSpeed(float mult, float time)
    {
        speedDeltaTimer = time;
        // The value named mult is added to defSpeed, not multiplied, so 0.5 gives speed 1.5 at
        // scale 1.
        speedDelta = mult;
    }

    public void SendSwitchShadow(bool enable)
    {
        photonView.RPC("OnSwitchShadow", PhotonTargets.All, enable);
        PhotonNetwork.SendOutgoingCommands();
    }

    [PunRPC]
    public void OnSwitchShadow(bool enable)
    {
        if (shadow != null)
            shadow.enabled = enable;
    }

    public void SendSetSpeedMultiplyer(float mult)
    {
        photonView.RPC("OnSetSpeedMultiplyer", PhotonTargets.All, mult);
        PhotonNetwork.SendOutgoingCommands();
    }

    [PunRPC]
    public void OnSetSpeedMultiplyer(float mult)
    {
        speedMultiplyer = mult;
    }

    public void SendResetSpeed()
    {
        photonView.RPC("OnResetSpeed", PhotonTargets.All);
        PhotonNetwork.SendOutgoingCommands();
    }

    [PunRPC]
    public void OnResetSpeed()
    {
        if (speedDelta != 0)
            AkSoundEngine.PostEvent("boostDeact", gameObject);

        // Each client that runs this sends a further RPC that turns the shadow back on.
        SendSwitchShadow(true);
        speedDelta = 0;
    }

    public void SendResetSpeedMult()
    {
        photonView.RPC("OnResetSpeedMult", PhotonTargets.All);
        PhotonNetwork.SendOutgoingCommands();
    }

    [PunRPC]
    public void OnResetSpeedMult()
    {
        speedMultiplyer = 1;
    }

    #endregion

    public Transform scaleTransform;

    public void ApplyRends(List<Renderer> rendList, List<Shader> shaderList)
    {
        // Copies the lists into fixed arrays; the order of shaderList must match rendList.
        defShaders = new Shader[shaderList.Count];
        shaderList.CopyTo(defShaders);

        plRend = new Renderer[rendList.Count];
        rendList.CopyTo(plRend);
    }

    public void ChangePlayerColor(Color col)
    {
        // Alpha is forced to 0, and the color goes to the _Color of every player renderer.
        playerLightColor = new Color(col.r, col.g, col.b, 0);

        foreach (Renderer rend in plRend)
        {
            rend.material.SetColor("_Color", playerLightColor);
        }
    }

    public float scale = 1;

    public Player IncreaseScale(float value)
    {
        // Only the owner broadcasts; the RPC then applies the growth on every client.
        if (photonView.isMine)
            SendIncreaseScale(value);

        return Player;
    }

    public void SetTeamColor(Color color)
    {
        laser.material.SetColor("_Color", color);
        teamRing.material.SetColor("_Color", color);
    }

    public void HideGun()
    {
        if (!laser)
            return;

        // Hiding also turns the laser black, and ShowGun restores it to red.
        PlayerWeapons.curWeapon.gameObject.SetActive(false);
        laser.GetComponent<Renderer>().material.color = Color.black;
    }

    public void ShowGun()
    {
        if (!laser)
            return;

        PlayerWeapons.curWeapon.gameObject.SetActive(true);
        laser.GetComponent<Renderer>().material.color = Color.red;
    }

    /// <summary>
    /// Set by OnInitData and read by Update and IsInit.
    /// </summary>
    bool init = false;
}
