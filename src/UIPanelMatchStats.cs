/*
 * Waits until a gamemode exists, then shows only the child stats panels whose gamemode matches the
 * current one and hides the rest.
 */
using UnityEngine;

public class UIPanelMatchStats : UIPanelBase {
    private StatsPanelBase[] statsPanels;
    private bool init;

    public virtual void Update ()
    {
        if (!init)
            Initialize();
    }

    void Initialize()
    {
        if (GamemodeManager.CurrentGamemode == null)
            return;

        // Passing true includes inactive children, so hidden panels can still be found and
        // switched on.
        statsPanels = GetComponentsInChildren<StatsPanelBase>(true);
        SelectGamemode(GamemodeManager.CurrentGamemode.GetGamemodeType());
        init = true;
    }

    void SelectGamemode(GlobalData.Gamemode gamemode)
    {
        foreach (var statsPanel in statsPanels)
        {
            if (statsPanel.gamemode == gamemode)
                statsPanel.gameObject.SetActive(true);
            else
                statsPanel.gameObject.SetActive(false);
        }
    }
}
