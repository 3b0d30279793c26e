/*
 * Shows one buyable item as a button. UpdatePrice stores the item and hides the button once it has
 * been bought; otherwise it sets whether the button can be pressed and shows the price and the
 * premium hours. BuyItem buys the stored item and then refreshes the button.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BuyItemButton : MonoBehaviour
{
    public GlobalData.BuyItems itemType;
    public Text priceText;
    public Text premText;

    public Button button;

    BuyItem item;

    public void BuyItem()
    {
        // Nothing is bought until UpdatePrice has supplied an item.
        if (item != null)
        {
            item.Buy();
            UpdatePrice(item);
        }
    }

    public void UpdatePrice(BuyItem i)
    {
        item = i;
        if (item.HasBought)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            if (item.CanBuy)
                button.interactable = true;
            else
                button.interactable = false;

            priceText.text = item.price.ToString();
            // premiumTime is in days and the hours are floored, so 1.5 days shows as "+36h".
            premText.text = "+" + Math.Floor(TimeSpan.FromDays(item.premiumTime).TotalHours) + "h";
        }
    }
}
