/*
 * Fills a per-weapon statistics panel from the assigned Weapon: its sprite tinted with its flame
 * color, its name, and its shot, hit, frag, death and accuracy counters from
 * SavingData.PlayerStatData, reread on every enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponStatsPanel : MonoBehaviour
{
    public Weapon weapon;
    public Image weaponImage;
    public Text titleText;
    public Text shotsText;
    public Text hitsText;
    public Text accuracyText;
    public Text fragsText;
    public Text deathsText;

    private void OnEnable()
    {
        weaponImage.sprite = weapon.sprite;
        // The image takes the weapon's flame color, but alpha is forced to 1 so the sprite is
        // never faded.
        weaponImage.color = new Color(weapon.flameColor.r, weapon.flameColor.g, weapon.flameColor.b, 1.0f);
        // Underscores in the weapon name become spaces for display.
        titleText.text = weapon.weaponName.ToString().Replace("_", " ");
        shotsText.text = SavingData.PlayerStatData.GetWeaponStatData(weapon.weaponName, WeaponStatData.WeaponEvents.SHOT).ToString("#######0");
        hitsText.text = SavingData.PlayerStatData.GetWeaponStatData(weapon.weaponName, WeaponStatData.WeaponEvents.HIT).ToString("#######0");
        fragsText.text = SavingData.PlayerStatData.GetWeaponStatData(weapon.weaponName, WeaponStatData.WeaponEvents.FRAG).ToString("#######0");
        deathsText.text = SavingData.PlayerStatData.GetWeaponStatData(weapon.weaponName, WeaponStatData.WeaponEvents.DEATH).ToString("#######0");
        // The accuracy fraction becomes a rounded percent, so 0.333 shows "33%".
        accuracyText.text = Mathf.RoundToInt(SavingData.PlayerStatData.GetWeaponStatData(weapon.weaponName, WeaponStatData.WeaponEvents.ACCURACY) * 100).ToString("##0") + "%";
    }
}
