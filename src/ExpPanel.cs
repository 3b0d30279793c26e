/*
 * Each time the panel is enabled, it fills in the end-of-match experience breakdown from the local
 * player's MatchResult. Frags show at +2 XP each and deaths at -1 XP each, followed by the win and
 * premium multipliers and the total. A win also queues the "youWin" announcement and colours the
 * win row green; a loss colours it red.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExpPanel : MonoBehaviour
{
    public Text fragsCount;
    public Text fragsExp;

    public Text deathsCount;
    public Text deathsExp;

    public Text winMult;
    public Text winTitle;

    public Text premiumMult;
    public Text premiumTitle;

    public Text totalExp;

    private void OnEnable()
    {
        MatchResult result = Player.LocalPlayer.GetMatchResult();

        fragsCount.text = result.Frags.ToString();
        fragsExp.text = "+" + (result.Frags * 2f).ToString() + " XP";

        deathsCount.text = result.Deaths.ToString();
        // Negating the count makes 3 deaths show as "-3 XP".
        deathsExp.text = (result.Deaths * -1f).ToString() + " XP"; ;

        winMult.text = "x" + result.WinMult.ToString("#.#");
        if (GamemodeManager.CurrentGamemode.LocalPlayerIsWin())
        {
            AnnounceMaster.instance.AddAnnounce("youWin");
            winTitle.color = Color.green;
            winMult.color = Color.green;
            winTitle.text = "WIN";
        }
        else
        {
            winTitle.color = Color.red;
            winMult.color = Color.red;
            winTitle.text = "LOSE";
        }

        // The premium row is highlighted only when the multiplier is strictly above 1; a
        // multiplier of exactly 1 stays grey.
        if (result.PremiumMult > 1)
        {
            premiumMult.color = Color.yellow;
            premiumTitle.color = Color.yellow;
        }
        else
        {
            premiumMult.color = Color.grey;
            premiumTitle.color = Color.grey;
        }
        premiumMult.text = "x" + result.PremiumMult.ToString("#.#");

        // "0.#" keeps at least one digit and one decimal place, so 0 shows as "0" and 12.5 shows
        // as "12.5".
        totalExp.text = result.TotalExp.ToString("0.#") + " XP"; ;
    }
}
