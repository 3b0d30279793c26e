/*
 * Scene-wide UI singleton that indexes every UIPanelBase under the canvas by its type and switches
 * between them. ShowPanel shows the requested panel, hides the rest and re-shows panels marked
 * alwaysShown. Leaving a match saves stats, reports to analytics and winds down the logos. It then
 * waits two seconds before leaving the Photon room, and OnLeftRoom loads the menu scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIMaster : Photon.PunBehaviour
{
    public static UIMaster instance;
    public Transform canvas;
    public GrenadeTimer grenadeTimer;
    public IOStick[] sticks;
    public UIPanelsDictionary uiPanelDict = new UIPanelsDictionary();


    private void Awake()
    {
        if (instance == null)
            instance = this;
        else
            DestroyImmediate(gameObject);
        // Passing true includes inactive children, so panels that start hidden are registered too.
        UIPanelBase[] uiPanels = canvas.GetComponentsInChildren<UIPanelBase>(true);
        foreach (UIPanelBase uiPanel in uiPanels)
        {
            uiPanelDict.Add(uiPanel.type, uiPanel);
        }

        // Inactive sticks are gathered as well, so ClearSticks resets all of them.
        sticks = canvas.GetComponentsInChildren<IOStick>(true);
    }

    private void Start()
    {
        ShowPanel(GlobalData.UIPanel.START_PANEL);
    }

    public void AddPanel(GlobalData.UIPanel type, UIPanelBase panel)
    {
        // An already registered type keeps its first panel, and the new one is ignored.
        if (uiPanelDict.ContainsKey(type))
        {
            return;
        }
        uiPanelDict.Add(type, panel);
    }

    public void ShowPanel(GlobalData.UIPanel type, params object[] parameters)
    {
        foreach (KeyValuePair<GlobalData.UIPanel, UIPanelBase> pair in uiPanelDict)
        {
            // An alwaysShown panel that is also the requested type gets ShowPanel twice with the
            // same parameters.
            if (pair.Value.alwaysShown) { pair.Value.ShowPanel(parameters); }

            if (pair.Key == type)
            {
                pair.Value.ShowPanel(parameters);

            }
            else
            {
                if (!pair.Value.alwaysShown)
                    pair.Value.HidePanel();
            }
        }
    }

    public void StartGame()
    {
        ShowPanel(GlobalData.UIPanel.CONTROLS_PANEL);
    }

    public void ClearSticks()
    {
        foreach (IOStick stick in sticks)
        {
            stick.ClearAxis();
        }
    }

    public override void OnLeftRoom()
    {
        SceneManager.LoadScene("menu");
    }

    public void LeaveRoom()
    {
        SavingData.PlayerStatData.SaveData();
        CyneVik.Utils.GameAnalytics.OnLevelQuit(null);
        if (LogoInGame.instance != null)
        {
            LogoInGame.instance.DeActivate();
        }
        if (Logo.instance != null)
        {
            Logo.instance.LevelEnded();
        }
        Player.isQuitting = true;

        // The leave is delayed two seconds, and the room is left only after that wait.
        StartCoroutine(TrueLeaveRoom(2f));
    }

    System.Collections.IEnumerator TrueLeaveRoom(float delay)
    {
        yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(delay));
        PhotonNetwork.LeaveRoom();
    }
}
