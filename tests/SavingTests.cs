/*
 * Checks the cloud save round trip. The save button uploads the current value of every key in
 * Keys. A later session on the same device keeps its local values even where they differ from the
 * upload, and a device without a prefs file loads the upload once the menu signs in. Each key is
 * read as a string, an int and a float together, so one comparison covers values of any of the
 * three types.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.IO;
using UnityEngine;
using Xunit;

public class SavingTests
{
    /// <summary>
    /// The prefs keys a save must carry, including the statistics bytes.
    /// </summary>
    static readonly string[] Keys = { "PLAYER_MONEY", "PLAYER_NAME", "PLAYER_EXP", "PLAYER_LAST_EXP", "LAST_REWARD", "PREMIUM_START_TIME",
                                      "PREMIUM_EXPIRY_TIME", "SELECTED_HEAD", "SELECTED_BODY", "HEAD1", "PLAYER_STAT_DATA" };

    [Fact]
    public void SaveButtonUploadsTheDataAsItIsNowAndANewDeviceLoadsItWhileThisOneKeepsItsOwn()
    {
        string prefs = Menu.Load();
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
        // The name is typed just before saving, to show that the upload takes the field's current
        // value.
        Host.Command("type NameField Zed");
        Host.Click("SaveButton");
        // The snapshot is taken right after the click, before money is changed again below.
        string[] saved = System.Array.ConvertAll(Keys, k => PlayerPrefs.GetString(k, "") + PlayerPrefs.GetInt(k) + PlayerPrefs.GetFloat(k));
        Assert.Equal(250, Helper.GetPlayerMoney()); // 300 + the level's 100 - 150
        Assert.Equal(150, SavingData.PlayerStatData.moneySpent);

        // Money changed after the save shows that the next session keeps its local value instead
        // of loading the upload.
        PlayerPrefs.SetInt("PLAYER_MONEY", 999);
        Application.Quit();

        Menu.Open(prefs); // this device has played on since the save
        Assert.Equal(999, Helper.GetPlayerMoney());
        Application.Quit();

        File.Delete(prefs); // a new device on the same account: the menu's GPGServices signs in and loads the save
        Menu.Open(prefs);
        // Every key, including the bought head and the typed name, matches the snapshot.
        Assert.Equal(saved, System.Array.ConvertAll(Keys, k => PlayerPrefs.GetString(k, "") + PlayerPrefs.GetInt(k) + PlayerPrefs.GetFloat(k)));
        Assert.Equal(150, SavingData.PlayerStatData.moneySpent);
    }
}
