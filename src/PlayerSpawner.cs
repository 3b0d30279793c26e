/*
 * A scene singleton that creates players through Photon at the current gamemode's NONE-team spawn
 * point. CreateLocalPlayer works once per spawner and returns null after that;
 * CreateTrainingPlayer has no such guard. Human players get a "PLAYER_VIEW" custom property
 * holding their view ID and are added to the player camera. AI players are instantiated as scene
 * objects. Every created player starts hidden.
 */
using UnityEngine;

public class PlayerSpawner : Photon.PunBehaviour
{
    public static PlayerSpawner instance;

    public GameObject playerPrefab;
    [SerializeField]
    public GameObject aiPrefab;
    
    bool playerSpawned;
    bool aiSpawned;

    void Awake()
    {
        // The first spawner wins; any later one destroys its own GameObject at once.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }
    
    public Player CreateLocalPlayer()
    {
        // A second call returns null and no player is created.
        if (playerSpawned) return null;

        playerSpawned = true;

        Transform spawn = GamemodeManager.CurrentGamemode.GetSpawnPoint(GlobalData.Team.NONE).transform;

        // PUN instantiates by prefab name, so the prefab must be loadable by that name from
        // Resources.
        GameObject go = PhotonNetwork.Instantiate(playerPrefab.name, spawn.transform.position, spawn.transform.rotation, 0);
        Player p = go.GetComponent<Player>();
        // This view ID is what PlayerHuman reads back from "PLAYER_VIEW" on disconnect.
        Helper.SetCustomProperty<int>(p.photonView, "PLAYER_VIEW", p.photonView.viewID);
        // The player stays hidden until something turns visibility on, such as PlayerHuman's
        // respawn RPC.
        p.SetVisibility(false);

        PlayerCamera.AddPlayer(p.transform);
        
        return p;
    }

    public Player CreateTrainingPlayer()
    {
        Transform spawn = GamemodeManager.CurrentGamemode.GetSpawnPoint(GlobalData.Team.NONE).transform;

        GameObject go = PhotonNetwork.Instantiate(playerPrefab.name, spawn.transform.position, spawn.transform.rotation, 0);
        Player t = go.GetComponent<Player>();
        Helper.SetCustomProperty<int>(t.photonView, "PLAYER_VIEW", t.photonView.viewID);
        t.SetVisibility(false);

        PlayerCamera.AddPlayer(t.transform);

        return t;
    }

    public Player CreateAIPlayer()
    {
        Transform spawn = GamemodeManager.CurrentGamemode.GetSpawnPoint(GlobalData.Team.NONE).transform;

        // InstantiateSceneObject creates an object owned by the room rather than by this client.
        GameObject go = PhotonNetwork.InstantiateSceneObject(aiPrefab.name, spawn.transform.position, spawn.transform.rotation, 0, null);
        PlayerAI p = go.GetComponent<PlayerAI>();
        p.SetVisibility(false);

        return p;
    }
}
