/*
 * Runs one networked round as a state machine that Update advances each frame: SPAWN, then PLAY,
 * then FINISH, then NEXT_ROUND_LOADING. The player list is built from each Photon player's
 * PLAYER_VIEW custom property plus the AI list, and is reused until the cached flag is cleared by
 * a disconnect or a failed HasPlayer check. The master client writes START_TIME to the room, and
 * every client works out the remaining time from it on the shared Photon clock. In team modes the
 * master takes queued players one at a time, and after Gameover it broadcasts a 10-second deadline
 * before loading the next map.
 */
using System.Collections.Generic;
using System.Linq;
using CyneVik.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class GamemodeBase : Photon.PunBehaviour
{
    public enum GameStates
    {
        SPAWN,
        PLAY,
        FINISH,
        NEXT_ROUND_LOADING
    }

    public GameStates state;
    [HideInInspector]
    public bool cached = false;
    /// <summary>
    /// Once set, GetLeader returns the stored leader without sorting again. Nothing in this class
    /// clears it.
    /// </summary>
    public bool leaderCached = false;
    /// <summary>
    /// Round length in seconds: 7 * 60 = 420.
    /// </summary>
    public float totalRoundTime = 7 * 60f;
    Player[] playersCached;
    Player leader;
    /// <summary>
    /// Sum of the view IDs of the non-null players, recomputed on every rebuild of the player
    /// array.
    /// </summary>
    int playersIDSum;
    /// <summary>
    /// Players waiting for a team, handled front first, one per assignment.
    /// </summary>
    List<Player> teamQueue = new List<Player>();
    /// <summary>
    /// Photon network time at which the master loads the next map. It is set through the
    /// OnNextRoundTime RPC.
    /// </summary>
    double nextRoundTime;
    /// <summary>
    /// Countdown that spaces team assignments at least 0.2 seconds apart.
    /// </summary>
    float applyTeamTimer;

    public abstract GlobalData.Gamemode GetGamemodeType();

    public abstract bool IsUsingTeams();

    public abstract SpawnPoint GetSpawnPoint(GlobalData.Team team);

    public abstract int GetAILevel();

    void Awake()
    {
        state = GameStates.SPAWN;
        Player.isQuitting = false;

        if (PhotonNetwork.isMasterClient)
        {
            // The master reopens the room for joining when the scene starts, since it is closed
            // near the end of a round.
            PhotonNetwork.room.IsOpen = true;
        }
    }

    private void Update()
    {
        if (!cached)
        {
            RebuildCache();
        }

        // The array can hold null slots, so the round starts only once at least one real player
        // exists.
        if (state == GameStates.SPAWN && GetPlayers().Length > 0)
        {
            if (GetPlayers().Any((p) => p != null))
            {
                state = GameStates.PLAY;

                // Server label for analytics: the host type, with the preferred region appended
                // for Photon Cloud.
                string serverName = PhotonNetwork.PhotonServerSettings.HostType.ToString();

                if (PhotonNetwork.PhotonServerSettings.HostType == ServerSettings.HostingOption.PhotonCloud)
                {
                    serverName += PhotonNetwork.PhotonServerSettings.PreferredRegion.ToString();
                }
                


                GameAnalytics.OnLevelStart(SceneManager.GetActiveScene().name,GameAnalytics.Data(

                    "Mode", GamemodeManager.CurrentGamemode.GetGamemodeType().ToString(),
                    "Server", serverName,
                    "PlayersCount", PhotonNetwork.room.MaxPlayers,
                    "AICount", Helper.GetAICount()

                    ));

                if (PhotonNetwork.isMasterClient) {
                    // Only the master writes START_TIME. The other clients read it in
                    // GetRemainingTime.
                    SetStartTime();
                }
            }
        }
        else if(state == GameStates.PLAY)
        {
            // New players can no longer join during the last 10 seconds of the round.
            if (GetRemainingTime() <= 10 && PhotonNetwork.isMasterClient)
            {
                if (PhotonNetwork.room.IsOpen)
                {
                    PhotonNetwork.room.IsOpen = false;
                }
            }

            if (GetRemainingTime() <= 0)
            {
                Gameover("ROUND IS FINISHED!");
            }
            else if (teamQueue.Count > 0 && IsUsingTeams())
            {
                // A destroyed player is dropped and the frame ends, so the next queued player is
                // handled on the following frame.
                if (teamQueue[0] == null)
                {
                    teamQueue.RemoveAt(0);
                    return;
                }

                // Called every frame for the head of the queue. The timer inside ApplyTeam decides
                // when the assignment actually happens.
                ApplyTeam(teamQueue[0]);
            }
        } else if (state == GameStates.FINISH)
        {
            if (!Player.isQuitting)
            {
                Player.isQuitting = true;
            }

            if (PhotonNetwork.isMasterClient)
            {
                // Clamped to 0..10 seconds. The master loads the next map once this reaches 0.
                int nextRoundTimeLeft = GetNextRoundTimeLeft();

                if (nextRoundTimeLeft <= 0)
                {
                    // The state changes before LoadLevel so that later frames do not request the
                    // load again.
                    state = GameStates.NEXT_ROUND_LOADING;
                    PhotonNetwork.LoadLevel(
                    MapsMaster.instance.GetRandomMap(GetGamemodeType(), SceneManager.GetActiveScene().name)
                    .sceneName);
                }
            }
        }
    }

    void SendNextRoundTime()
    {
        // The deadline is 10 seconds ahead on the Photon clock, so every client counts down to the
        // same moment.
        photonView.RPC("OnNextRoundTime", PhotonTargets.All, PhotonNetwork.time + 10);
    }
    
    [PunRPC]
    public void OnNextRoundTime(double time)
    {
        nextRoundTime = time;
    }

    public int GetNextRoundTimeLeft()
    {
        // For example, nextRoundTime 110.4 and Photon time 103 give (int)7.4 = 7 seconds.
        return Mathf.Clamp((int)(nextRoundTime - PhotonNetwork.time), 0, 10);
    }

    public int GetTeamFragsCount(GlobalData.Team team)
    {
        return GetPlayers().Where((p) => p != null && p.team == team).Sum((pl) => pl.FragsCount);
    }

    public virtual bool LocalPlayerIsWin()
    {
        if (GetLeader() == Player.LocalPlayer)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// GetPlayers rebuilds here because cached is still false, and cached is set only afterwards.
    /// The frag count result is not used.
    /// </summary>
    void RebuildCache()
    {
        GetPlayers();
        GetTeamFragsCount(GlobalData.Team.TEAM1);
        cached = true;
    }

    /// <summary>
    /// True only when the player is listed and spawned. Otherwise the player goes to SetTeam and
    /// the cache is marked stale, so the next Update rebuilds the list.
    /// </summary>
    public virtual bool HasPlayer(Player player)
    {
        if (GetPlayers().Contains(player) && player.spawned)
        {
            return true;
        }

        SetTeam(player);
        cached = false;
        return false;
    }

    public void ApplyTeam(Player player)
    {
        // Only players with no team yet are placed; anything else is removed from the queue without
        // a change.
        if (!PhotonNetwork.isMasterClient || player.team != GlobalData.Team.NONE)
        {
            if (teamQueue.Contains(player))
            {
                teamQueue.Remove(player);
            }

            return;
        }

        // The timer runs down only while a player waits at the head of the queue.
        applyTeamTimer -= Time.deltaTime;

        if (applyTeamTimer <= 0)
        {
            // Each other TEAM1 player counts -1 and each TEAM2 player +1. A weight of 0 or more
            // means TEAM1 is no larger, so a tie goes to TEAM1. For example, 2 on TEAM1 and 3 on
            // TEAM2 give +1, so the player joins TEAM1.
            int weight = 0;

            foreach (Player pl in GetPlayers())
            {
                if (pl == null || pl == player)
                {
                    continue;
                }

                if (pl.team == GlobalData.Team.TEAM1)
                {
                    weight--;
                }
                else if (pl.team == GlobalData.Team.TEAM2)
                {
                    weight++;
                }
            }
            
            if (weight >= 0)
            {
                player.SendSetTeam(GlobalData.Team.TEAM1);
            }
            else
            {
                player.SendSetTeam(GlobalData.Team.TEAM2);
            }


            applyTeamTimer = 0.2f;

            if (teamQueue.Contains(player))
            {
                teamQueue.Remove(player);
            }
        }
    }

    /// <summary>
    /// Only the master acts, and only for players who are not yet spawned. Team modes queue the
    /// player once; other modes respawn them directly.
    /// </summary>
    public void SetTeam(Player player)
    {
        if (!PhotonNetwork.isMasterClient)
        {
            return;
        }

        if (player.spawned)
        {
            return;
        }

        if (IsUsingTeams())
        {
            if (!teamQueue.Contains(player))
            {
                teamQueue.Add(player);
            }
        }
        else
        {
            player.SendRespawn();
        }
    }

    /// <summary>
    /// Humans come first, found by the view ID in PLAYER_VIEW. Those whose view is not found are
    /// skipped, and the AI list is copied in after them at index playerList.Count.
    /// </summary>
    public virtual Player[] GetPlayers()
    {
        if (cached && AIMaster.cached)
        {
            return playersCached;
        }
        
        List<Player> playerList = new List<Player>();

        foreach (PhotonPlayer pl in PhotonNetwork.playerList)
        {
            if (pl.CustomProperties.ContainsKey("PLAYER_VIEW"))
            {
                Player player = Helper.FindUsingPhotonID<Player>((int)pl.CustomProperties["PLAYER_VIEW"]);

                if (player != null)
                {
                    playerList.Add(player);
                }
            }
        }

        // The array is sized for the humans found plus AIMaster.aiCount, and the AI copy fills the
        // tail.
        playersCached = new Player[playerList.Count + AIMaster.aiCount];
        
        playerList.CopyTo(playersCached);

        if (AIMaster.aiCount > 0)
        {
            AIMaster.instance.aiList.CopyTo(playersCached, playerList.Count);
        }

        playersIDSum = 0;

        foreach (Player player in playersCached)
        {
            if (player != null)
            {
                playersIDSum += player.photonView.viewID;
            }
        }

        return playersCached;
    }

    public int GetPlayersIDSum()
    {
        return playersIDSum;
    }

    /// <summary>
    /// Returns null during SPAWN. Otherwise it picks the player with the most frags, breaking ties
    /// by fewer deaths, and keeps that leader while leaderCached stays set.
    /// </summary>
    public Player GetLeader()
    {
        if (leaderCached)
        {
            return leader;
        }

        if (state == GameStates.SPAWN)
        {
            return null;
        }

        leader = GetPlayers().Where((p) => p != null)
            .OrderByDescending((p) => p.FragsCount)
            .ThenBy((p) => p.DeathsCount).First();

        leaderCached = true;

        return leader;
    }

    /// <summary>
    /// Stores the current Photon time as the room's START_TIME. It is called when play starts and
    /// again in Gameover.
    /// </summary>
    public static void SetStartTime()
    {
        ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();

        if (PhotonNetwork.offlineMode)
        {
            customProperties.Add("START_TIME", PhotonNetwork.time);
        }
        else
        {
            customProperties.Add("START_TIME", PhotonNetwork.time);
        }

        PhotonNetwork.room.SetCustomProperties(customProperties);
    }

    /// <summary>
    /// OPEN_ROOM_TIME is now plus delay. Gameover passes 10.
    /// </summary>
    public static void SetOpenRoomTime(double delay = 0)
    {
        ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();

        customProperties.Add("OPEN_ROOM_TIME", PhotonNetwork.time + delay);

        PhotonNetwork.room.SetCustomProperties(customProperties);
    }

    public double GetRemainingTime()
    {
        // Falls back to time since the level loaded when there is no room or no START_TIME.
        double timeElapsed = Time.timeSinceLevelLoad;
        
        if (PhotonNetwork.inRoom && PhotonNetwork.room.CustomProperties.ContainsKey("START_TIME"))
        {
            timeElapsed = (PhotonNetwork.time - (double)PhotonNetwork.room.CustomProperties["START_TIME"]);
        }

        // For example, 420 total, START_TIME 1000 and now 1300 give 120. A negative result is
        // clamped to 0.
        return totalRoundTime - timeElapsed < 0 ? 0 : totalRoundTime - timeElapsed;
    }

    /// <summary>
    /// Marks the cache stale so the next Update rebuilds the list without the player who left.
    /// </summary>
    public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        cached = false;
    }

    /// <summary>
    /// Shows the panel, updates experience and enters FINISH. On the master it also resets
    /// START_TIME, sets the open-room time and broadcasts the next-round deadline.
    /// </summary>
    public void Gameover(string message)
    {
        UIMaster.instance.ShowPanel(GlobalData.UIPanel.INFO_PANEL, message, true);

        Player.LocalPlayer.UpdateExp();

        GameAnalytics.OnLevelFinish(null);

        state = GameStates.FINISH;

        if (PhotonNetwork.isMasterClient)
        {
            SetOpenRoomTime(10);
            SetStartTime();
            SendNextRoundTime();
        }
    }
}
