/*
 * Drives the menu scene to check the rank system: experience saved in ObscuredPrefs becomes a
 * level through thresholds of 0, 40, 120, 240 exp and on. Each level reached since the last visit
 * pays its reward once, sends one tracker event and one analytics event, and moves the saved last
 * experience and last level on. The level label counts up from the last level shown to the current
 * one over a few seconds. Three of the scenarios quit and reopen the same prefs file, so paid
 * rewards and the shown level are checked to persist without repeating.
 */
using System.Linq;
using Analytics;
using CodeStage.AntiCheat.ObscuredTypes;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class RanksTests
{
    [Fact]
    public void LevelsReachedSinceTheLastVisitPayTheirRewardsOnceAndTheBarCountsUpToTheLevel()
    {
        // Reset empties SentEvents, so the later check sees only the events of this run.
        Click4OfferEventTracker.Reset();
        string prefs = Menu.Load();
        ObscuredPrefs.SetFloat("PLAYER_EXP", 130); // levels: 0, 40, 120, 240 exp...
        Host.Wait(3f);
        Menu.Tap();
        Host.Wait(2f);
        // Two levels are crossed, index 1 at 40 exp and index 2 at 120 exp; their rewards of 100
        // and 200 add to 300, and LAST_REWARD records index 2.
        Assert.Equal(300, Helper.GetPlayerMoney()); // 100 + 200
        Assert.Equal(2, ObscuredPrefs.GetInt("LAST_REWARD"));
        Assert.Equal(130, ObscuredPrefs.GetFloat("PLAYER_LAST_EXP"));
        Assert.Equal(new[] { "Level1", "Level2" }, Click4OfferEventTracker.SentEvents);
        // The analytics event carries the zero-based level index, 2, while the label shows each
        // level one higher.
        Assert.Contains(AnalyticsService.Events, e => e.name == "Level Reached" && (int)e.data["Level"] == 2 && (int)e.data["Reward"] == 200);
        Assert.Equal("LANCE CORPORAL", Menu.Text("Rank"));
        // Before the count-up runs, the label still shows the level of the last visit, index 0,
        // displayed as LEVEL 1.
        Assert.Equal("LEVEL 1", Menu.Text("Level"));
        Host.Wait(4f);
        // After the count-up, the label reaches index 2, and the progress text pairs the current
        // exp with the start of the next level.
        Assert.Equal("LEVEL 3", Menu.Text("Level"));
        Assert.Equal("130XP / 240XP", Menu.Text("LevelProgress"));
        Host.Click("SettingsButton");
        Host.Wait(1f);
        Host.Click("SettingsBackButton");
        Host.Wait(2f);
        // Coming back from the settings page must not replay the count-up from LEVEL 1.
        Assert.Equal("LEVEL 3", Menu.Text("Level")); // the paid reward moved the last level on
        Assert.True(PlayGamesService.IsAchievementUnlocked("ACHIEVEMENT_ID_PLACEHOLDER_1")); // the menu signed in: no button tapped
        Application.Quit();

        // Reopening the same prefs file checks that neither the rewards nor the tracker events are
        // issued a second time.
        Menu.Open(prefs);
        Assert.Equal(300, Helper.GetPlayerMoney());
        Assert.Equal(2, Click4OfferEventTracker.SentEvents.Count);
        Assert.Equal("LEVEL 3", Menu.Text("Level"));
    }

    [Fact]
    public void TheLastLevelAndProgressFollowTheLastExperienceAsItChanges()
    {
        Menu.Load();
        RanksMaster ranks = RanksMaster.instance;
        ObscuredPrefs.SetFloat("PLAYER_EXP", 130); // levels: 0, 40, 120, 240 exp...
        ObscuredPrefs.SetFloat("PLAYER_LAST_EXP", 60);
        // PlayerLevel comes from PLAYER_EXP alone: 130 is past the 120 threshold, so the index is
        // 2.
        Assert.Equal(2, ranks.PlayerLevel);
        Assert.Equal(0.25f, ranks.LevelLastProgress); // 60 is a quarter of the way from 40 to 120
        ranks.GetReward(); // the last exp becomes 130
        // Progress is now measured from 120 to 240: (130 - 120) / 120 is about 0.0833, compared to
        // four decimal places.
        Assert.Equal(10f / 120, ranks.LevelLastProgress, 4);
        ObscuredPrefs.SetFloat("PLAYER_EXP", 300); // as a loaded saved game sets both
        ObscuredPrefs.SetFloat("PLAYER_LAST_EXP", 250);
        Assert.Equal(3, ranks.PlayerLevel);
        // PlayerLastLevel follows the new PLAYER_LAST_EXP at once, with no GetReward call in
        // between.
        Assert.Equal(3, ranks.PlayerLastLevel);
    }

    [Fact]
    public void ExperiencePastTheTopRankSettlesOnTheTopLevel()
    {
        string prefs = Menu.Load();
        ObscuredPrefs.SetFloat("PLAYER_EXP", 10000); // the top level, 22, starts at 9240
        Host.Wait(3f);
        Menu.Tap();
        // The long wait lets the label count up through every level from LEVEL 1 to the top one.
        Host.Wait(60f);
        Assert.Equal("LEVEL 22", Menu.Text("Level"));
        // A further wait checks that the label does not step past the top level.
        Host.Wait(5f);
        Assert.Equal("LEVEL 22", Menu.Text("Level"));
        ObscuredPrefs.SetFloat("PLAYER_EXP", 10500);
        Application.Quit();

        Menu.Open(prefs);
        Host.Wait(5f);
        Assert.Equal("LEVEL 22", Menu.Text("Level"));
        // With no next threshold, the progress text uses the top level's own start, 9240, as its
        // target, so the current exp can exceed it.
        Assert.Equal("10500XP / 9240XP", Menu.Text("LevelProgress"));
    }

    [Fact]
    public void ExperienceEndingOrStartingOnAThresholdShowsThatLevel()
    {
        string prefs = Menu.Load();
        ObscuredPrefs.SetFloat("PLAYER_EXP", 120); // level 3 starts at 120
        Host.Wait(3f);
        Menu.Tap();
        // Exactly 120 counts as reaching index 2, so the label stops on LEVEL 3 rather than LEVEL
        // 2.
        Host.Wait(6f);
        Assert.Equal("LEVEL 3", Menu.Text("Level"));
        Assert.Equal("120XP / 240XP", Menu.Text("LevelProgress"));
        // The next session starts with its last exp on the threshold and its current exp inside
        // the same level.
        ObscuredPrefs.SetFloat("PLAYER_EXP", 150);
        Application.Quit();

        Menu.Open(prefs);
        Host.Wait(4f);
        Assert.Equal("LEVEL 3", Menu.Text("Level"));
        Assert.Equal("150XP / 240XP", Menu.Text("LevelProgress"));
    }
}
