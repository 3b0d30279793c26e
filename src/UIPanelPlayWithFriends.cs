/*
 * Creates or joins a named private Photon room for playing with friends. Create and find requests
 * store their intent in isCreatingRoom and roomOptions, then pick up from wherever the connection
 * has got to. Without a connection it connects with settings; when connected outside the lobby it
 * joins the lobby; inside the lobby it starts the polling coroutine directly. OnConnectedToMaster
 * and OnJoinedLobby carry the chain forward, and once the room is created or joined the master
 * client loads the stored map's scene. The Photon callbacks do nothing while MenuMaster's
 * connectUsingMaster is set, which both requests clear.
 */
using System.Collections;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class UIPanelPlayWithFriends : Photon.PunBehaviour
{
    [Header("ROOM NAME POPUP")]
    public GameObject roomNamePopup;
    public InputField roomNameInput;
    public Text statusText;
    public Button findRoomButton;
    public Button closeButton;
    public Button createButton;
    [Header("CHOOSE GAMEMODE POPUP")]
    public GameObject chooseGamemodePopup;
    public Text playersCountText;

    private RoomOptions roomOptions;
    private bool isCreatingRoom;
    private MapSettings map;
    private bool isCheckinghRoomName = false;

    private void OnEnable()
    {
        // Clears any leftover status text each time the panel is enabled.
        StatusMessage(string.Empty, false);
        createButton.GetComponentInChildren<FlashingText>().StopFlashing();
    }

    public void CreateButtonClick()
    {
        if (PhotonNetwork.offlineMode)
        {
            StatusMessage("YOU CAN'T PLAY WITH FRIENDS IN OFFLINE MODE.", true);
            return;
        }
        // The placeholder text "INPUT ROOM NAME" counts as an empty name.
        if (roomNameInput.text == string.Empty || roomNameInput.text == "INPUT ROOM NAME")
        {
            StatusMessage("INPUT ROOM NAME, PLEASE.", true);
            return;
        }

        // Creation first asks for a gamemode; the room itself is created later through
        // CreatePrivateRoom, which PWFMapButton calls.
        roomNamePopup.GetComponent<MainMenuVisualController>().DeActivate();
        chooseGamemodePopup.SetActive(true);
    }

    /// <summary>
    /// Called when CreateRoomCor finds the name already listed, and sends the user back to the name
    /// popup.
    /// </summary>
    public void ShowRoomIsExistMessage()
    {
        StatusMessage("ROOM IS EXIST ALREADY, TRY TO INPUT ANOTHER NAME.", true);
        if (chooseGamemodePopup.activeSelf)
        {
            chooseGamemodePopup.GetComponent<MainMenuVisualController>().DeActivate();
        }
        roomNamePopup.SetActive(true);
        Logo.instance.DeActivate();
    }

    public void CreatePrivateRoom(GlobalData.Gamemode gm)
    {
        // Clearing this flag lets this panel's Photon callbacks act on the request.
        MenuMaster.instance.connectUsingMaster = false;
        PhotonNetwork.playerName = MenuMaster.instance.GetPlayerName();
        isCreatingRoom = true;
        // The map is picked now and kept in a field, because OnCreatedRoom loads its scene later.
        map = MapsMaster.instance.GetRandomMap(gm);
        roomOptions = new RoomOptions();
        roomOptions.CleanupCacheOnLeave = true;
        roomOptions.CustomRoomProperties = new Hashtable() { { "GAMEMODE", gm }, { "WITHOUT_AI", true } };
        // The player limit comes from the count label; byte.Parse throws unless the label holds a
        // whole number from 0 to 255.
        roomOptions.MaxPlayers = byte.Parse(playersCountText.text);
        if (PhotonNetwork.connected)
        {
            if (PhotonNetwork.insideLobby)
            {
                // Already inside the lobby, so no OnJoinedLobby will arrive; the name check starts
                // here instead.
                StartCoroutine(CreateRoomCor());
            }
            else
            {
                // OnJoinedLobby starts CreateRoomCor once the lobby is reached.
                PhotonNetwork.JoinLobby(TypedLobby.Default);
            }
        }
        else
        {
            Debug.Log("ConnectUsingSettings(GAMEVERSION)");
            // OnConnectedToMaster then joins the lobby, and OnJoinedLobby starts the coroutine.
            PhotonNetwork.ConnectUsingSettings("20170526_VERSION");
        }
    }

    public void FindPrivateRoom()
    {
        if (PhotonNetwork.offlineMode)
        {
            StatusMessage("YOU CAN'T PLAY WITH FRIENDS IN OFFLINE MODE.", true);
            return;
        }
        if (roomNameInput.text == string.Empty || roomNameInput.text == "INPUT ROOM NAME")
        {
            StatusMessage("INPUT ROOM NAME, PLEASE.", true);
            return;
        }

        MenuMaster.instance.connectUsingMaster = false;
        PhotonNetwork.playerName = MenuMaster.instance.GetPlayerName();
        isCreatingRoom = false;
        StatusMessage("TRYING TO FIND THE ROOM...", false);
        // The buttons stay hidden during the search; OnRoomNotFound and OnRoomIsFull bring them
        // back.
        closeButton.gameObject.SetActive(false);
        createButton.gameObject.SetActive(false);
        findRoomButton.gameObject.SetActive(false);

        roomOptions = new RoomOptions();
        roomOptions.CustomRoomProperties = new Hashtable() { { "WITHOUT_AI", true } };
        if (PhotonNetwork.connected)
        {
            if (PhotonNetwork.insideLobby)
            {
                StartCoroutine(FindRoomCor());
            }
            else
            {
                // OnJoinedLobby sees isCreatingRoom false and starts FindRoomCor.
                PhotonNetwork.JoinLobby(TypedLobby.Default);
            }
        }
        else
        {
            Debug.Log("ConnectUsingSettings(GAMEVERSION)");
            PhotonNetwork.ConnectUsingSettings("20170526_VERSION");
        }
    }

    public override void OnConnectedToMaster()
    {
        if (MenuMaster.instance.connectUsingMaster) { return; }
        PhotonNetwork.JoinLobby(TypedLobby.Default);
    }

    private void OnRoomNotFound()
    {
        if (MenuMaster.instance.connectUsingMaster) { return; }
        Debug.Log("OnRoomNotFound");
        StatusMessage("ROOM NOT FOUND.CREATE NEW ONE?", true);
        createButton.gameObject.SetActive(true);
        findRoomButton.gameObject.SetActive(true);
        closeButton.gameObject.SetActive(true);
    }

    public override void OnJoinedRoom()
    {
        if (MenuMaster.instance.connectUsingMaster) { return; }
        // Only the master client loads the map scene; a created room has loaded it in OnCreatedRoom.
        if (PhotonNetwork.isMasterClient == true && !isCreatingRoom)
        {
            PhotonNetwork.LoadLevel(map.sceneName);
        }
    }

    public override void OnCreatedRoom()
    {
        Debug.Log("OnCreatedRoom");
        if (MenuMaster.instance.connectUsingMaster) { return; }
        // When the room is created this client is its master, so the scene load starts here and
        // not in OnJoinedRoom.
        if (PhotonNetwork.isMasterClient == true)
        {
            PhotonNetwork.LoadLevel(map.sceneName);
        }
    }

    IEnumerator CreateRoomCor()
    {
        // The lobby room list is checked three times, one second apart, so a name that shows up
        // during that wait is still caught before the room is created.
        for (int i = 0; i < 3; i++)
        {
            yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(1));
            var rooms = PhotonNetwork.GetRoomDictionary();
            if (rooms.ContainsKey(roomNameInput.text))
            {
                ShowRoomIsExistMessage();
                yield break;
            }
        }
        PhotonNetwork.CreateRoom(roomNameInput.text, roomOptions, TypedLobby.Default);
    }

    /// <summary>
    /// Rechecks the room list up to 10 times, one second apart. An open room is joined and a closed
    /// one reported full, either ending the search. With no matching name in that time, the room is
    /// reported not found.
    /// </summary>
    IEnumerator FindRoomCor()
    {
        for (int i = 0; i < 10; i++)
        {
            yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(1));
            var rooms = PhotonNetwork.GetRoomDictionary();
            // The name is read again on each pass, so an edit made during the search applies to
            // the next check.
            string roomName = roomNameInput.text;
            if (rooms.ContainsKey(roomName))
            {
                if (rooms[roomName].IsOpen)
                {
                    PhotonNetwork.JoinRoom(roomName);
                    yield break;
                }
                else
                {
                    OnRoomIsFull();
                    yield break;
                }
            }
        }
        OnRoomNotFound();
    }

    public override void OnJoinedLobby()
    {
        Debug.Log("OnJoinedLobby");
        if (MenuMaster.instance.connectUsingMaster) { return; }
        // isCreatingRoom decides which coroutine runs once the lobby is reached.
        if (isCreatingRoom)
        {
            StartCoroutine(CreateRoomCor());
        }
        else
        {
            StartCoroutine(FindRoomCor());
        }
    }

    private void StatusMessage(string message, bool flashing)
    {
        statusText.text = message;
        if (flashing)
        {
            statusText.GetComponent<FlashingText>().StartFlashing();
        }
        else
        {
            statusText.GetComponent<FlashingText>().StopFlashing();
        }
    }

    private void OnRoomIsFull()
    {
        StatusMessage("THIS ROOM IS FULL, TRY TO FIND ANOTHER ONE.", true);
        createButton.gameObject.SetActive(true);
        findRoomButton.gameObject.SetActive(true);
        closeButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Any join failure, including one for a room that was listed, is reported as not found.
    /// </summary>
    public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        OnRoomNotFound();
    }
}
