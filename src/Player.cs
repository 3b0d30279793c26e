/*
 * Keeps a networked player's team, score, health and flag state for a match, and reacts to kills,
 * deaths, respawns and damage through PUN RPCs. Subclasses supply Awake, damage handling and state
 * serialization, while this base regenerates health each frame, counts kill streaks and combos,
 * and turns the match into stored experience. Each Send method broadcasts an RPC to all clients
 * and flushes outgoing commands at once, and the matching On handler applies the change on every
 * client. Frag and death counters change only on the owning client, while the match result is
 * cached and experience is added at most once per instance.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using CyneVik.Utils;
using UnityEngine;

public abstract class Player : PlayerBase, IPunObservable, IDamageble {
    /// <summary>
    /// Compared with this instance and with Player to decide whether achievements, the frag visual
    /// and the death panel belong to the local user.
    /// </summary>
    public static Player LocalPlayer;
    /// <summary>
    /// Set on application quit so OnDestroy skips the disconnect hint and flag drop during
    /// shutdown.
    /// </summary>
    public static bool isQuitting;

    public GlobalData.Team team;
    public Transform flagPosition;
    public string playerName;
    public int level;
    public Rank rank;
    public int FragsCount;
    public int DeathsCount;
    public bool spawned;

    /// <summary>
    /// Health grows by regenSpeed per second up to defHealth; at 0.1 per second, going from 50 to
    /// 100 takes 500 seconds.
    /// </summary>
    public float regenSpeed = .1f;
    public float health = 100f;
    public float defHealth = 100f;

    public bool isVisible = true;

    /// <summary>
    /// The carried flag, null when none; only RaiseFlag sets it.
    /// </summary>
    private Flag flag;

    //additional statdata
    private bool expUpdated;
    private MatchResult matchResult;
    /// <summary>
    /// Combo state: killsCombo counts kills each within 5 seconds of the previous one, killsStreak
    /// counts kills since the last respawn.
    /// </summary>
    private float lastKillTime;
    private int killsCombo;
    private int killsStreak;

    #region properties

    public Flag Flag {
        get { return flag; }
    }

    public bool HasFlag {
        get { return this.flag != null; }
    }

    #endregion

    #region Abstract

    public abstract void Awake();
    [PunRPC]
    public abstract void OnApplyDamage(float damage, int ownerID, Vector3 pos, Vector3 norm, int killerWeapon);
    public abstract void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
    public abstract void SerializeState(PhotonStream stream, PhotonMessageInfo info);

    #endregion

    #region MonoBehaviour Stuff

    /// <summary>
    /// Regeneration runs only while health is above zero, so a dead player does not heal.
    /// </summary>
    public virtual void Update() {
        if (health > 0) {
            health = Mathf.Clamp((health + Time.deltaTime * regenSpeed), -100, defHealth);
        }
    }

    private void OnApplicationQuit() {
        isQuitting = true;
    }

    /// <summary>
    /// Outside shutdown, announces the disconnect when the name is set and hands any carried flag
    /// back through DropFlag; the owner also destroys the networked view.
    /// </summary>
    private void OnDestroy() {
        if (!isQuitting) {
            if (playerName != string.Empty) {
                HintPanel.ShowHint("<B>" + playerName + "</B>  <COLOR=RED>DISCONNECTED.</COLOR>", 3f);
            }
            DropFlag();
        }

        if (photonView.isMine) {
            PhotonNetwork.Destroy(photonView);
        }
    }

    #endregion

    #region Frags

    /// <summary>
    /// Runs once per instance: records a win or loss for the current gamemode, grants achievements
    /// on a win, then adds TotalExp to the stored PLAYER_EXP, so 1200 stored plus 300 earned saves
    /// 1500.
    /// </summary>
    public void UpdateExp() {
        if (expUpdated) {
            return;
        }

        expUpdated = true;

        MatchResult result = GetMatchResult();

        if (GamemodeManager.CurrentGamemode.LocalPlayerIsWin()) {
            SavingData.PlayerStatData.AddGamemodeEvent(GamemodeManager.CurrentGamemode.GetGamemodeType(), GamemodeStatData.GamemodeStatEvents.WINNINGS);
        } else {
            SavingData.PlayerStatData.AddGamemodeEvent(GamemodeManager.CurrentGamemode.GetGamemodeType(), GamemodeStatData.GamemodeStatEvents.LOSSES);
        }

        if (GamemodeManager.CurrentGamemode.LocalPlayerIsWin()) {
            // achievements
            if (DeathsCount == 0) {
                // agressor
                AchievementsBuffer.AddAchievement("ACHIEVEMENT_ID_AGRESSOR", true);
            }
            if (GamemodeManager.CurrentGamemode.GetGamemodeType() == GlobalData.Gamemode.DEATHMATCH_) {
                // Hunter win in deathmatch
                AchievementsBuffer.AddAchievement("ACHIEVEMENT_ID_HUNTER", true);
            }
            if (result.TotalExp > 0) {
                // hard achiev
                AchievementsBuffer.AddAchievement("ACHIEVEMENT_ID_MASTER", true);
            }
        }

        // Read, add and write back, then Save so the total persists.
        ObscuredPrefs.SetFloat("PLAYER_EXP", result.TotalExp + ObscuredPrefs.GetFloat("PLAYER_EXP"));
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// Doubles the result for a win and again for remaining premium time, so a premium winner gets
    /// coefficients 2 and 2. The first result is cached, so frags or deaths counted after the first
    /// call are not reflected.
    /// </summary>
    public MatchResult GetMatchResult() {
        if (matchResult != null) return matchResult;

        var winCoef = GamemodeManager.CurrentGamemode.LocalPlayerIsWin() ? 2f : 1f;
        var has = Helper.GetPremiumTime();
        var premiumCoef = has > 0 ? 2f : 1f;

        matchResult = new MatchResult(FragsCount, DeathsCount, winCoef, premiumCoef);
        return matchResult;
    }

    #endregion

    #region GameRules

    /// <summary>
    /// Sent to all clients including this one, so OnSetTeam runs everywhere.
    /// </summary>
    public void SendSetTeam(GlobalData.Team team) {
        photonView.RPC("OnSetTeam", PhotonTargets.All, (int)team);
        PhotonNetwork.SendOutgoingCommands();
    }

    [PunRPC]
    public void OnSetTeam(int team) {
        // Any value other than the two teams gets red.
        this.team = (GlobalData.Team)team;
        if (this.team == GlobalData.Team.TEAM1) {
            PlayerData.SetTeamColor(GlobalData.team1Color);
        } else if (this.team == GlobalData.Team.TEAM2) {
            PlayerData.SetTeamColor(GlobalData.team2Color);
        } else {
            PlayerData.SetTeamColor(Color.red);
        }

        // Only the owner respawns, so the spawn point is picked for the new team.
        if (photonView.isMine) {
            SendRespawn();
        }
    }

    /// <summary>
    /// Runs on the killer's instance: achievement and frag-visual checks happen first, dummies stop
    /// there, the owner updates streak, combo and frags, and the master client reports analytics.
    /// </summary>
    public void OnKilledOther(Player otherPlayer) {
        // achievements
        if (LocalPlayer == Player && otherPlayer != Player) {
            if (otherPlayer.PlayerData.blind > 0.3f) {
                AchievementsBuffer.AddAchievement("ACHIEVEMENT_ID_BLACKOUT", true);
            }
            if (otherPlayer.PlayerData.HasQuadDamage) {
                // QUADDAMAGE ACHIEV
                AchievementsBuffer.AddAchievement("ACHIEVEMENT_ID_QUADKILL", true);
            }
        }

        if (Camera.main.GetComponent<PostProcessing>() && LocalPlayer == this)
            Camera.main.GetComponent<PostProcessing>().VisualiseFrag();

        if (Player.GetComponent<PlayerDummy>()) {
            return;
        }

        // Clearing the flag makes the gamemode recompute its leader after the score changes.
        GamemodeManager.CurrentGamemode.leaderCached = false;
        if (photonView.isMine) {
            // Killing yourself adds no frag or streak; OnKilledByOther takes a frag away instead.
            if (otherPlayer != this) {
                // FIRST BLOOD
                if (FragsCount == 0 && DeathsCount == 0) {
                    AnnounceMaster.instance.SendFirstBlood(Player);
                }

                // KILLS STREAK
                killsStreak++;
                // Announcements fire only when the streak equals 5, 10 or 15 exactly, and
                // OnRespawn resets it.
                switch (killsStreak) {
                    case 5:
                        AnnounceMaster.instance.AddAnnounce("killingSpree", playerName + " is on killing spree");
                        if (Player == LocalPlayer)
                            AchievementsBuffer.AddAchievement("ACHIEVEMENT_ID_KILLINGSPREE", true);
                        break;
                    case 10:
                        AnnounceMaster.instance.AddAnnounce("domination", playerName + " is dominating");
                        break;
                    case 15:
                        AnnounceMaster.instance.AddAnnounce("unstoppable", playerName + " is unstoppable");
                        break;
                }

                // KILLS COMBO
                if (IOTime.unscaledTime - lastKillTime < 5f) {
                    lastKillTime = IOTime.unscaledTime;
                    killsCombo++;

                    switch (killsCombo) {
                        case 2:
                            if (GetComponent<PlayerHuman>()) {
                                AnnounceMaster.instance.AddAnnounce("doubleKill");
                            }
                            break;
                        case 3:
                            if (GetComponent<PlayerHuman>()) {
                                AnnounceMaster.instance.AddAnnounce("multiKill");
                            }
                            break;
                        case 5:
                            AnnounceMaster.instance.AddAnnounce("maniac", playerName + " is a maniac");
                            break;
                    }
                } else {
                    lastKillTime = IOTime.unscaledTime;
                    killsCombo = 1;
                }

                // SET FRAGS
                FragsCount++;
            }
        }

        // Only the master client reports, so each kill is sent once and not by every client.
        if (PhotonNetwork.isMasterClient) {
            // GA
            GameAnalytics.OnLevelCustomEvent(
                "killOther",
                GameAnalytics.Data(
                    new object[] {
                    "Frags", Player.FragsCount,
                    "Deathes", Player.DeathsCount,
                    "Weapon", PlayerWeapons.curWeapon.weaponName.ToString(),
                    "suicide", otherPlayer == this
                    }
                )
            );
        }
    }

    /// <summary>
    /// Runs on the victim's instance: a self-kill costs a frag, the owner counts the death, and the
    /// local player sees who killed them; with a null killer the message stays empty.
    /// </summary>
    public void OnKilledByOther(Player otherPlayer) {
        // quad damage sound
        if (PlayerData.HasQuadDamage) {
            AkSoundEngine.PostEvent("quadDamDeact", gameObject);
        }

        if (photonView.isMine) {
            // some frags!
            if (otherPlayer == this) {
                FragsCount--;
            }

            // set deaths
            DeathsCount++;
        }

        // kill notification
        if (LocalPlayer == this) {
            string message = string.Empty;
            if (otherPlayer == this) {
                message = "YOU'VE BEEN KILLED BY YOURSELF :D";
            } else if (otherPlayer != null) {
                message = "YOU'VE BEEN KILLED BY " + otherPlayer.playerName + "!";
            }

            UIMaster.instance.ShowPanel(GlobalData.UIPanel.INFO_PANEL, message, false);
        }
    }

    #endregion

    #region RPC stuff

    /// <summary>
    /// Offline mode calls the handler directly; online, every client receives the respawn with the
    /// same position and rotation.
    /// </summary>
    public virtual void SendRespawn() {
        Transform spawnPoint = GamemodeManager.CurrentGamemode.GetSpawnPoint(team).transform;
        if (PhotonNetwork.offlineMode) {
            OnRespawn(spawnPoint.transform.position, spawnPoint.transform.rotation);
        } else {
            photonView.RPC("OnRespawn", PhotonTargets.All, spawnPoint.transform.position, spawnPoint.transform.rotation);
            PhotonNetwork.SendOutgoingCommands();
        }
    }

    /// <summary>
    /// Overrides that skip this base call keep streak and combo counting across lives.
    /// </summary>
    [PunRPC]
    public virtual void OnRespawn(Vector3 pos, Quaternion rot) {
        spawned = true;
        killsStreak = 0;
        killsCombo = 0;
    }

    /// <summary>
    /// Builds a rich-text kill line and shows it only on this client; underscores in the weapon
    /// name become two spaces, so A_B shows as A  B.
    /// </summary>
    public void SendKillMessage(Player killer, Player target, GlobalData.WeaponsNames weaponName) {
        string msg = string.Empty;
        if (killer == target) {
            msg = "<b>" + killer.playerName + "</b>" + "<COLOR=RED>" + "  KILL  HIMSELF" + "</COLOR>" + "  <COLOR=YELLOW>USING  " + weaponName.ToString().Replace("_", "  ") + "</COLOR>";
        }
        else {
            msg = "<b>" + killer.playerName + "</b>" + "<COLOR=RED>" + "  KILL  " + "</COLOR>" + "<b>" + target.playerName + "</b>" + "  <COLOR=YELLOW>USING  " + weaponName.ToString().Replace("_", "  ") + "</COLOR>";
        }

        HintPanel.ShowHint(msg, 2f);
    }

    [PunRPC]
    public void OnKillMessage(string message) {
        HintPanel.ShowHint(message, 1.5f);
    }

    /// <summary>
    /// Toggles the collider and every child renderer together so a hidden player can neither be
    /// seen nor hit.
    /// </summary>
    public void SetVisibility(bool visible) {
        GetComponent<Collider>().enabled = visible;
        isVisible = visible;

        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++) {
            renderers[i].enabled = visible;
        }
    }

    [PunRPC]
    public void OnNameChanged(string newName) {
        playerName = newName;
        HintPanel.ShowHint("<B>" + playerName + "</B>  <COLOR=GREEN>CONNECTED.</COLOR>", 3f);
    }

    /// <summary>
    /// Rank is the entry at index level; an out-of-range level keeps the previous rank, so with ten
    /// ranks level 10 is ignored.
    /// </summary>
    [PunRPC]
    public virtual void OnSetLevel(int lev) {
        level = lev;
        var ranks = RanksMaster.instance.ranks;
        if (level >= 0 && level < ranks.Count()) {
            rank = ranks[level];
        }
    }

    /// <summary>
    /// Damage from the local player is always broadcast; otherwise it is broadcast only when the
    /// shooter's view is gone or belongs to the master client, and any other shooter sends nothing
    /// from here.
    /// </summary>
    public virtual void SendApplyDamage(float damage, int ownerID, Vector3 pos, Vector3 norm, int killerWeapon) {
        if (ownerID == LocalPlayer.photonView.viewID) {
            photonView.RPC("OnApplyDamage", PhotonTargets.All, damage, ownerID, pos, norm, killerWeapon);
            PhotonNetwork.SendOutgoingCommands();
        } else {
            PhotonPlayer otherPPlayer = Helper.FindUsingPhotonID<PhotonView>(ownerID)?.owner;
            // for VirtualPlayers, and a shooter whose view is gone
            if (otherPPlayer == null || otherPPlayer.IsMasterClient) {
                photonView.RPC("OnApplyDamage", PhotonTargets.All, damage, ownerID, pos, norm, killerWeapon);
                PhotonNetwork.SendOutgoingCommands();
            }
        }
    }

    #endregion

    #region Flags

    /// <summary>
    /// Only the first flag is kept; a second call while carrying is ignored.
    /// </summary>
    public void RaiseFlag(Flag flag) {
        if (this.flag != null) return;
        this.flag = flag;
    }

    /// <summary>
    /// The flag is told it was dropped before the reference is cleared, whereas ReturnFlag clears
    /// without notifying it.
    /// </summary>
    public void DropFlag() {
        if (flag == null) return;

        flag.SendFlagDropped(this);
        flag = null;
    }

    public void ReturnFlag() {
        if (flag == null) return;
        flag = null;
    }

    /// <summary>
    /// A capture is worth five frags.
    /// </summary>
    public void OnFlagCaptured() {
        FragsCount += 5;
    }

    #endregion
}
