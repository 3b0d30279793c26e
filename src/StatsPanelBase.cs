/*
 * Abstract Photon behaviour that stats panels implement: add a player, re-sort the grid, and
 * update every frame. It also holds a gamemode and a grid sort index.
 */
using ExitGames.Client.Photon;
using UnityEngine;

public abstract class StatsPanelBase : Photon.PunBehaviour
{
    public GlobalData.Gamemode gamemode;
    public int gridSortIndex;

    public abstract void AddPlayer(Player player);

    public abstract void UpdateGrid();

    public abstract void Update();
}
