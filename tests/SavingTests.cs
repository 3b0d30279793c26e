using CodeStage.AntiCheat.ObscuredTypes;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class SavingTests
{
    static readonly string[] Keys = { "PLAYER_MONEY", "PLAYER_NAME", "PLAYER_EXP", "PLAYER_LAST_EXP", "LAST_REWARD", "PREMIUM_START_TIME",
                                      "PREMIUM_EXPIRY_TIME", "SELECTED_HEAD", "SELECTED_BODY", "HEAD1", "PLAYER_STAT_DATA" };

    [Fact]
    public void SaveButtonUploadsTheDataAsItIsNowAndApplyingTheSaveRestoresEveryKey()
    {
        Menu.Load();
        PlayerPrefs.SetInt("PLAYER_MONEY", 300);
        ObscuredPrefs.SetFloat("PLAYER_EXP", 50);
        Host.Wait(3f);
        Menu.Tap();
        Host.Wait(2f);
        Host.Click("StatsButton"); // the statistics are read before the purchase
        Host.Wait(1f);
        Host.Click("StatsBackButton");
        Host.Wait(1f);
        Host.Click("CustomizeButton");
        Host.Click("NextHeadButton");
        Host.Click("BuyHeadButton");
        Host.Wait(1f);
        Host.Click("CustomizeBackButton");
        Host.Command("type NameField Zed");
        Host.Click("SaveButton");
        string[] saved = System.Array.ConvertAll(Keys, k => PlayerPrefs.GetString(k, "") + PlayerPrefs.GetInt(k) + PlayerPrefs.GetFloat(k));
        Assert.Equal(250, Helper.GetPlayerMoney()); // 300 + the level's 100 - 150
        Assert.Equal(150, SavingData.PlayerStatData.moneySpent);

        byte[] blob = PlayGamesService.SavedGames[GPGServices.SAVED_GAME_NAME];
        SavingData.ResetData(); // also uploads the empty data
        Assert.Equal(0, Helper.GetPlayerMoney());
        Assert.False(ObscuredPrefs.GetBool("HEAD1"));
        SavingData.FromByteArray(blob).ApplyThisData();
        Assert.Equal(saved, System.Array.ConvertAll(Keys, k => PlayerPrefs.GetString(k, "") + PlayerPrefs.GetInt(k) + PlayerPrefs.GetFloat(k)));
        Assert.Equal(150, SavingData.PlayerStatData.moneySpent);
    }
}
