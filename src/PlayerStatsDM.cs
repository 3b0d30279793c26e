/*
 * A stats row showing frags and deaths. Each frame it compares the player's frags, deaths and name
 * with the values it last showed; on any difference it rewrites them and asks the owning panel to
 * re-sort its grid.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatsDM : PlayerStats
{
    public Text deathesText;

    int fragsCount;
    int deathesCount;

    public override void Init(Player pl)
    {
        base.Init(pl);

        // fragsCount is still 0 here. If the player already has frags, the next Update sees a
        // difference and runs UpdateStats, which shows the real values and re-sorts the grid.
        fragsText.text = fragsCount.ToString();
        deathesText.text = player.DeathsCount.ToString();
    }

    public override void Update()
    {
        // Rows that have not been initialised do nothing.
        if (player == null)
            return;

        if (fragsCount != player.FragsCount || deathesCount != player.DeathsCount || nameText.text != player.playerName)
        {
            UpdateStats();
        }
    }

    public override void UpdateStats()
    {
        nameText.text = player.playerName;

        fragsCount = player.FragsCount;
        fragsText.text = fragsCount.ToString();
        deathesCount = player.DeathsCount;
        deathesText.text = player.DeathsCount.ToString();

        if (statsPanel == null)
        {
            // If Init found no panel, this searches the parents for a StatsPanelTDM specifically.
            statsPanel = GetComponentInParent<StatsPanelTDM>();
        }
        statsPanel.UpdateGrid();
    }
}
