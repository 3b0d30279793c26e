// Stand-in for Photon PUN 1: PhotonNetwork, the client's entry point. A game's server is not rebuilt: the
// "server" lives in this process (PhotonServer, the set of rooms) and this client is its only player.
// Requests change the client's state when their answer "arrives": callbacks reach every active
// Photon.PunBehaviour on a later frame, handed out by a hidden handler object (PhotonHandler).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonNetwork
{
    /// <summary>Room property holding the master's scene, for automaticallySyncScene.</summary>
    const string SyncSceneKey = "curScn";

    // Photon error codes passed to the failure callbacks as { code, message }.
    const short GameIdAlreadyExists = 32766;
    const short GameFull = 32765;
    const short GameClosed = 32764;
    const short NoRandomMatchFound = 32760;
    const short GameDoesNotExist = 32758;

    static bool offline;
    static ClientState state = ClientState.PeerCreated;
    static Room currentRoom;
    static bool lobby;
    static readonly List<GameObject> instantiated = new List<GameObject>();

    public static string gameVersion { get; set; }
    public static ServerSettings PhotonServerSettings { get; set; } = new ServerSettings();
    public static PhotonLogLevel logLevel { get; set; } = PhotonLogLevel.ErrorsOnly;
    public static int sendRate { get; set; } = 20;
    public static int sendRateOnSerialize { get; set; } = 10;
    public static bool automaticallySyncScene { get; set; }

    /// <summary>While false, nothing "arrives" (callbacks and via-server RPCs wait).</summary>
    public static bool isMessageQueueRunning { get; set; } = true;

    /// <summary>This client's player. Its ID is -1 while it is in no room.</summary>
    public static PhotonPlayer player { get; private set; } = new PhotonPlayer(true, -1, string.Empty);

    public static string playerName
    {
        get { return player.NickName; }
        set { player.NickName = value; }
    }

    /// <summary>The joined room (also while leaving it), else null.</summary>
    internal static Room RoomOrLeaving { get { return currentRoom; } }

    // ---- state ------------------------------------------------------------------------------------------

    /// <summary>
    /// Offline mode: connected at once (OnConnectedToMaster follows on a later frame); rooms are made locally.
    /// Turning it off leaves the local room without callbacks.
    /// </summary>
    public static bool offlineMode
    {
        get { return offline; }
        set
        {
            if (value == offline) return;
            if (value)
            {
                if (state != ClientState.PeerCreated && state != ClientState.Disconnected)
                {
                    Debug.LogError("PhotonNetwork: offline mode cannot start while connected (" + state + "); Disconnect first.");
                    return;
                }
                offline = true;
                state = ClientState.ConnectedToMaster;
                currentRoom = null;
                lobby = false;
                player.ID = -1;
                PhotonHandler.Enqueue(() => PhotonHandler.Broadcast("OnConnectedToMaster", b => b.OnConnectedToMaster()));
            }
            else
            {
                PhotonHandler.epoch++;
                offline = false;
                state = ClientState.PeerCreated;
                currentRoom = null;
                lobby = false;
                player.ID = -1;
            }
        }
    }

    public static bool connected
    {
        get
        {
            if (offline) return true;
            switch (state)
            {
                case ClientState.ConnectedToMaster:
                case ClientState.JoinedLobby:
                case ClientState.Joining:
                case ClientState.Joined:
                case ClientState.Leaving:
                    return true;
                default:
                    return false;
            }
        }
    }

    public static bool connecting { get { return state == ClientState.ConnectingToMasterserver; } }

    public static bool connectedAndReady
    {
        get { return connected && (state == ClientState.ConnectedToMaster || state == ClientState.JoinedLobby || state == ClientState.Joined); }
    }

    public static ClientState connectionStateDetailed { get { return state; } }

    public static bool insideLobby { get { return lobby; } }

    public static bool inRoom { get { return state == ClientState.Joined; } }

    /// <summary>The current room; also while a LeaveRoom is on its way. Null elsewhere.</summary>
    public static Room room { get { return currentRoom; } }

    /// <summary>Offline: always. Online: in a room whose master client is this one.</summary>
    public static bool isMasterClient
    {
        get { return offline || (currentRoom != null && player.ID > 0 && currentRoom.masterClientId == player.ID); }
    }

    public static PhotonPlayer masterClient
    {
        get
        {
            if (currentRoom == null) return offline ? player : null;
            return currentRoom.FindPlayer(currentRoom.masterClientId);
        }
    }

    public static PhotonPlayer[] playerList
    {
        get { return currentRoom == null ? new[] { player } : currentRoom.players.OrderBy(p => p.ID).ToArray(); }
    }

    public static PhotonPlayer[] otherPlayers
    {
        get { return currentRoom == null ? new PhotonPlayer[0] : currentRoom.players.Where(p => !p.IsLocal).OrderBy(p => p.ID).ToArray(); }
    }

    /// <summary>Network time: the engine's time, as a double.</summary>
    public static double time { get { return Time.time; } }

    public static bool SendOutgoingCommands()
    {
        return true;
    }

    // ---- connection -------------------------------------------------------------------------------------

    /// <summary>
    /// Connects to the in-process master server, whatever address the settings name (HostType OfflineMode
    /// turns offline mode on instead). OnConnectedToPhoton and OnConnectedToMaster follow on a later frame.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (PhotonServerSettings.HostType == ServerSettings.HostingOption.OfflineMode)
        {
            offlineMode = true;
            return true;
        }
        if (PhotonServerSettings.HostType == ServerSettings.HostingOption.NotSet)
        {
            Debug.LogError("PhotonNetwork.ConnectUsingSettings: the server settings are not set up (HostType NotSet).");
            return false;
        }
        return Connect(gameVersion);
    }

    public static bool ConnectToBestCloudServer(string gameVersion)
    {
        return Connect(gameVersion);
    }

    public static bool ConnectToRegion(CloudRegionCode region, string gameVersion)
    {
        return Connect(gameVersion);
    }

    public static bool ConnectToMaster(string masterServerAddress, int port, string appID, string gameVersion)
    {
        return Connect(gameVersion);
    }

    static bool Connect(string version)
    {
        if (offline)
        {
            Debug.LogWarning("PhotonNetwork: connecting turns offline mode off.");
            offlineMode = false;
        }
        if (state != ClientState.PeerCreated && state != ClientState.Disconnected)
        {
            Debug.LogWarning("PhotonNetwork: already connected or connecting (" + state + ").");
            return false;
        }
        gameVersion = version;
        state = ClientState.ConnectingToMasterserver;
        PhotonHandler.Enqueue(() =>
        {
            if (state != ClientState.ConnectingToMasterserver) return;
            state = ClientState.ConnectedToMaster;
            PhotonHandler.Broadcast("OnConnectedToPhoton", b => b.OnConnectedToPhoton());
            PhotonHandler.Broadcast("OnConnectedToMaster", b => b.OnConnectedToMaster());
        });
        return true;
    }

    /// <summary>
    /// Drops the connection (and offline mode) at once; answers still on their way are lost. On a later frame:
    /// OnLeftRoom (when it was in a room), then OnDisconnectedFromPhoton.
    /// </summary>
    public static void Disconnect()
    {
        if (!offline && (state == ClientState.PeerCreated || state == ClientState.Disconnected)) return;

        bool wasInRoom = currentRoom != null;
        if (currentRoom != null && !offline)
        {
            currentRoom.RemovePlayer(player);
            PhotonServer.RemoveIfEmpty(currentRoom);
        }
        if (wasInRoom) CleanupInstantiated();

        PhotonHandler.epoch++;
        offline = false;
        state = ClientState.Disconnected;
        currentRoom = null;
        lobby = false;
        player.ID = -1;

        PhotonHandler.Enqueue(() =>
        {
            if (wasInRoom) PhotonHandler.Broadcast("OnLeftRoom", b => b.OnLeftRoom());
            PhotonHandler.Broadcast("OnDisconnectedFromPhoton", b => b.OnDisconnectedFromPhoton());
        });
    }

    // ---- lobby ------------------------------------------------------------------------------------------

    public static bool JoinLobby()
    {
        return JoinLobby(null);
    }

    /// <summary>On the master server: OnJoinedLobby (insideLobby) and OnReceivedRoomListUpdate on a later frame.</summary>
    public static bool JoinLobby(TypedLobby typedLobby)
    {
        if (offline)
        {
            Debug.LogWarning("PhotonNetwork.JoinLobby: there is no lobby in offline mode.");
            return false;
        }
        if (state == ClientState.JoinedLobby) return true;
        if (state != ClientState.ConnectedToMaster)
        {
            Debug.LogError("PhotonNetwork.JoinLobby needs a connection to the master server and no room (now: " + state + ").");
            return false;
        }
        PhotonHandler.Enqueue(() =>
        {
            if (state != ClientState.ConnectedToMaster) return;
            state = ClientState.JoinedLobby;
            lobby = true;
            PhotonHandler.Broadcast("OnJoinedLobby", b => b.OnJoinedLobby());
            PhotonHandler.Broadcast("OnReceivedRoomListUpdate", b => b.OnReceivedRoomListUpdate());
        });
        return true;
    }

    public static bool LeaveLobby()
    {
        if (!lobby) return false;
        lobby = false;
        if (state == ClientState.JoinedLobby) state = ClientState.ConnectedToMaster;
        PhotonHandler.Enqueue(() => PhotonHandler.Broadcast("OnLeftLobby", b => b.OnLeftLobby()));
        return true;
    }

    /// <summary>The rooms the lobby lists (visible ones, open or not); empty outside a lobby.</summary>
    public static RoomInfo[] GetRoomList()
    {
        if (offline || !lobby) return new RoomInfo[0];
        return PhotonServer.rooms.Where(r => r.IsVisible).Select(r => r.Snapshot()).ToArray();
    }

    /// <summary>GetRoomList by room name.</summary>
    public static Dictionary<string, RoomInfo> GetRoomDictionary()
    {
        var rooms = new Dictionary<string, RoomInfo>();
        foreach (RoomInfo info in GetRoomList()) rooms[info.Name] = info;
        return rooms;
    }

    // ---- rooms ------------------------------------------------------------------------------------------

    public static bool CreateRoom(string roomName)
    {
        return CreateRoom(roomName, null, null, null);
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return CreateRoom(roomName, roomOptions, typedLobby, null);
    }

    /// <summary>OnCreatedRoom and OnJoinedRoom, or OnPhotonCreateRoomFailed when the name is in use.</summary>
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby, string[] expectedUsers)
    {
        if (offline) return EnterOfflineRoom(string.IsNullOrEmpty(roomName) ? "offline room" : roomName, roomOptions, true);
        if (!ReadyForMatchmaking("CreateRoom")) return false;

        var made = new Room(string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName, roomOptions);
        state = ClientState.Joining;
        PhotonHandler.Enqueue(() =>
        {
            if (state != ClientState.Joining) return;
            if (PhotonServer.Find(made.Name) != null)
            {
                Fail(GameIdAlreadyExists, "A game with the specified id already exist.", "OnPhotonCreateRoomFailed",
                    (b, codeAndMsg) => b.OnPhotonCreateRoomFailed(codeAndMsg));
                return;
            }
            PhotonServer.rooms.Add(made);
            Enter(made, true);
        });
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        return JoinRoom(roomName, null);
    }

    /// <summary>OnJoinedRoom, or OnPhotonJoinRoomFailed when the room is missing, closed or full.</summary>
    public static bool JoinRoom(string roomName, string[] expectedUsers)
    {
        if (offline) return EnterOfflineRoom(roomName, null, false);
        if (!ReadyForMatchmaking("JoinRoom")) return false;
        if (string.IsNullOrEmpty(roomName))
        {
            Debug.LogError("PhotonNetwork.JoinRoom needs a room name.");
            return false;
        }
        state = ClientState.Joining;
        PhotonHandler.Enqueue(() =>
        {
            if (state != ClientState.Joining) return;
            Room found = PhotonServer.Find(roomName);
            if (CanJoin(found)) Enter(found, false);
        });
        return true;
    }

    /// <summary>Joins the room of that name, or makes it when there is none.</summary>
    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (offline) return EnterOfflineRoom(roomName, roomOptions, true);
        if (!ReadyForMatchmaking("JoinOrCreateRoom")) return false;
        if (string.IsNullOrEmpty(roomName))
        {
            Debug.LogError("PhotonNetwork.JoinOrCreateRoom needs a room name.");
            return false;
        }
        var made = new Room(roomName, roomOptions);
        state = ClientState.Joining;
        PhotonHandler.Enqueue(() =>
        {
            if (state != ClientState.Joining) return;
            Room found = PhotonServer.Find(roomName);
            if (found == null)
            {
                PhotonServer.rooms.Add(made);
                Enter(made, true);
            }
            else if (CanJoin(found))
            {
                Enter(found, false);
            }
        });
        return true;
    }

    public static bool JoinRandomRoom()
    {
        return JoinRandomRoom(null, 0, MatchmakingMode.FillRoom, null, null);
    }

    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        return JoinRandomRoom(expectedCustomRoomProperties, expectedMaxPlayers, MatchmakingMode.FillRoom, null, null);
    }

    /// <summary>
    /// Joins the first open, visible room with space whose custom properties hold every expected value
    /// (and whose MaxPlayers is expectedMaxPlayers, unless 0); else OnPhotonRandomJoinFailed. Offline: a
    /// local room.
    /// </summary>
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType,
        TypedLobby typedLobby, string sqlLobbyFilter, string[] expectedUsers = null)
    {
        if (offline) return EnterOfflineRoom("offline room", null, false);
        if (!ReadyForMatchmaking("JoinRandomRoom")) return false;

        Hashtable expected = expectedCustomRoomProperties == null ? null : (Hashtable)expectedCustomRoomProperties.Clone();
        state = ClientState.Joining;
        PhotonHandler.Enqueue(() =>
        {
            if (state != ClientState.Joining) return;
            Room found = PhotonServer.FindRandom(expected, expectedMaxPlayers);
            if (found == null)
                Fail(NoRandomMatchFound, "No match found", "OnPhotonRandomJoinFailed", (b, codeAndMsg) => b.OnPhotonRandomJoinFailed(codeAndMsg));
            else
                Enter(found, false);
        });
        return true;
    }

    /// <summary>
    /// Leaves the room: inRoom is false at once; on a later frame the objects this client instantiated are
    /// destroyed and OnLeftRoom follows (online, OnConnectedToMaster a little later, back on the master server).
    /// </summary>
    public static bool LeaveRoom(bool becomeInactive = true)
    {
        if (state != ClientState.Joined)
        {
            Debug.LogWarning("PhotonNetwork.LeaveRoom: not in a room (" + state + ").");
            return false;
        }
        Room left = currentRoom;
        state = ClientState.Leaving;
        PhotonHandler.Enqueue(() =>
        {
            if (state != ClientState.Leaving || currentRoom != left) return;
            bool wasOffline = offline;
            if (!wasOffline)
            {
                left.RemovePlayer(player);
                PhotonServer.RemoveIfEmpty(left);
            }
            CleanupInstantiated();
            currentRoom = null;
            player.ID = -1;
            lobby = false;
            state = ClientState.ConnectedToMaster;
            PhotonHandler.Broadcast("OnLeftRoom", b => b.OnLeftRoom());
            if (!wasOffline)
                PhotonHandler.Enqueue(() =>
                {
                    if (state == ClientState.ConnectedToMaster && !offline)
                        PhotonHandler.Broadcast("OnConnectedToMaster", b => b.OnConnectedToMaster());
                }, 2);
        });
        return true;
    }

    static bool ReadyForMatchmaking(string operation)
    {
        if (state == ClientState.ConnectedToMaster || state == ClientState.JoinedLobby) return true;
        Debug.LogError("PhotonNetwork." + operation + " needs a connection to the master server and no room (now: " + state + ").");
        return false;
    }

    /// <summary>Offline rooms are made at once (as PUN does); OnCreatedRoom / OnJoinedRoom follow on a later frame.</summary>
    static bool EnterOfflineRoom(string roomName, RoomOptions options, bool created)
    {
        if (currentRoom != null)
        {
            Debug.LogError("PhotonNetwork: already in a room (offline mode).");
            return false;
        }
        var made = new Room(string.IsNullOrEmpty(roomName) ? "offline room" : roomName, options);
        player.ID = made.NextActorNr();
        made.AddPlayer(player);
        currentRoom = made;
        state = ClientState.Joined;
        Room joined = made;
        PhotonHandler.Enqueue(() =>
        {
            if (currentRoom != joined) return;
            if (created) PhotonHandler.Broadcast("OnCreatedRoom", b => b.OnCreatedRoom());
            PhotonHandler.Broadcast("OnJoinedRoom", b => b.OnJoinedRoom());
        });
        return true;
    }

    /// <summary>True when the room can be joined; else the join fails with the reason.</summary>
    static bool CanJoin(Room found)
    {
        if (found == null)
            Fail(GameDoesNotExist, "Game does not exist", "OnPhotonJoinRoomFailed", (b, codeAndMsg) => b.OnPhotonJoinRoomFailed(codeAndMsg));
        else if (!found.IsOpen)
            Fail(GameClosed, "Game closed", "OnPhotonJoinRoomFailed", (b, codeAndMsg) => b.OnPhotonJoinRoomFailed(codeAndMsg));
        else if (PhotonServer.IsFull(found))
            Fail(GameFull, "Game full", "OnPhotonJoinRoomFailed", (b, codeAndMsg) => b.OnPhotonJoinRoomFailed(codeAndMsg));
        else
            return true;
        return false;
    }

    /// <summary>The server's answer to a successful join (runs in the handler).</summary>
    static void Enter(Room joined, bool created)
    {
        player.ID = joined.NextActorNr();
        joined.AddPlayer(player);
        currentRoom = joined;
        state = ClientState.Joined;
        lobby = false;
        if (created) PhotonHandler.Broadcast("OnCreatedRoom", b => b.OnCreatedRoom());
        PhotonHandler.Broadcast("OnJoinedRoom", b => b.OnJoinedRoom());

        if (automaticallySyncScene && !isMasterClient && currentRoom == joined)
        {
            string scene = joined.CustomProperties[SyncSceneKey] as string;
            if (!string.IsNullOrEmpty(scene) && scene != SceneManager.GetActiveScene().name) LoadLevel(scene);
        }
    }

    /// <summary>The server's answer to a failed join (runs in the handler): back where it was, then the callback.</summary>
    static void Fail(short code, string message, string callbackName, Action<Photon.PunBehaviour, object[]> call)
    {
        state = lobby ? ClientState.JoinedLobby : ClientState.ConnectedToMaster;
        object[] codeAndMsg = { code, message };
        PhotonHandler.Broadcast(callbackName, b => call(b, codeAndMsg));
    }

    // ---- scenes -----------------------------------------------------------------------------------------

    /// <summary>
    /// Loads the scene (SceneManager.LoadScene). Nothing "arrives" before the new scene is there. With
    /// automaticallySyncScene, the master client also records the scene in the room for others to follow.
    /// </summary>
    public static void LoadLevel(string levelName)
    {
        if (automaticallySyncScene && !offline && inRoom && isMasterClient)
            currentRoom.SetCustomProperties(new Hashtable { { SyncSceneKey, levelName } });
        PhotonHandler.PauseForScene(levelName);
        SceneManager.LoadScene(levelName);
    }

    // ---- networked objects ------------------------------------------------------------------------------

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        return Instantiate(prefabName, position, rotation, group, null);
    }

    /// <summary>A clone of Resources.Load(prefabName) owned by this client (in a room only).</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        if (!inRoom)
        {
            Debug.LogError("PhotonNetwork.Instantiate(" + prefabName + "): the client must be in a room; nothing was made.");
            return null;
        }
        return DoInstantiate(prefabName, position, rotation, data, player.ID);
    }

    /// <summary>A clone of Resources.Load(prefabName) that belongs to the room (master client only).</summary>
    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        if (!inRoom)
        {
            Debug.LogError("PhotonNetwork.InstantiateSceneObject(" + prefabName + "): the client must be in a room; nothing was made.");
            return null;
        }
        if (!isMasterClient)
        {
            Debug.LogError("PhotonNetwork.InstantiateSceneObject(" + prefabName + "): only the master client may; nothing was made.");
            return null;
        }
        return DoInstantiate(prefabName, position, rotation, data, 0);
    }

    static GameObject DoInstantiate(string prefabName, Vector3 position, Quaternion rotation, object[] data, int ownerActor)
    {
        GameObject prefab = Resources.Load(prefabName) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("PhotonNetwork: no prefab (GameObject) named '" + prefabName + "' in Resources; nothing was made.");
            return null;
        }
        PhotonView[] prefabViews = prefab.GetComponentsInChildren<PhotonView>(true);
        if (prefabViews.Length == 0)
        {
            Debug.LogError("PhotonNetwork: prefab '" + prefabName + "' has no PhotonView; nothing was made.");
            return null;
        }

        int[] ids = new int[prefabViews.Length];
        for (int i = 0; i < ids.Length; i++) ids[i] = PhotonView.AllocateInstantiatedId();

        // The prefab carries the ids while it is cloned, so the clone's behaviours see them from Awake on.
        var saved = new object[prefabViews.Length][];
        GameObject go;
        try
        {
            for (int i = 0; i < prefabViews.Length; i++)
            {
                PhotonView v = prefabViews[i];
                saved[i] = new object[] { v.viewIdField, v.ownerIdField, v.creatorActorNr, v.isRuntimeInstantiated, v.instantiationDataField };
                v.viewIdField = ids[i];
                v.ownerIdField = ownerActor;
                v.creatorActorNr = ownerActor;
                v.isRuntimeInstantiated = true;
                v.instantiationDataField = data;
            }
            go = UnityEngine.Object.Instantiate((UnityEngine.Object)prefab, position, rotation) as GameObject;
        }
        finally
        {
            for (int i = 0; i < prefabViews.Length; i++)
            {
                PhotonView v = prefabViews[i];
                if (saved[i] == null) continue;
                v.viewIdField = (int)saved[i][0];
                v.ownerIdField = (int)saved[i][1];
                v.creatorActorNr = (int)saved[i][2];
                v.isRuntimeInstantiated = (bool)saved[i][3];
                v.instantiationDataField = (object[])saved[i][4];
            }
        }
        if (go == null) return null;

        PhotonView[] views = go.GetComponentsInChildren<PhotonView>(true);
        for (int i = 0; i < views.Length; i++)
            views[i].SetupInstantiated(i < ids.Length ? ids[i] : PhotonView.AllocateInstantiatedId(), ownerActor, ownerActor, data);
        instantiated.RemoveAll(g => g == null);
        instantiated.Add(go);

        PhotonView rootView = go.GetComponent<PhotonView>() ?? views[0];
        PhotonRpc.SendOnPhotonInstantiate(go, new PhotonMessageInfo(player, time, rootView));
        return go;
    }

    /// <summary>Destroys the view's GameObject (this client's view, or any while master client).</summary>
    public static void Destroy(PhotonView targetView)
    {
        if (ReferenceEquals(targetView, null))
        {
            Debug.LogError("PhotonNetwork.Destroy(null view).");
            return;
        }
        if (targetView == null) return; // already destroyed
        DestroyNetworked(targetView.gameObject, targetView);
    }

    /// <summary>Destroys a GameObject that has a PhotonView (this client's, or any while master client).</summary>
    public static void Destroy(GameObject targetGo)
    {
        if (ReferenceEquals(targetGo, null))
        {
            Debug.LogError("PhotonNetwork.Destroy(null GameObject).");
            return;
        }
        if (targetGo == null) return; // already destroyed
        PhotonView view = targetGo.GetComponent<PhotonView>();
        if (view == null)
        {
            Debug.LogError("PhotonNetwork.Destroy: " + targetGo.name + " has no PhotonView; it was not destroyed.");
            return;
        }
        DestroyNetworked(targetGo, view);
    }

    static void DestroyNetworked(GameObject go, PhotonView view)
    {
        if (!view.isMine && !isMasterClient)
        {
            Debug.LogError("PhotonNetwork.Destroy: " + go.name + " belongs to another player; it was not destroyed.");
            return;
        }
        foreach (PhotonView v in go.GetComponentsInChildren<PhotonView>(true)) v.Forget();
        instantiated.Remove(go);
        UnityEngine.Object.Destroy(go);
    }

    /// <summary>On leaving a room, what was instantiated in it goes.</summary>
    static void CleanupInstantiated()
    {
        foreach (GameObject go in instantiated.ToArray())
        {
            if (go == null) continue;
            foreach (PhotonView v in go.GetComponentsInChildren<PhotonView>(true)) v.Forget();
            UnityEngine.Object.Destroy(go);
        }
        instantiated.Clear();
    }

    /// <summary>Back to the start of the program (PhotonServer.Reset).</summary>
    internal static void ResetState()
    {
        offline = false;
        state = ClientState.PeerCreated;
        currentRoom = null;
        lobby = false;
        instantiated.Clear();
        gameVersion = null;
        PhotonServerSettings = new ServerSettings();
        logLevel = PhotonLogLevel.ErrorsOnly;
        sendRate = 20;
        sendRateOnSerialize = 10;
        automaticallySyncScene = false;
        isMessageQueueRunning = true;
        player = new PhotonPlayer(true, -1, string.Empty);
    }
}
