/*
 * A StatsPanelBase whose player, grid and per-frame overrides are all empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoPanelTDM : StatsPanelBase
{
    public override void AddPlayer(Player player)
    {
    }

    public override void UpdateGrid()
    {
    }

    public override void Update()
    {
    }
}
