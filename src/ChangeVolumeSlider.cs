using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stores music or SFX volume in PlayerPrefs and sends it to Wwise as an RTPC value.
/// </summary>
public class ChangeVolumeSlider : MonoBehaviour
{
    public enum Types
    {
        MUSIC, SFX
    }

    public ChangeVolumeSlider.Types type;
    string property;
    Slider slider;
    float volume;

    // Use this for initialization
    void Start()
    {
        // The key doubles as the PlayerPrefs key and the RTPC name.
        switch (type)
        {
            case Types.MUSIC:
                property = "musicVol";
                break;
            case Types.SFX:
                property = "sfxVol";
                break;
        }

        if (slider == null)
            slider = GetComponent<Slider>();
        // Defaults to 75 when nothing is saved.
        volume = PlayerPrefs.GetFloat(property, 75);
        slider.value = volume;
    }

    public void ChangeVolume()
    {
        // This can run from the slider's change event before Start, so the slider and key are
        // fetched on demand.
        if (slider == null)
            slider = GetComponent<Slider>();
        if (property == null)
            property = type == Types.MUSIC ? "musicVol" : "sfxVol";

        AkSoundEngine.SetRTPCValue(property, slider.value);
        PlayerPrefs.SetFloat(property, slider.value);
    }
}
