/*
 * Draws three full-width test buttons that send banner, full and rewarded requests to
 * AdManager.Instance and log which callback fired.
 */
using UnityEngine;

namespace CyneVik
{
	namespace Ads
	{
		public class AdTest : MonoBehaviour
		{
			void OnGUI ()
			{
				// Rects are in pixels from the top left, so the buttons start at y 50, 250 and 500
				// and keep a 50-pixel margin on each side.
				if (GUI.Button (new Rect (50, 50, Screen.width - 100, 200), "Banner")) {
					AdManager.Instance.ShowBanner ();
				}

				if (GUI.Button (new Rect (50, 250, Screen.width - 100, 200), "Full")) {
					AdManager.Instance.ShowFull (OnFullFinished, OnFullCanceled);
				}

				if (GUI.Button (new Rect (50, 500, Screen.width - 100, 200), "FulRewarded")) {
					AdManager.Instance.ShowRewarded (OnRewardFinished, OnRewardCanceled);
				}
			}

			private static void OnFullFinished ()
			{
				Debug.Log ("full - onFinished");
			}

			private static void OnFullCanceled ()
			{
				Debug.Log ("full - on Canceled");
			}

			private static void OnRewardFinished ()
			{
				Debug.Log ("reward - onFinished");
			}

			private static void OnRewardCanceled ()
			{
				Debug.Log ("reward - on Canceled");
			}



		}
	}
}
