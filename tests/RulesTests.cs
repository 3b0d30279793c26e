/*
 * Checks three rules directly. Premium time is kept as start and expiry seconds in ObscuredPrefs,
 * and new days are added to any time still left. Money changes update the received and spent
 * totals in the saved statistics. A game mode's win rate is derived from its wins and losses.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;
using Events = GamemodeStatData.GamemodeStatEvents;

/// <summary>The rules with branches of their own that the shop, the rounds and the saves rest on.</summary>
public class RulesTests
{
    /// <summary>
    /// Seconds in a day; the ranges below allow five seconds to pass between the start call and the
    /// read.
    /// </summary>
    const double Day = 24 * 60 * 60;

    [Fact]
    public void PremiumTimeStartsExtendsAndIgnoresZeroDaysAndAClockSetBack()
    {
        Play.Start();
        Assert.Equal(0, Helper.GetPremiumTime());
        Helper.StartPremiumTime(1);
        Assert.InRange(Helper.GetPremiumTime(), Day - 5, Day);
        // Two more days extend the remaining period rather than restarting it, so about three days
        // are left.
        Helper.StartPremiumTime(2);
        Assert.InRange(Helper.GetPremiumTime(), 3 * Day - 5, 3 * Day);
        // Zero days neither shorten nor restart the period.
        Helper.StartPremiumTime(0);
        Assert.InRange(Helper.GetPremiumTime(), 3 * Day - 5, 3 * Day);
        // A period that starts after now (the clock was set back) is no premium.
        ObscuredPrefs.SetDouble("PREMIUM_START_TIME", ObscuredPrefs.GetDouble("PREMIUM_EXPIRY_TIME", 0) - Day);
        Assert.Equal(0, Helper.GetPremiumTime());
    }

    [Fact]
    public void MoneyReceivedAndSpentAreCountedAndSaved()
    {
        Play.Start();
        PlayerStatData stats = SavingData.PlayerStatData;
        int received = stats.moneyReceived, spent = stats.moneySpent;
        Helper.AddMoney(100);
        // A negative amount counts toward moneySpent as 30, not toward moneyReceived.
        Helper.AddMoney(-30);
        Assert.Equal(70, Helper.GetPlayerMoney());
        // LoadData reads the statistics back from prefs, so the totals must already have been
        // saved by AddMoney itself.
        PlayerStatData saved = PlayerStatData.LoadData();
        Assert.Equal(received + 100, saved.moneyReceived);
        Assert.Equal(spent + 30, saved.moneySpent);
        // Bytes that are no saved statistics give fresh ones.
        ObscuredPrefs.SetByteArray("PLAYER_STAT_DATA", new byte[] { 1, 2, 3 });
        Assert.Equal(0, PlayerStatData.LoadData().moneyReceived);
    }

    [Fact]
    public void WinRateIsTheShareOfRoundsWonAndCannotBeAdded()
    {
        var data = new GamemodeStatData(GlobalData.Gamemode.DEATHMATCH_);
        Assert.Equal(0, data.GetGamemodeData(Events.WINRATE));
        data.AddGamemodeEvent(Events.WINNINGS);
        for (int i = 0; i < 3; i++) data.AddGamemodeEvent(Events.LOSSES);
        // Adding WINRATE directly changes nothing; the value below is still 1 win out of 4 rounds.
        data.AddGamemodeEvent(Events.WINRATE);
        Assert.Equal(0.25f, data.GetGamemodeData(Events.WINRATE));
        // The losses are still counted once each after the WINRATE event.
        Assert.Equal(3, data.GetGamemodeData(Events.LOSSES));
    }
}
