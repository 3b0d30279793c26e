/*
 * Shows frags, deaths and utility from SavingData.PlayerStatData, reread on every enable so the
 * panel reflects current values each time it is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class FragsStatsPanel : MonoBehaviour
{
    public Color positiveUtilityColor;
    public Color negativeUtilityColor;
    public Sprite sprite;
    public Image iconImage;
    public Text fragsText;
    public Text deathesText;
    public Text utilityTitleText;
    public Text utilityText;

    private void OnEnable()
    {
        iconImage.sprite = sprite;
        fragsText.text = SavingData.PlayerStatData.fragsCount.ToString("#######0");
        deathesText.text = SavingData.PlayerStatData.deathsCount.ToString("#######0");
        float val = SavingData.PlayerStatData.utility;
        // Shows at most two decimals and drops trailing zeros, so 1.5 shows "1.5" and 2.0 shows
        // "2".
        utilityText.text = val.ToString("##0.##");
        // A utility of exactly 1.0 already takes the positive color.
        utilityText.color = val >= 1.0f ? positiveUtilityColor : negativeUtilityColor;
        utilityTitleText.color = val >= 1.0f ? positiveUtilityColor : negativeUtilityColor;
    }
}
