/*
 * Shows shot, hit and accuracy totals from SavingData.PlayerStatData, refreshed on each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShotsStatsPanel : MonoBehaviour
{
    public Sprite sprite;
    public Image iconImage;
    public Text shotsText;
    public Text hitsText;
    public Text accuracyText;

    private void OnEnable()
    {
        iconImage.sprite = sprite;
        shotsText.text = SavingData.PlayerStatData.shotsCount.ToString("#######0");
        hitsText.text = SavingData.PlayerStatData.hitsCount.ToString("#######0");
        // Accuracy is a fraction shown as a rounded percent, so 0.5 displays "50%".
        accuracyText.text = Mathf.RoundToInt(SavingData.PlayerStatData.accuracy * 100).ToString("##0") + "%";
    }
}
