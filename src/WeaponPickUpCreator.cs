/*
 * Captures a 30-frame turntable of stage, once at start and again whenever action is set, turning
 * it 12 degrees per frame and saving numbered screenshots.
 */
using UnityEngine;

public class WeaponPickUpCreator : MonoBehaviour {

	public bool action;
	public Transform stage;
	private int frame;
	public string imageName;
	// Use this for initialization
	void Start () {
		if (string.IsNullOrEmpty(imageName)) {
			imageName = Random.value.ToString();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (action) {
			frame = 0;
		}
		action = false;
		if (frame < 30) {
			stage.eulerAngles += new Vector3(0,12,0);
			frame ++;
			Application.CaptureScreenshot (imageName+"_"+frame.ToString ()+".png");
		}
	}
}
