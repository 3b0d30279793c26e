/*
 * Declares a serializable dictionary from int to PlayerStatsInfoScreen, and a stats panel that
 * holds a prefab and that dictionary but whose overrides all do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class PlayersDictionary : SerializableDictionary<int, PlayerStatsInfoScreen> { }

public class InfoPanelDM : StatsPanelBase
{
    public StatsPanelDM parentPanel;

    public GameObject playerStatsPrefab;
    public PlayersDictionary players = new PlayersDictionary();

    public override void AddPlayer(Player player) { }
    public override void UpdateGrid() { }
    public override void Update() { }
}
