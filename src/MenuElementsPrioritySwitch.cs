/*
 * Toggles between two menu pages: it activates the target page and, if the other page is active,
 * calls DeActivate on it so it animates out. Enabling the component always returns to the main
 * page.
 */
using UnityEngine;

public class MenuElementsPrioritySwitch : MonoBehaviour {

	public MainMenuVisualController mainPage;
	public MainMenuVisualController otherPage;

	bool onMainPage = true;

	void OnEnable(){
		if (!mainPage.gameObject.activeSelf) {
			mainPage.gameObject.SetActive (true);
		}
		if (otherPage.gameObject.activeSelf) {
			otherPage.DeActivate();
		}
		onMainPage = true;
	}

	public void Switch(){
		if (!onMainPage) {
			mainPage.gameObject.SetActive (true);
			if (otherPage.gameObject.activeSelf) {
				otherPage.DeActivate ();
			}
			onMainPage = true;
		} else {
			otherPage.gameObject.SetActive (true);
			if (mainPage.gameObject.activeSelf) {
				mainPage.DeActivate ();
			}
			onMainPage = false;
		}
	}
}
