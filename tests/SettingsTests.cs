/*
 * Checks that the settings sliders start at 75, that each volume goes both to the sound engine as
 * an RTPC and to PlayerPrefs, and that the typed player name and the slider values return in the
 * next session on the same prefs file.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void VolumesStartAt75AndAreSentAndKeptAndTheNameIsKept()
    {
        AkSoundEngine.Reset();
        string prefs = Menu.Open();
        Host.Click("SettingsButton");
        Assert.Equal(75, GameObject.Find("MusicSlider").GetComponent<Slider>().value);
        // sfxVol reaches the engine without any move of its slider, so the default is sent on its
        // own.
        Assert.Equal(75, AkSoundEngine.RtpcValues["sfxVol"]);
        Host.Command("slide MusicSlider 30");
        Assert.Equal(30, AkSoundEngine.RtpcValues["musicVol"]);
        Assert.Equal(30, PlayerPrefs.GetFloat("musicVol"));
        Host.Click("SettingsBackButton");
        Host.Command("type NameField Zed");
        Assert.Equal("Zed", PlayerPrefs.GetString("PLAYER_NAME"));
        Application.Quit();

        Menu.Open(prefs);
        Assert.Equal("Zed", GameObject.Find("NameField").GetComponent<InputField>().text);
        Host.Click("SettingsButton");
        Assert.Equal(30, GameObject.Find("MusicSlider").GetComponent<Slider>().value);
    }
}
