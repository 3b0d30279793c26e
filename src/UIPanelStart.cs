/*
 * Shows the pre-match countdown and spawns the local player when it ends. While in a room and not
 * yet spawned, each frame works out the seconds left from the room's shared OPEN_ROOM_TIME
 * property, which the master client sets when it is missing. The label and announcements change
 * only when the whole-second value changes. Without a connection, Photon runs offline, joins a
 * random room and caps its size.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelStart : UIPanelBase {

    public Text timerText;
    bool spawned;
    int lastTimeLeft;

    public override void Init() {
        if (!PhotonNetwork.connected)
            PhotonNetwork.offlineMode = true;
    }

    void Update() {
        if (GamemodeManager.CurrentGamemode == null)
            return;

        if (GamemodeManager.CurrentGamemode.state == GamemodeBase.GameStates.FINISH)
            return;

        if (GamemodeManager.CurrentGamemode.state == GamemodeBase.GameStates.NEXT_ROUND_LOADING)
            return;

        if (!PhotonNetwork.inRoom)
            return;

        if (spawned)
            return;

        // ROOM TIMER
        if (!PhotonNetwork.room.CustomProperties.ContainsKey("OPEN_ROOM_TIME")) {
            if (PhotonNetwork.isMasterClient)
                GamemodeBase.SetOpenRoomTime();
            return;
        }

        // The cast truncates toward zero: with waitTime 20, OPEN_ROOM_TIME 1000.0 and
        // PhotonNetwork.time 1012.4, 7.6 seconds remain and timeLeft is 7.
        int timeLeft = (int)(GameSettings.instance.waitTime + (double)PhotonNetwork.room.CustomProperties["OPEN_ROOM_TIME"] - PhotonNetwork.time);

        if (timeLeft == lastTimeLeft)
            return;

        // show at most 30 seconds
        lastTimeLeft = timeLeft;
        // lastTimeLeft keeps the uncapped value, so while more than 30 seconds remain, the label
        // still refreshes each second and shows 30.
        if (timeLeft > 30)
            timeLeft = 30;
        if (timeLeft > 5) {
            timerText.text = "MATCH STARTS IN " + timeLeft + " SEC.";
        } else if (timeLeft > 0) {
            timerText.text = "MATCH STARTS IN " + timeLeft + " SEC.";

            switch(timeLeft) {
                case 5: AnnounceMaster.instance.AddAnnounce("readyForTheFight"); break;
                case 3: AnnounceMaster.instance.AddAnnounce("countdownThree"); break;
                case 2: AnnounceMaster.instance.AddAnnounce("countdownTwo"); break;
                case 1: AnnounceMaster.instance.AddAnnounce("countdownOne"); break;
            }

        } else if (timeLeft <= 0) {
            timerText.text = "FIGHT!";
            AnnounceMaster.instance.AddAnnounce("countdownFight");
            // SpawnPlayer sets spawned, so Update returns early afterwards and FIGHT! is shown and
            // announced only once.
            SpawnPlayer();
        }
    }

    void SpawnPlayer() {
        spawned = true;

        // CREATE PLAYER
        PlayerSpawner.instance.CreateLocalPlayer();

        UIMaster.instance.ShowPanel(GlobalData.UIPanel.CONTROLS_PANEL);
    }

    public override void OnConnectedToMaster() {
        if (PhotonNetwork.offlineMode)
            PhotonNetwork.JoinRandomRoom();
    }

    public override void OnJoinedRoom() {
        if (PhotonNetwork.offlineMode)
            PhotonNetwork.room.MaxPlayers = GameSettings.instance.offlineMaxPlayers;
    }
}
