/*
 * Glides the camera object toward the menu or customization position, starting at the menu view.
 * Each switch stops the move in progress first. The coroutine steps every 0.02 real seconds,
 * covers a fraction of the remaining gap scaled by speed, and snaps into place within 0.001.
 */
using UnityEngine;
using System.Collections;

public class MenuCamera : MonoBehaviour {


	public Transform mainTransform;
	public Transform customTransform;

	Camera cam;

	public float speed = 10;

	// Use this for initialization
	void Start () {
		cam = Camera.main;
		SwitchToMenuView ();
	}

	public void SwitchToMenuView () {
		StopAllCoroutines ();
		StartCoroutine (MoveCor (mainTransform.position));
	}

	public void SwitchToCustomView () {
		StopAllCoroutines ();
		StartCoroutine (MoveCor (customTransform.position));
	}

	IEnumerator MoveCor(Vector3 destPos){

		while ((transform.position - destPos).magnitude > 0.001f) {
			yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(0.02f));
			transform.position += (destPos - transform.position) * IOTime.unscaledDeltaTime * speed;
		}
		transform.position = destPos;
	}
}
