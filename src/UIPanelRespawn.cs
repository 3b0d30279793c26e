/*
 * Respawn screen for the local player. ShowPanel resets the countdown and can take a message
 * string and a bool that swaps the respawn button for the leave button and results. Update counts
 * down during play and makes respawn available at zero, or shows the next-round countdown once the
 * round has finished. SendRespawn hides the logo and, one second later, respawns the local player
 * and switches to the controls panel. Repeat calls are ignored until the panel is shown again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelRespawn : UIPanelMatchStats
{
    public Text[] messageText;
    public Text timerText;
    public Button respawnButton;
    public Button leaveButton;
    public GameObject resultsPanel;
    private float respawnTime;
    private bool spawned;

    public override void ShowPanel(params object[] parameters)
    {
        if (!gameObject.activeSelf)
        {
            // The logo is activated only when the panel goes from hidden to shown.
            LogoInGame.instance.Activate();
        }
        base.ShowPanel(parameters);
        spawned = false;
        respawnButton.interactable = false;
        // Example: any premium time left gives a 1 second wait, none gives 5 seconds.
        respawnTime = Helper.GetPremiumTime() > 0 ? 1 : 5;

        if (parameters.Length == 0) { return; }

        // A first parameter that is not a string leaves the message texts unchanged.
        if (parameters[0].GetType() == typeof(string))
        {
            foreach (var tx in messageText)
            {
                tx.text = (string)parameters[0];
            }
        }

        if (parameters[1] != null && parameters[1].GetType() == typeof(bool))
        {
            // true shows the leave button and results and hides respawn; false does the reverse.
            respawnButton.gameObject.SetActive(!(bool)parameters[1]);
            leaveButton.gameObject.SetActive((bool)parameters[1]);
            resultsPanel.SetActive((bool)parameters[1]);
        }
    }

    public override void Update()
    {
        base.Update();
        if (GamemodeManager.CurrentGamemode == null) return;
        if (GamemodeManager.CurrentGamemode.state == GamemodeBase.GameStates.PLAY)
        {
            // Under three seconds left in the round the respawn button is hidden, and it stays
            // hidden until ShowPanel gets a false flag.
            if (GamemodeManager.CurrentGamemode.GetRemainingTime() < 3 && respawnButton.gameObject.activeSelf)
            {
                respawnButton.gameObject.SetActive(false);
            }
            respawnTime -= Time.deltaTime;
            if (respawnTime < 0)
            {
                timerText.text = "READY FOR RESPAWN!";
                if (!respawnButton.interactable)
                {
                    respawnButton.interactable = true;
                }

            }
            else
            {
                // "#0" rounds to whole seconds, so 4.6 seconds left shows "RESPAWN IN 5 SEC.".
                timerText.text = "RESPAWN IN " + Mathf.Clamp(respawnTime, 0, Mathf.Infinity).ToString("#0") + " SEC.";
            }

        }
        else if (GamemodeManager.CurrentGamemode.state == GamemodeBase.GameStates.FINISH)
        {
            int _t = GamemodeManager.CurrentGamemode.GetNextRoundTimeLeft();
            if (_t > 0)
            {
                timerText.text = "NEXT ROUND STARTS IN " + _t.ToString() + " SEC.";
            }
            else
            {
                timerText.text = "GET READY FOR THE NEXT ROUND!";
            }
        }
    }

    private void HideLogo()
    {
        LogoInGame.instance.DeActivate();
    }

    private void OnRespawn()
    {
        Player.LocalPlayer.SendRespawn();
        UIMaster.instance.ShowPanel(GlobalData.UIPanel.CONTROLS_PANEL);
    }

    public void SendRespawn()
    {
        if (spawned)
        {
            return;
        }
        // The spawned flag blocks repeated clicks during the one-second delay before OnRespawn
        // runs.
        spawned = true;
        HideLogo();
        Invoke("OnRespawn", 1f);
    }
}
