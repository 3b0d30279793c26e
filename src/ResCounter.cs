/*
 * Shows the current screen resolution, for example 1920x1080, in this object's Text each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResCounter : MonoBehaviour
{
	Text t;
	void Update ()
	{
		if (t == null) {
			t = GetComponent<Text> ();
		}
		t.text = Screen.width + "x" + Screen.height;
	}
}
