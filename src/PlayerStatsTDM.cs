/*
 * A frags-only stats row. Each frame it compares its player's frags and name with the last shown
 * values, and on any change it refreshes them and re-sorts the owning panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatsTDM : PlayerStats
{
    int fragsCount;

    public override void Init(Player pl)
    {
        base.Init(pl);

        // fragsCount is still 0 here, so a player who already has frags triggers UpdateStats on
        // the next Update.
        fragsText.text = fragsCount.ToString();
    }

    public override void Update()
    {
        if (player == null)
            return;

        if (fragsCount != player.FragsCount || nameText.text != player.playerName)
        {
            UpdateStats();
        }
    }

    public override void UpdateStats()
    {
        nameText.text = player.playerName;

        fragsCount = player.FragsCount;
        fragsText.text = fragsCount.ToString();

        if (statsPanel == null)
        {
            // If Init found no panel, this searches the parents for a StatsPanelTDM.
            statsPanel = GetComponentInParent<StatsPanelTDM>();
        }
        statsPanel.UpdateGrid();
    }
}
