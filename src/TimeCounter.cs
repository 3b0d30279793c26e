using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Announces the last minute, thirty and ten seconds once each. waitEvent holds the next mark to
/// wait for.
/// </summary>
public class TimeCounter : MonoBehaviour {

	private Text timerText;
	private int waitEvent = 60;

	void Awake () {
		timerText = GetComponent<Text>();
		timerText.text = "--:--";
	}

	void Update () {
		if (GamemodeManager.CurrentGamemode == null || 
		    GamemodeManager.CurrentGamemode.state != GamemodeBase.GameStates.PLAY) {
			timerText.text = "--:--";
			return;
		}
		// Skips marks already passed when the remaining time starts below a minute (a short round,
		// or a late join). For example, 45 gives waitEvent 30, so the one-minute call is never waited for.
		if (waitEvent == 60 && GamemodeManager.CurrentGamemode.GetRemainingTime() < 60.0f) {
			if (GamemodeManager.CurrentGamemode.GetRemainingTime() < 30.0f) {
				waitEvent = 10;
			} else {
				waitEvent = 30;
			}
		}

		TimeSpan time = TimeSpan.FromSeconds (GamemodeManager.CurrentGamemode.GetRemainingTime());
		// Assigns only when the shown text changes, so Text is not rebuilt every frame.
		if (timerText.text != time.Minutes.ToString ("00") + ":" + time.Seconds.ToString ("00")) {
			timerText.text = time.Minutes.ToString ("00") + ":" + time.Seconds.ToString ("00");
		}

		// The cast truncates, so 60.9 seconds counts as 60. Each case moves waitEvent on, so each
		// call fires once.
		if ((int)time.TotalSeconds == waitEvent) {
			//Announce
			switch((int)time.TotalSeconds) {
			case 60:
				waitEvent = 30;
				AnnounceMaster.instance.AddAnnounce("oneMinuteLeft");
				break;
			case 30:
				waitEvent = 10;
				AnnounceMaster.instance.AddAnnounce("thirtySecLeft");
				break;
			case 10:
				waitEvent = 100;
				AnnounceMaster.instance.AddAnnounce("tenSecLeft");
				break;
			}
		}
	
	}
}
