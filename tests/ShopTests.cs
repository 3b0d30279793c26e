/*
 * Drives the menu's customize page and premium panel. ShopTests buys heads through BuyItemButton:
 * a purchase spends the price, marks the item owned and selected and starts a day of premium,
 * while an unaffordable item leaves the button disabled and even a direct BuyItem call changes
 * nothing. CustomizerTests checks that swipes and arrow buttons step through heads and bodies,
 * that only owned items are saved as selected, and that leaving the page restores the saved
 * choice. PremiumPanelTests counts premium time down to EXPIRED, and LooksInMatchTests checks the
 * chosen items and name on the match player.
 */
using System;
using System.Linq;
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
        // The waits and the tap get past the menu's intro, so the main page is showing.
        Host.Wait(3f);
        Menu.Tap();
        Host.Wait(2f);
    }

    /// <summary>
    /// interactable is read from the button itself, and a price above the player's money leaves it
    /// false.
    /// </summary>
    static bool Clickable(string name) => GameObject.Find(name).GetComponent<Button>().interactable;

    [Fact]
    public void BuyingAHeadSpendsTheMoneyOwnsItStartsPremiumAndHidesTheButtonButTooDearNothingChanges()
    {
        OpenWithMoney(300);
        // Money is shown padded to five digits.
        Assert.Equal("00300", Menu.Text("Money"));
        Assert.Equal("EXPIRED", Menu.Text("PremiumTime"));
        Host.Click("CustomizeButton");
        Host.Wait(1f);
        Assert.False(Menu.Shown("BuyHeadButton")); // the free head is owned
        Host.Click("NextHeadButton");
        Assert.Equal("150", Menu.Text("BuyHeadButtonPrice"));
        // This head also carries 24 hours of premium.
        Assert.Equal("+24h", Menu.Text("BuyHeadButtonPremium"));
        Assert.True(Clickable("BuyHeadButton"));

        Host.Click("BuyHeadButton");
        Assert.False(Menu.Shown("BuyHeadButton"));
        Assert.Equal(150, ObscuredPrefs.GetInt("PLAYER_MONEY"));
        Assert.True(ObscuredPrefs.GetBool("HEAD1"));
        Assert.Equal(1, ObscuredPrefs.GetInt("SELECTED_HEAD"));
        // About 86400 seconds, one day, with up to 100 seconds allowed for the time the test
        // itself takes.
        Assert.InRange(Helper.GetPremiumTime(), 86300, 86400);

        Host.Click("NextHeadButton");
        Assert.Equal("600", Menu.Text("BuyHeadButtonPrice"));
        // 600 is above the 150 that is left, so the button is disabled.
        Assert.False(Clickable("BuyHeadButton"));
        Host.Click("BuyHeadButton");
        GameObject.Find("BuyHeadButton").GetComponent<BuyItemButton>().BuyItem(); // even when called
        Assert.Equal(150, ObscuredPrefs.GetInt("PLAYER_MONEY"));
        Assert.False(ObscuredPrefs.GetBool("HEAD2"));
        Assert.Equal(1, ObscuredPrefs.GetInt("SELECTED_HEAD"));

        Host.Click("CustomizeBackButton");
        Host.Wait(0.1f);
        Assert.Equal("00150", Menu.Text("Money"));
        // The panel shows days, hours, minutes and seconds; just under a day reads 0d : 23h : 59m.
        Assert.Matches(@"^0d : 23h : 59m : \d+s$", Menu.Text("PremiumTime"));
    }
}

public class CustomizerTests
{
    /// <summary>
    /// Heads are laid out side by side, and the selected one sits at the local origin.
    /// </summary>
    static Transform Head(int i) => Customizer.instance.heads[i].transform;

