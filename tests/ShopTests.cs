using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    /// <summary>A later session on the menu's main page, with the money given.</summary>
    static void OpenWithMoney(int money)
    {
        Menu.Load();
        PlayerPrefs.SetInt("PLAYER_MONEY", money);
        Host.Wait(3f);
        Menu.Tap();
        Host.Wait(2f);
    }

    static bool Clickable(string name) => GameObject.Find(name).GetComponent<Button>().interactable;

    [Fact]
    public void BuyingAHeadSpendsTheMoneyOwnsItStartsPremiumAndHidesTheButtonButTooDearNothingChanges()
    {
        OpenWithMoney(300);
        Assert.Equal("00300", Menu.Text("Money"));
        Assert.Equal("EXPIRED", Menu.Text("PremiumTime"));
        Host.Click("CustomizeButton");
        Host.Wait(1f);
        Assert.False(Menu.Shown("BuyHeadButton")); // the free head is owned
        Host.Click("NextHeadButton");
        Assert.Equal("150", Menu.Text("BuyHeadButtonPrice"));
        Assert.Equal("+24h", Menu.Text("BuyHeadButtonPremium"));
        Assert.True(Clickable("BuyHeadButton"));

        Host.Click("BuyHeadButton");
        Assert.False(Menu.Shown("BuyHeadButton"));
        Assert.Equal(150, ObscuredPrefs.GetInt("PLAYER_MONEY"));
        Assert.True(ObscuredPrefs.GetBool("HEAD1"));
        Assert.Equal(1, ObscuredPrefs.GetInt("SELECTED_HEAD"));
        Assert.InRange(Helper.GetPremiumTime(), 86300, 86400);

        Host.Click("NextHeadButton");
        Assert.Equal("600", Menu.Text("BuyHeadButtonPrice"));
        Assert.False(Clickable("BuyHeadButton"));
        Host.Click("BuyHeadButton");
        GameObject.Find("BuyHeadButton").GetComponent<BuyItemButton>().BuyItem(); // even when called
        Assert.Equal(150, ObscuredPrefs.GetInt("PLAYER_MONEY"));
        Assert.False(ObscuredPrefs.GetBool("HEAD2"));
        Assert.Equal(1, ObscuredPrefs.GetInt("SELECTED_HEAD"));

        Host.Click("CustomizeBackButton");
        Host.Wait(0.1f);
        Assert.Equal("00150", Menu.Text("Money"));
        Assert.Matches(@"^0d : 23h : 59m : \d+s$", Menu.Text("PremiumTime"));
    }
}
