using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Quick play from the menu: goes offline or connects to Photon, joins a random room of the chosen gamemode or
/// creates one, then loads a map of that gamemode. While it drives the connection, connectUsingMaster is true and
/// UIPanelPlayWithFriends ignores the Photon callbacks; that panel clears the flag when it starts its own flow,
/// and then this class stops following the callbacks.
/// </summary>
public class MenuMaster : Photon.PunBehaviour
{
    /// <summary>
    /// Photon keeps clients of different versions apart; the same string as UIPanelPlayWithFriends.
    /// </summary>
    public const string GAME_VERSION = "20170526_VERSION";

    public static MenuMaster instance;

    /// <summary>
    /// True while quick play owns the Photon flow (and from the start, so stray callbacks reach nobody).
    /// </summary>
    public bool connectUsingMaster = true;

    /// <summary>
    /// The key under which the name field (PlayerPrefsInputField.property) keeps the player's name.
    /// </summary>
    [Header("Quick play")]
    public string playerNameKey = "PLAYER_NAME";
    public byte maxPlayers = 6;
    public int scoresToWin = 10;
    public string tutorialSceneName = "trainRoom";

    private enum ConnectStep
    {
        NONE,
        LEAVING_ONLINE,
        CONNECTING,
        JOINING_RANDOM,
        CREATING_ROOM
    }

    private ConnectStep step = ConnectStep.NONE;
    private GlobalData.Gamemode gamemode;
    private bool offline;
    private MapSettings map;

    private void Awake()
    {
        if (instance == null || instance == this)
        {
            instance = this;
            // A client that joins a room follows the master client's PhotonNetwork.LoadLevel calls.
            PhotonNetwork.automaticallySyncScene = true;
        }
        else
        {
            Destroy(this);
        }
    }

    /// <summary>
    /// Quick play in the gamemode (a GlobalData.Gamemode value). A second call while one is under way is ignored.
    /// </summary>
    public void Connect(int gamemode, bool offline)
    {
        if (step != ConnectStep.NONE && connectUsingMaster)
        {
            Debug.Log("MenuMaster: already connecting.");
            return;
        }

        this.gamemode = (GlobalData.Gamemode)gamemode;
        this.offline = offline;
        map = MapsMaster.instance != null ? MapsMaster.instance.GetRandomMap(this.gamemode) : null;
        if (map == null)
        {
            Debug.LogWarning("MenuMaster: no map to play " + this.gamemode + ".");
            return;
        }

        connectUsingMaster = true;
        PhotonNetwork.playerName = GetPlayerName();

        if (offline)
        {
            if (PhotonNetwork.connected && !PhotonNetwork.offlineMode)
            {
                // Offline mode cannot be switched on while connected: disconnect first.
                step = ConnectStep.LEAVING_ONLINE;
                PhotonNetwork.Disconnect();
            }
            else
            {
                GoOffline();
            }
        }
        else
        {
            if (PhotonNetwork.offlineMode)
            {
                PhotonNetwork.offlineMode = false;
            }

            if (PhotonNetwork.connectedAndReady && !PhotonNetwork.inRoom)
            {
                JoinRandomRoom();
            }
            else if (PhotonNetwork.connected || PhotonNetwork.connecting)
            {
                // On the way to the master server (or still in a room, which is left first):
                // OnConnectedToMaster follows.
                step = ConnectStep.CONNECTING;
                if (PhotonNetwork.inRoom)
                {
                    PhotonNetwork.LeaveRoom();
                }
            }
            else
            {
                step = ConnectStep.CONNECTING;
                Debug.Log("ConnectUsingSettings(" + GAME_VERSION + ")");
                if (!PhotonNetwork.ConnectUsingSettings(GAME_VERSION))
                {
                    Abort("could not connect.");
                }
            }
        }
    }

    public void LoadTutorialScene()
    {
        // TrainingMaster switches offline mode on, which connects (and then joins its room) only from a
        // disconnected client: still online, or offline since an earlier match, the client disconnects first.
        if (PhotonNetwork.connected || PhotonNetwork.connecting)
        {
            PhotonNetwork.Disconnect();
        }
        PhotonNetwork.playerName = GetPlayerName();
        SceneManager.LoadScene(tutorialSceneName);
    }

    /// <summary>
    /// The name typed in the menu, or empty (the player then shows as "Player" and its id).
    /// </summary>
    public string GetPlayerName()
    {
        return ObscuredPrefs.GetString(playerNameKey, string.Empty).Trim();
    }