    [Fact]
    public void SwipesAndButtonsStepTheItemsButOnlyBoughtOnesAreSavedAndLeavingShowsTheSavedOnes()
    {
        Menu.Open();
        Host.Click("CustomizeButton");
        Host.Wait(1f);
        Host.Command("drag HeadSwipe 300 300 200 300"); // under 20% of 1280 px: nothing
        Assert.Equal(0, Customizer.instance.selectedHead);
        Host.Command("drag HeadSwipe 800 300 300 300"); // leftward: the next head
        Host.Wait(1f);
        Assert.Equal(1, Customizer.instance.selectedHead);
        Assert.Equal(Vector3.zero, Head(1).localPosition);
        // The previous head moves one unit left and one unit back.
        Assert.Equal(new Vector3(-1, 0, 1), Head(0).localPosition);
        Assert.True(Menu.Shown("BuyHeadButton"));
        Host.Command("drag BodySwipe 100 300 800 300"); // rightward: the previous body
        // Each step goes back one body: from 0 the steps wrap to 2 and then 1, so there are three
        // bodies.
        Host.Click("PrevBodyButton");
        Assert.Equal(1, Customizer.instance.selectedBody);
        // Neither head 1 nor body 1 is owned, so the saved choices stay at 0.
        Assert.Equal(0, ObscuredPrefs.GetInt("SELECTED_HEAD"));
        Assert.Equal(0, ObscuredPrefs.GetInt("SELECTED_BODY"));

        ObscuredPrefs.SetBool("BODY2", true); // as bought
        Host.Click("NextBodyButton");
        // Body 2 is owned now, so stepping to it saves it at once.
        Assert.Equal(2, ObscuredPrefs.GetInt("SELECTED_BODY"));
        Assert.False(Menu.Shown("BuyBodyButton"));
        Host.Click("CustomizeBackButton");
        Host.Wait(1f);
        // Leaving puts back the saved choices: head 0, because head 1 was never bought, and body
        // 2, because it was.
        Assert.Equal(0, Customizer.instance.selectedHead);
        Assert.Equal(2, Customizer.instance.selectedBody);
        Assert.True(Menu.Shown("Head0") && Menu.Shown("Body2"));
        Assert.False(Menu.Shown("Head1") || Menu.Shown("Body0"));
    }
}

public class PremiumPanelTests
{
    [Fact]
    public void PanelCountsTheTimeLeftDownToExpired()
    {
        Menu.Load();
        // Times are seconds counted from DateTime ticks; premium here started 100 seconds ago and
        // ends in 4.
        double now = TimeSpan.FromTicks(DateTime.Now.Ticks).TotalSeconds;
        ObscuredPrefs.SetDouble("PREMIUM_START_TIME", now - 100);
        ObscuredPrefs.SetDouble("PREMIUM_EXPIRY_TIME", now + 4);
        Host.Wait(3f);
        Menu.Tap();
        Host.Wait(2f);
        Assert.Matches(@"^0d : 0h : 0m : [0-3]s$", Menu.Text("PremiumTime"));
        // A real-time sleep to 0.1 s past expiry, because expiry is measured against DateTime.Now.
        System.Threading.Thread.Sleep(TimeSpan.FromSeconds(now + 4.1 - TimeSpan.FromTicks(DateTime.Now.Ticks).TotalSeconds));
        Host.Wait(0.1f);
        Assert.Equal("EXPIRED", Menu.Text("PremiumTime"));
    }
}

public class LooksInMatchTests
{
    [Fact]
    public void TheChosenHeadBodyAndNameShowOnThePlayerInAMatch()
    {
        Menu.Open();
        ObscuredPrefs.SetBool("HEAD2", true); // as bought
        Host.Command("type NameField Zed");
        Host.Click("CustomizeButton");
        Host.Wait(1f);
        // From head 0 the previous button wraps to head 2, which is owned.
        Host.Click("PrevHeadButton");
        Host.Click("CustomizeBackButton");
        Host.Wait(1f);
        Match.Enter("DeathmatchOffline");
        Match.Fight();

        Player me = Player.LocalPlayer;
        // The typed name appears upper-cased on the player.
        Assert.Equal("ZED", me.playerName);
        // Only the chosen head is active, and body 0, the saved default, is the only active body.
        Assert.Equal(new[] { false, false, true }, me.PlayerAppearance.heads.Select(h => h.activeSelf));
        Assert.Equal(new[] { true, false, false }, me.PlayerAppearance.bodies.Select(b => b.activeSelf));
    }
}
