/*
 * Shows money received, money spent and profit from SavingData.PlayerStatData, refreshed every
 * time the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyStatsPanel : MonoBehaviour
{
    public Sprite sprite;
    public Image iconImage;
    public Text moneyReceivedText;
    public Text moneySpentText;
    public Text profitText;

    private void OnEnable()
    {
        iconImage.sprite = sprite;
        moneyReceivedText.text = SavingData.PlayerStatData.moneyReceived.ToString("#######0");
        moneySpentText.text = SavingData.PlayerStatData.moneySpent.ToString("#######0");
        // Profit is read as stored, not computed here from received and spent.
        profitText.text = SavingData.PlayerStatData.profit.ToString("#######0");
    }
}