    private void GoOffline()
    {
        step = ConnectStep.CONNECTING;
        if (PhotonNetwork.offlineMode)
        {
            // Already "connected" offline: no callback follows.
            CreateRoom();
        }
        else
        {
            // Connects at once; OnConnectedToMaster follows.
            PhotonNetwork.offlineMode = true;
        }
    }

    private void JoinRandomRoom()
    {
        step = ConnectStep.JOINING_RANDOM;
        Hashtable expectedProperties = new Hashtable() { { "GAMEMODE", (int)gamemode } };
        if (!PhotonNetwork.JoinRandomRoom(expectedProperties, 0))
        {
            Abort("could not look for a room.");
        }
    }

    private void CreateRoom()
    {
        step = ConnectStep.CREATING_ROOM;
        RoomOptions roomOptions = new RoomOptions();
        roomOptions.CleanupCacheOnLeave = true;
        roomOptions.MaxPlayers = offline && GameSettings.instance != null ? (byte)GameSettings.instance.offlineMaxPlayers : maxPlayers;
        roomOptions.CustomRoomProperties = new Hashtable() { { "GAMEMODE", (int)gamemode }, { "SCORES_TO_WIN", scoresToWin } };
        // Random matchmaking filters on the properties the lobby lists.
        roomOptions.CustomRoomPropertiesForLobby = new string[] { "GAMEMODE" };
        string roomName = "QUICK_" + gamemode + "_" + System.Guid.NewGuid().ToString("N").Substring(0, 8);
        if (!PhotonNetwork.CreateRoom(roomName, roomOptions, TypedLobby.Default))
        {
            Abort("could not create a room.");
        }
    }

    /// <summary>
    /// Ends quick play in the room, on whichever of OnCreatedRoom / OnJoinedRoom comes first: the master client
    /// loads the map; a client that joined someone else's room follows the master's scene
    /// (automaticallySyncScene).
    /// </summary>
    private void LoadMap()
    {
        step = ConnectStep.NONE;
        if (PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.LoadLevel(map.sceneName);
        }
        else
        {
            Debug.Log("MenuMaster: joined " + PhotonNetwork.room.Name + "; the master client's map follows.");
        }
    }

    private void Abort(string reason)
    {
        Debug.Log("MenuMaster: quick play stopped: " + reason);
        step = ConnectStep.NONE;
    }

    /// <summary>
    /// Whether quick play is under way and still owns the Photon flow.
    /// </summary>
    private bool IsDriving()
    {
        if (!connectUsingMaster)
        {
            step = ConnectStep.NONE;
        }
        return step != ConnectStep.NONE;
    }

    #region Photon

    public override void OnConnectedToMaster()
    {
        if (!IsDriving() || step != ConnectStep.CONNECTING)
        {
            return;
        }

        if (offline)
        {
            CreateRoom();
        }
        else
        {
            JoinRandomRoom();
        }
    }

    /// <summary>
    /// With an automatic lobby join, the lobby is reached instead of the master.
    /// </summary>
    public override void OnJoinedLobby()
    {
        if (IsDriving() && step == ConnectStep.CONNECTING && !offline)
        {
            JoinRandomRoom();
        }
    }

    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        if (IsDriving() && step == ConnectStep.JOINING_RANDOM)
        {
            CreateRoom();
        }
    }

    public override void OnPhotonCreateRoomFailed(object[] codeAndMsg)
    {
        if (IsDriving() && step == ConnectStep.CREATING_ROOM)
        {
            Abort("the room was not created.");
        }
    }

    public override void OnCreatedRoom()
    {
        if (IsDriving() && step == ConnectStep.CREATING_ROOM)
        {
            LoadMap();
        }
    }

    public override void OnJoinedRoom()
    {
        if (IsDriving() && (step == ConnectStep.JOINING_RANDOM || step == ConnectStep.CREATING_ROOM))
        {
            LoadMap();
        }
    }

    public override void OnDisconnectedFromPhoton()
    {
        if (!IsDriving())
        {
            return;
        }

        if (step == ConnectStep.LEAVING_ONLINE)
        {
            GoOffline();
        }
        else if (step != ConnectStep.CONNECTING)
        {
            // While connecting, this can only be the end of the previous (offline) session.
            Abort("disconnected.");
        }
    }

    #endregion
}
