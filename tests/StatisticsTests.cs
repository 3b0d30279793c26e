/*
 * Records railgun events and deathmatch results into the saved statistics, saves them through
 * AddMoney and reopens the prefs file to check the stats page. Each opening of the page shows the
 * next panel, so clicking StatsButton and back walks the panels in the order of shown. The two
 * texts checked for each panel are derived from the saved counts.
 */
using UnityEngine;
using Xunit;
using Events = WeaponStatData.WeaponEvents;

public class StatisticsTests
{
    [Fact]
    public void SavedStatisticsAreLoadedInTheNextSessionAndEachOpeningShowsTheNextPanel()
    {
        string prefs = Menu.Load();
        PlayerStatData stats = SavingData.PlayerStatData;
        // Four shots with one hit give 25% accuracy, and the two deaths give the Deaths count of
        // 2.
        foreach (Events e in new[] { Events.SHOT, Events.HIT, Events.SHOT, Events.SHOT, Events.SHOT, Events.DEATH, Events.DEATH })
            stats.AddWeaponEvent(GlobalData.WeaponsNames.RAILGUN, e);
        // One win and one loss give the 50% deathmatch win rate; modes with no rounds show 0%.
        stats.AddGamemodeEvent(GlobalData.Gamemode.DEATHMATCH_, GamemodeStatData.GamemodeStatEvents.WINNINGS);
        stats.AddGamemodeEvent(GlobalData.Gamemode.DEATHMATCH_, GamemodeStatData.GamemodeStatEvents.LOSSES);
        Helper.AddMoney(500); // saves the statistics
        // Spending 200 of the 500 received gives the profit of 300 checked below.
        Helper.AddMoney(-200);
        Application.Quit();

        Menu.Open(prefs);
        // What each opening shows: one panel after another (frags, shots, money, the modes, the weapons).
        string[][] shown = { new[] { "Deaths", "2", "Utility", "0" }, new[] { "Shots", "4", "Accuracy", "25%" },
                             new[] { "MoneyReceived", "500", "Profit", "300" }, new[] { "DeathmatchTitle", "DEATHMATCH ", "DeathmatchWinrate", "50%" },
                             new[] { "CaptureTheFlagWins", "0", "CaptureTheFlagWinrate", "0%" }, new[] { "TeamDeathmatchLosses", "0", "TeamDeathmatchWinrate", "0%" },
                             new[] { "PLASMAGUNShots", "0", "PLASMAGUNAccuracy", "0%" }, new[] { "ROCKET_LAUNCHERTitle", "ROCKET LAUNCHER", "ROCKET_LAUNCHERDeaths", "0" },
                             new[] { "RAILGUNShots", "4", "RAILGUNAccuracy", "25%" } };
        // Panels advance one per opening, so the order of shown must match the page's order.
        foreach (string[] texts in shown)
        {
            Host.Click("StatsButton");
            Host.Wait(1f);
            Assert.Equal(texts[1], Menu.Text(texts[0]));
            Assert.Equal(texts[3], Menu.Text(texts[2]));
            Host.Click("StatsBackButton");
            Host.Wait(1f);
        }
    }
}
