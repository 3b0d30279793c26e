/*
 * Shows how much premium time is left, counting down while enabled, and colors UIElems as enabled
 * or disabled. The remaining time is held in an ObscuredDouble, read on enable and then reduced by
 * IOTime's unscaled delta each frame. The text is redrawn at most once per second, and the panel
 * switches to EXPIRED when the time reaches 0.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class UIPremiumPanel : MonoBehaviour
{
    public Text timerText;
    public Graphic[] UIElems;
    public Color enabledColor;
    public Color disabledColor;
    float lastTime;


    private ObscuredDouble premiumTimeLeft = 0;

    private void OnEnable()
    {
        premiumTimeLeft = Helper.GetPremiumTime();
        
        if (premiumTimeLeft > 0) {
            foreach (Graphic elem in UIElems) {
                elem.color = enabledColor;
            }

            timerText.text = UnparseTime(premiumTimeLeft);
        } else {
            foreach (Graphic elem in UIElems)
            {
                elem.color = disabledColor;
            }

            timerText.text = "EXPIRED";
        }
    }

    string UnparseTime(double time) {
        // For example, 90061 seconds gives "1d : 1h : 1m : 1s".
        TimeSpan ts = TimeSpan.FromSeconds(time);

        var parsedTime = ts.Days + "d : " + ts.Hours + "h : " + ts.Minutes + "m : " + ts.Seconds + "s";

        return parsedTime;
    }

    private void Update()
    {

        if (premiumTimeLeft <= 0)
        {
            return;
        }

        premiumTimeLeft -= IOTime.unscaledDeltaTime;

        if (premiumTimeLeft <= 0)
        {
            foreach (Graphic elem in UIElems)
            {
                elem.color = disabledColor;
            }

            timerText.text = "EXPIRED";
        } else
        {
            // Limits redraws to one per second of unscaled time.
            if (IOTime.unscaledTime - lastTime < 1)
            {
                return;
            }

            timerText.text = UnparseTime(premiumTimeLeft);
        }

        lastTime = IOTime.unscaledTime;
    }
}
