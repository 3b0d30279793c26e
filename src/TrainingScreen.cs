/*
 * One step in a chain of training screens. ShowScreen registers the screen as current, clones its
 * template objects, enables extra objects, optionally spawns a training player with controls, and
 * sets whether shooting is allowed. Update ends the step when the finish button is released if
 * waitPlayer is set, and otherwise once every Typewriter has finished. HideScreen destroys the
 * clones, passes the player on to the next screen or destroys it, and shows the next screen.
 * HideAndRestart does the same cleanup without moving on and then shows the dead screen.
 */
using System.Collections.Generic;
using UnityEngine;
using CnControls;

public class TrainingScreen : MonoBehaviour
{
    public bool waitPlayer;
    public bool playerCanShoot;
    public GameObject[] enableObjects;
    public GameObject[] screenObjects;
    public TrainingScreen firstScreen;
    public TrainingScreen nextScreen;
    public Transform playerSpawnPoint;
    public bool playerAlreadySpawned;
    public string finishButton;
    public bool lastScreen;

    private GameObject player;
    private Typewriter[] textFields;
    private bool hiding;
    private bool objectsSpawned;
    private List<GameObject> spawnedObjects = new List<GameObject>();

    #region Unity methods

    private void Awake()
    {
        // Inactive children are included, so typewriters on hidden parts are also waited for.
        textFields = GetComponentsInChildren<Typewriter>(true);
        foreach (var s in screenObjects)
        {
            // The templates stay hidden; only the clones made in ShowScreen appear.
            s.SetActive(false);
        }
    }

    private void SetActiveFalse()
    {
        gameObject.SetActive(false);
    }

    private void Update()
    {
        if (waitPlayer)
        {
            // Without a button name, a waiting screen never ends from input.
            if (finishButton != string.Empty)
            {
                if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonUp(finishButton))
                {
                    // The hiding flag stops repeated button releases from scheduling the hide
                    // again.
                    if (!hiding)
                    {
                        hiding = true;
                        // The screen hides after 2 seconds, and the object is deactivated at 3
                        // seconds as well as by HideScreen's own 0.5 second call.
                        Invoke("HideScreen", 2);
                        Invoke("SetActiveFalse", 3);
                    }
                }
            }
        }
        else
        {
            // A screen with no Typewriters counts as finished and hides on its first Update.
            bool all = true;
            foreach (var tw in textFields)
            {
                if(!tw.isFinished)
                    all = false;
            }

            if (all && !hiding)
            {
                hiding = true;
                HideScreen();
            }
        }
    }

    #endregion

    public void ShowScreen()
    {
        TrainingMaster.SetCurrentScreen(this);

        hiding = false;
        gameObject.SetActive(true);
        // A fresh list each time, so clones from an earlier showing are not tracked here.
        spawnedObjects = new List<GameObject>();
        foreach (var s in screenObjects)
        {
            // Each clone is placed at its template's position and rotation.
            var obj = Instantiate(s, s.transform.position, s.transform.rotation);
            spawnedObjects.Add(obj);
            obj.SetActive(true);
        }

        foreach (var en in enableObjects)
        {
            en.SetActive(true);
        }

        // A spawn point means this screen spawns its own training player and shows the controls.
        // Without one, the stats panel is shown unless the player comes from the previous screen.
        if (playerSpawnPoint)
        {
            playerSpawnPoint.gameObject.SetActive(true);
            player = PlayerSpawner.instance.CreateTrainingPlayer().gameObject;
            

            UIMaster.instance.ClearSticks();
            UIMaster.instance.ShowPanel(GlobalData.UIPanel.CONTROLS_PANEL);
        }
        else
        {
            if (!playerAlreadySpawned)
                UIMaster.instance.ShowPanel(GlobalData.UIPanel.STATS_PANEL);
        }

        // The flag is always set, even when there is no player whose gun needs to change.
        PlayerCanShoot(playerCanShoot);

        if (lastScreen)
        {
            // Reaching the last screen records the training achievement.
            AchievementsBuffer.AddAchievement("YOUR_TRAINING_ACHIEVEMENT_ID", true);
        }
    }

    private void PlayerCanShoot(bool canShoot)
    {
        TrainingMaster.canShoot = canShoot;

        // Without a player, only the static flag changes.
        if (player == null)
            return;

        if (canShoot)
            player.GetComponent<PlayerData>().ShowGun();
        else
            player.GetComponent<PlayerData>().HideGun();
    }


    public void SetPlayer(GameObject pl)
    {
        player = pl;
    }

    public void HideScreen()
    {
        foreach (var spObj in spawnedObjects)
        {
            // A clone with its own PhotonView is destroyed through the network. If the view is on
            // a child, that view is destroyed through the network and the root locally. Anything
            // else is destroyed locally.
            if (spObj.GetPhotonView() != null)
            {
                PhotonNetwork.Destroy(spObj);
            }
            else if (spObj.GetComponentInChildren<PhotonView>())
            {
                PhotonNetwork.Destroy(spObj.GetComponentInChildren<PhotonView>());
                Destroy(spObj);
            }
            else
            {
                Destroy(spObj);
            }
        }
        spawnedObjects.Clear();

        // With a Typewriter, the text is given its hide animation and the object is deactivated
        // 0.5 seconds later; without one, it is deactivated at once.
        if (gameObject.GetComponentInChildren<Typewriter>())
        {
            Invoke("SetActiveFalse", 0.5f);
            gameObject.GetComponentInChildren<Typewriter>().HideText(waitPlayer);
        }
        else
            gameObject.SetActive(false);

        if (player)
        {
            // If the next screen reuses the player, it is handed over instead of being destroyed.
            if (nextScreen != null && nextScreen.playerAlreadySpawned)
                nextScreen.SetPlayer(player);
            else
            {
                PhotonNetwork.Destroy(player);
                PlayerCamera.ClearPlayer();
            }
        }

        if (playerSpawnPoint)
            playerSpawnPoint.gameObject.SetActive(false);

        // The next screen is shown only if it is not already active, so it is not shown twice.
        if (nextScreen != null)
            if (!nextScreen.gameObject.activeSelf)
                nextScreen.ShowScreen();
    }

    public void HideAndRestart()
    {
        // A finish pressed before the death must not hide the screens of the restart.
        CancelInvoke();
        foreach (var spObj in spawnedObjects)
        {
            if (spObj.GetPhotonView() != null)
            {
                PhotonNetwork.Destroy(spObj);
            }
            else if (spObj.GetComponentInChildren<PhotonView>())
            {
                PhotonNetwork.Destroy(spObj.GetComponentInChildren<PhotonView>());
                Destroy(spObj);
            }
            else
            {
                Destroy(spObj);
            }
        }
        spawnedObjects.Clear();

        // Unlike HideScreen, the screen is deactivated at once and the player is never passed on.
        gameObject.SetActive(false);

        if (player)
        {
            PhotonNetwork.Destroy(player);
            PlayerCamera.ClearPlayer();
        }

        if (playerSpawnPoint)
            playerSpawnPoint.gameObject.SetActive(false);

        // The dead screen then leads back to the first screen of this sequence.
        TrainingMaster.ShowDeadScreen();
    }
}
