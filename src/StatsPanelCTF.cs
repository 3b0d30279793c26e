/*
 * Two-team scoreboard that keeps one row per player, keyed by photon view ID, in the grid for that
 * player's team. Each frame at normal time scale it compares the sum of its keys with the
 * gamemode's player ID sum. On a mismatch it destroys every row, rebuilds from the current
 * non-null players, re-sorts the rows and refreshes both team totals. Rows also call UpdateGrid
 * themselves when their own stats change.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class StatsPanelCTF : StatsPanelBase
{
    public GameObject playerStatsTeam1Prefab;
    public GameObject playerStatsTeam2Prefab;

    public Text totalScoreTeam1;
    public Text totalScoreTeam2;

    public Transform gridTeam1;
    public Transform gridTeam2;

    Dictionary<int, PlayerStats> playerDict = new Dictionary<int, PlayerStats>();


    public override void Update()
    {
        // Rebuilding is skipped while the time scale is below 1.
        if (Time.timeScale < 1f)
            return;

        // The key sum acts as a cheap signature of who is present. With rows for IDs 1001 and 2001
        // the sum is 3002, so a third player joining or either one leaving changes the gamemode
        // sum and forces a rebuild.
        if (playerDict.Keys.Sum() != GamemodeManager.CurrentGamemode.GetPlayersIDSum())
        {
            foreach (var pl in playerDict)
            {
                Destroy(pl.Value.gameObject);
            }
            playerDict.Clear();

            foreach (var pl in GamemodeManager.CurrentGamemode.GetPlayers().Where(p => p != null))
            {
                AddPlayer(pl);
            }

            UpdateGrid();
        }
    }

    public override void AddPlayer(Player player)
    {
        if (player == null)
            return;

        // A view ID already in the dictionary is ignored, so the same player never gets two rows.
        if (playerDict.ContainsKey(player.photonView.viewID))
            return;

        // Only TEAM1 and TEAM2 players get a row; any other team value adds nothing.
        switch (player.team)
        {
            case GlobalData.Team.TEAM1:
                GameObject obj = Instantiate(playerStatsTeam1Prefab, Vector3.zero, Quaternion.identity) as GameObject;
                obj.transform.SetParent(gridTeam1);
                // SetParent keeps world scale by default, so the local scale is reset to make the
                // row match the grid's scale.
                obj.transform.localScale = new Vector3(1f, 1f, 1f);
                obj.GetComponent<PlayerStats>().Init(player);
                playerDict.Add(player.photonView.viewID, obj.GetComponent<PlayerStats>());
                break;
            case GlobalData.Team.TEAM2:
                obj = Instantiate(playerStatsTeam2Prefab, Vector3.zero, Quaternion.identity) as GameObject;
                obj.transform.SetParent(gridTeam2);
                obj.transform.localScale = new Vector3(1f, 1f, 1f);
                obj.GetComponent<PlayerStats>().Init(player);
                playerDict.Add(player.photonView.viewID, obj.GetComponent<PlayerStats>());
                break;
        }
    }

    public override void UpdateGrid()
    {
        // Sorts the rows by gridSortIndex, then shows each team's frag total.
        Helper.SortGridChilds(playerDict, gridSortIndex);

        totalScoreTeam1.text = GamemodeManager.CurrentGamemode.GetTeamFragsCount(GlobalData.Team.TEAM1).ToString();
        totalScoreTeam2.text = GamemodeManager.CurrentGamemode.GetTeamFragsCount(GlobalData.Team.TEAM2).ToString();
    }
}
