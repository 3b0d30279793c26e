/*
 * Checks the menu's links to outside services through their recorded calls. AdTest's buttons show
 * an interstitial only after its delay and only when the plain video placement is ready. Rewarded
 * ads run their callback. The rate button appears on the fifth session until it is clicked, and
 * the achievements and leaderboards buttons open their screens.
 */
using System.Linq;
using Analytics;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ServicesTests
{
    // AdTest's immediate-mode buttons, at screen points (from the bottom left of a 1280x720 screen).
    const string Full = "tap 300 400", Rewarded = "tap 300 150";

    [Fact]
    public void InterstitialsWaitForTheirDelayAndRewardedAdsReportTheResult()
    {
        Advertisement.Reset();
        Menu.Open();
        // Right after the menu opens, the interstitial delay has not passed, so nothing is shown.
        Host.Command(Full);
        Assert.Empty(Advertisement.ShownPlacements);
        Host.Wait(60f);
        Advertisement.NotReady.Add("rewardedVideo"); // the full ad needs the plain video alone
        Host.Command(Full);
        // Only one of the two taps shows an ad, so the delay applies again after an interstitial
        // has been shown.
        Host.Command(Full);
        Assert.Equal(new[] { "video" }, Advertisement.ShownPlacements);
        Advertisement.NotReady.Clear();
        // The rewarded ad is shown at once and is not held back by the interstitial delay.
        Host.Command(Rewarded);
        Assert.Equal(new[] { "video", "rewardedVideo" }, Advertisement.ShownPlacements);
        // Analytics records each ad start as "full" or "rewarded".
        Assert.Equal(new[] { "full", "rewarded" }, AnalyticsService.Events.Where(e => e.category == "ad_start").TakeLast(2).Select(e => e.name));

        bool rewarded = false;
        CyneVik.Ads.AdManager.Instance.ShowRewarded(() => rewarded = true);
        // The callback has already run by the time ShowRewarded returns.
        Assert.True(rewarded);
    }

    [Fact]
    public void RateUsShowsFromTheFifthSessionUntilClicked()
    {
        string prefs = Play.NewPrefsFile();
        // Each pass is a new menu opening on the same prefs file, so the session count carries
        // across the quits.
        for (int session = 1; session <= 6; session++)
        {
            Menu.Open(prefs);
            // The button shows on session 5 only; on session 6 the saved click keeps it hidden.
            Assert.Equal(session == 5, Menu.Shown("RateUsButton"));
            if (session == 5)
            {
                Host.Click("RateUsButton");
                Assert.Contains("market://details?id=com.example.arena", Application.openedUrls);
                Assert.Equal(1, PlayerPrefs.GetInt("RateusClicked"));
            }
            Application.Quit();
        }
    }

    [Fact]
    public void AchievementsAndLeaderboardsButtonsShowTheirScreens()
    {
        Menu.Open();
        // Taking the counts first keeps the check independent of screens shown earlier.
        int achievements = PlayGamesService.AchievementsUIShownCount, leaderboards = PlayGamesService.LeaderboardsUIShownCount;
        Host.Click("AchievementsButton");
        Host.Click("LeaderboardsButton");
        Assert.Equal(achievements + 1, PlayGamesService.AchievementsUIShownCount);
        Assert.Equal(leaderboards + 1, PlayGamesService.LeaderboardsUIShownCount);
    }
}
