/*
 * Runs the training scene offline. Awake switches Photon to offline mode and stores the dead
 * screen in a static field, and screens register themselves as the current one. Each frame, a dead
 * local player makes the current screen hide and restart, which shows the dead screen. The dead
 * screen is set to lead back to the current sequence's first screen. canShoot is a static flag
 * that screens set.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrainingMaster : Photon.PunBehaviour
{
    public TrainingScreen deadScreen;
    private static TrainingScreen currentScreen;
    private static TrainingScreen deadTrainScreen;
    private List<TrainingScreen> screensList = new List<TrainingScreen>();
    public static bool canShoot = false;

    private void Awake()
    {
        PhotonNetwork.offlineMode = true;
        // The static copy lets the static ShowDeadScreen reach the inspector-assigned screen.
        deadTrainScreen = deadScreen;
    }

    private void Update()
    {
        if (!Player.LocalPlayer)
            return;

        // This repeats on every frame while health stays at or below 0 and LocalPlayer is still
        // set.
        if (Player.LocalPlayer.health <= 0)
            currentScreen.HideAndRestart();
    }

    public static void SetCurrentScreen(TrainingScreen ts)
    {
        currentScreen = ts;
    }

    public static void ShowDeadScreen()
    {
        // Pointing the dead screen at the first screen makes continuing restart the whole
        // sequence.
        deadTrainScreen.nextScreen = currentScreen.firstScreen;
        deadTrainScreen.ShowScreen();
    }

    #region Photon

    public override void OnConnectedToMaster()
    {
        // Joining a random room while offline gives the training a local room to play in.
        if (PhotonNetwork.offlineMode)
            PhotonNetwork.JoinRandomRoom();
    }


    public override void OnJoinedRoom()
    {
        if (PhotonNetwork.offlineMode)
            PhotonNetwork.room.MaxPlayers = GameSettings.instance.offlineMaxPlayers;
        

    }


    #endregion
}
