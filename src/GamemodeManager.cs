/*
 * Keeps a static reference to itself and collects the four mode components on its own object. When
 * online, it reads the mode, score limit and player cap from the room. It then destroys every mode
 * component except the selected one, which CurrentGamemode returns.
 */
using UnityEngine;

public class GamemodeManager : Photon.PunBehaviour
{
    public static GamemodeManager instance;
    public GlobalData.Gamemode selectedGamemode;

    public int maxScoreCount;
    public int maxPlayersCount;

    private GamemodeBase[] gamemodes;

    public static GamemodeBase CurrentGamemode {
        // Null until Awake has run.
        get { return instance == null ? null : instance.GetCurrentGamemode(); }
    }

    private void Awake() { instance = this; }

    private void Start()
    {
        // Find all gamemodes
        FindGamemodes();

        // Find current map info
        FindCurrentMapMode();

        // Initiate gamemode
        InitiateSelectedGamemode();
    }

    private void FindGamemodes() {
        // Lookups index this array by the mode's enum value, so the order here must match that
        // enum's numbering.
        gamemodes = new GamemodeBase[4];
        gamemodes[0] = GetComponent<GamemodeDeathmatch>();
        gamemodes[1] = GetComponent<GamemodeCTF>();
        gamemodes[2] = GetComponent<GamemodeTDM>();
        gamemodes[3] = GetComponent<GamemodeTraining>();
    }

    private void FindCurrentMapMode()
    {
        // Offline, the mode, score limit and player cap keep their Inspector values.
        if (!PhotonNetwork.offlineMode)
        {
            selectedGamemode = (GlobalData.Gamemode) PhotonNetwork.room.CustomProperties["GAMEMODE"];
            maxScoreCount = GetRoundMaxScoresCount();
            maxPlayersCount = PhotonNetwork.room.MaxPlayers;
        }
    }

    public int GetRoundMaxScoresCount()
    {
        // Rooms without a SCORES_TO_WIN property get a limit of 10.
        if (PhotonNetwork.room.CustomProperties.ContainsKey("SCORES_TO_WIN"))
            return (int) PhotonNetwork.room.CustomProperties["SCORES_TO_WIN"];
        else
            return 10;
    }

    private void InitiateSelectedGamemode()
    {
        for (int i = 0; i < gamemodes.Length; i++)
        {
            if (i != (int) selectedGamemode)
            {
                Destroy(gamemodes[i]);
            }
        }
    }

    public GamemodeBase GetGamemode(GlobalData.Gamemode mode) {
        return gamemodes[(int) mode];
    }

    public GamemodeBase GetCurrentGamemode() {
        return GetGamemode(selectedGamemode);
    }
}
