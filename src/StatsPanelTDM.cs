/*
 * Keeps a two-team scoreboard in step with the current gamemode's player list. Each frame it
 * compares the sum of its stored player view IDs with the gamemode's ID sum. When they differ, it
 * destroys all rows and rebuilds one row per player under the grid for that player's team. It then
 * re-sorts the rows and refreshes both team frag totals.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class StatsPanelTDM : StatsPanelBase
{
    public GameObject playerStatsTeam1Prefab;
    public GameObject playerStatsTeam2Prefab;
    public Text totalScoreTeam1, totalScoreTeam2;
    public Transform gridTeam1, gridTeam2;

    /// <summary>
    /// Maps each player's view ID to the stats row created for that player.
    /// </summary>
    Dictionary<int, PlayerStats> playerDict = new Dictionary<int, PlayerStats>();

    public override void Update()
    {
        if (GamemodeManager.CurrentGamemode == null)
            return;
        // Only totals are compared, so a change of players whose IDs give an equal sum triggers no
        // rebuild.
        if (playerDict.Keys.Sum() != GamemodeManager.CurrentGamemode.GetPlayersIDSum())
        {
            // Row objects are destroyed before the dictionary is cleared, so no old rows stay in
            // the grids.
            foreach (var player in playerDict)
                Destroy(player.Value.gameObject);
            playerDict.Clear();
            foreach (var player in GamemodeManager.CurrentGamemode.GetPlayers())
                AddPlayer(player);
            UpdateGrid();
        }
    }

    public override void AddPlayer(Player player)
    {
        // Null players and view IDs already present are skipped, which keeps dictionary keys
        // unique.
        if (player == null || playerDict.ContainsKey(player.photonView.viewID))
            return;

        // Players on neither team get no row.
        switch (player.team)
        {
            case GlobalData.Team.TEAM1:
                var statsPrefab = Instantiate(playerStatsTeam1Prefab, Vector3.zero, Quaternion.identity);
                statsPrefab.transform.SetParent(gridTeam1);
                // The scale is reset after reparenting so the row keeps unit size inside the grid.
                statsPrefab.transform.localScale = new Vector3(1, 1, 1);
                statsPrefab.GetComponent<PlayerStats>().Init(player);
                playerDict.Add(player.photonView.viewID, statsPrefab.GetComponent<PlayerStats>());
                break;
            case GlobalData.Team.TEAM2:
                statsPrefab = Instantiate(playerStatsTeam2Prefab, Vector3.zero, Quaternion.identity);
                statsPrefab.transform.SetParent(gridTeam2);
                statsPrefab.transform.localScale = new Vector3(1, 1, 1);
                statsPrefab.GetComponent<PlayerStats>().Init(player);
                playerDict.Add(player.photonView.viewID, statsPrefab.GetComponent<PlayerStats>());
                break;
        }
    }

    public override void UpdateGrid()
    {
        Helper.SortGridChilds(playerDict, gridSortIndex);
        totalScoreTeam1.text = GamemodeManager.CurrentGamemode.GetTeamFragsCount(GlobalData.Team.TEAM1).ToString();
        totalScoreTeam2.text = GamemodeManager.CurrentGamemode.GetTeamFragsCount(GlobalData.Team.TEAM2).ToString();
    }
}
