/*
 * Hides a menu page by swapping every child slide element and then deactivating the object 0.6
 * real seconds later. A second DeActivate inside that window stops all coroutines on this
 * component and clears the window. Calls made before the first Update after enabling are ignored.
 */
using UnityEngine;

public class MainMenuVisualController : MonoBehaviour {

	float nextInvokeTime;

	UiStarterSlide[] buttons;

	bool justEnable;

	void OnEnable () {
		justEnable = true;
	}

	void Start () {
		buttons = GetComponentsInChildren<UiStarterSlide> ();
	}

	public void DeActivate(){
		if (!justEnable) {
			if (buttons == null || buttons.Length == 0) {
				buttons = GetComponentsInChildren<UiStarterSlide> (true);
			}
			foreach (UiStarterSlide butt in buttons) {
				butt.Swap ();
			}

			if (gameObject.activeInHierarchy) {
				if (nextInvokeTime < Time.realtimeSinceStartup) {
					this.InvokeUnscaled (TrueDeActivate, 0.6f);
					nextInvokeTime = Time.realtimeSinceStartup + 0.6f;
				} else {
					StopAllCoroutines ();
					nextInvokeTime = 0;
				}
			}
		}
	}

	void Update () {
		justEnable = false;
	}

	void TrueDeActivate(){
		gameObject.SetActive (false);
	}
}
