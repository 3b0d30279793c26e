/*
 * Shows the player's money as a five-digit, zero-padded number; for example, 42 displays as 00042.
 * Helper is polled every frame, and the text is rewritten only when the value changes.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class UIMoneyPanel : MonoBehaviour
{
    public Text moneyText;
    private ObscuredInt money;
    /// <summary>
    /// -1 differs from any non-negative amount, so the first Update always writes the text.
    /// </summary>
    private int oldMoneyValue = -1;

    public ObscuredInt Money
    {
        get
        {
            return money;
        }
    }

    private void OnEnable()
    {
        if (moneyText == null)
        {
            moneyText = GetComponentInChildren<Text>();
        }
    }

    // Update is called once per frame
    private void Update()
    {
        money = Helper.GetPlayerMoney();
        if (oldMoneyValue != money)
        {
            moneyText.text = money.ToString("00000");
            oldMoneyValue = money;
        }
    }
}
