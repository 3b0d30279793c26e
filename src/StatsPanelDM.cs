/*
 * Single-grid scoreboard with one row per player, keyed by photon view ID. Start builds the rows
 * once and schedules the small panel's delay change three seconds later. Update rebuilds the rows
 * whenever the sum of the keys differs from the gamemode's player ID sum, except while time is
 * slowed. Rebuilding does not re-sort the grid here; sorting happens when a row calls UpdateGrid
 * after its stats change.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StatsPanelDM : StatsPanelBase
{
    public GameObject playerStatsPrefab;
    public UiStarterSlide smallPanel;
    public Transform gridGroup;

    Dictionary<int, PlayerStats> playerDict = new Dictionary<int, PlayerStats>();

    void Start()
    {
        // Invoke finds ChangeSmallPanelDelay by name and runs it after 3 seconds.
        Invoke("ChangeSmallPanelDelay", 3);


        // The dictionary is empty at Start, so its key sum is 0 and the rows are built unless the
        // gamemode's ID sum is also 0.
        if (playerDict.Keys.Sum() != GamemodeManager.CurrentGamemode.GetPlayersIDSum())
        {
            foreach (var pl in playerDict)
            {
                Destroy(pl.Value.gameObject);
            }
            playerDict.Clear();

            // Unlike Update, this does not filter out nulls; AddPlayer's own null check skips them
            // instead.
            foreach (var pl in GamemodeManager.CurrentGamemode.GetPlayers())
            {
                AddPlayer(pl);
            }
        }
    }


    public override void Update()
    {
        if (Time.timeScale < 1f)
            return;

        if (playerDict.Keys.Sum() != GamemodeManager.CurrentGamemode.GetPlayersIDSum())
        {
            foreach (var pl in playerDict)
            {
                Destroy(pl.Value.gameObject);
            }
            playerDict.Clear();

            foreach (var pl in GamemodeManager.CurrentGamemode.GetPlayers().Where(p => p!=null))
            {
                AddPlayer(pl);
            }
        }
    }

    private void ChangeSmallPanelDelay()
    {
        // smallPanel is optional; without it the delay change does nothing.
        if (smallPanel != null)
            smallPanel.delay = 0.5f;
    }

    public override void AddPlayer(Player player)
    {
        if (player == null)
            return;

        // A view ID already present is ignored, which keeps each player to one row.
        if (playerDict.ContainsKey(player.photonView.viewID))
            return;

        GameObject obj = Instantiate(playerStatsPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        obj.transform.SetParent(gridGroup);
        // Resetting the local scale undoes the scale change SetParent applies to keep world scale.
        obj.transform.localScale = new Vector3(1f, 1f, 1f);
        obj.GetComponent<PlayerStats>().Init(player);
        playerDict.Add(player.photonView.viewID, obj.GetComponent<PlayerStats>());
    }

    public override void UpdateGrid()
    {
        Helper.SortGridChilds(playerDict, gridSortIndex);
    }
}
