/*
 * Displays win, loss and win-rate figures for the configured gamemode, looked up in
 * SavingData.PlayerStatData on each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamemodeStatsPanel : MonoBehaviour
{
    public GlobalData.Gamemode gamemodeName;
    public Sprite sprite;
    public Image gamemodeImage;
    public Text titleText;
    public Text winText;
    public Text loseText;
    public Text winrateText;

    private void OnEnable()
    {
        gamemodeImage.sprite = sprite;
        // The enum value's name becomes the title with underscores shown as spaces, so a value A_B
        // reads "A B".
        titleText.text = gamemodeName.ToString().Replace("_", " ");
        winText.text = SavingData.PlayerStatData.GetGamemodeData(gamemodeName, GamemodeStatData.GamemodeStatEvents.WINNINGS).ToString("####0");
        loseText.text = SavingData.PlayerStatData.GetGamemodeData(gamemodeName, GamemodeStatData.GamemodeStatEvents.LOSSES).ToString("####0");
        // The win rate is scaled to a percent and rounded, so 0.456 becomes 46 and shows "46%".
        winrateText.text = Mathf.RoundToInt(SavingData.PlayerStatData.GetGamemodeData(gamemodeName, GamemodeStatData.GamemodeStatEvents.WINRATE) * 100).ToString("##0") + "%";
    }
}
