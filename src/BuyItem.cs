/*
 * Shop item whose bought state is stored in ObscuredPrefs under the item name plus id, so
 * BuyItems.HEAD with id "3" gives the key "HEAD3". Buy spends the player's money, starts premium
 * time, stores and saves the flag, then tells Customizer and analytics.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using CyneVik.Utils;
using UnityEngine;

public class BuyItem : MonoBehaviour
{
    public string id;
    public ObscuredInt price;
    public GlobalData.BuyItems item;
    public ObscuredDouble premiumTime;

    /// <summary>
    /// Checking for enough money.
    /// </summary>
    public bool CanBuy { get { return price <= Helper.GetPlayerMoney(); } }

    /// <summary>
    /// Checking for has it bought.
    /// </summary>
    public bool HasBought
    {
        get {
            // Free items are marked bought on every read, so a price of 0 always reports true.
            if (price == 0)
                ObscuredPrefs.SetBool(item.ToString() + id, true);

            if (ObscuredPrefs.HasKey(item.ToString() + id))
                return ObscuredPrefs.GetBool(item.ToString() + id);
            else
            {
                // A missing key is written as false, so after the first read the key always
                // exists.
                ObscuredPrefs.SetBool(item.ToString() + id, false);
                return false;
            }
        }
    }

    /// <summary>
    /// This method buys the item.
    /// </summary>
    public void Buy()
    {
        if (HasBought)
            return;

        // Same test as CanBuy, so money exactly equal to the price is enough.
        if (price <= Helper.GetPlayerMoney())
        {
            Helper.AddMoney(-price);
            Helper.StartPremiumTime(premiumTime);
            ObscuredPrefs.SetBool(item.ToString() + id, true);
            ObscuredPrefs.Save();
            Customizer.instance.ItemHasBought(item);
            GameAnalytics.OnBuyItem(item.ToString() + " " + id, GameAnalytics.Data("Price", (int)price, "PlayerMoney", (int)Helper.GetPlayerMoney()));
            AchievementsBuffer.AddAchievement("YOUR_ACHIEVEMENT_ID", true);

        }
    }

    /// <summary>
    /// Applying data.
    /// </summary>
    public void ApplyData(bool status)
    {
        ObscuredPrefs.SetBool(item.ToString() + id, status);
    }
}
