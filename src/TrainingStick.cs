/*
 * Animates a training hint where the stick image moves around a center along two phase-shifted
 * sine waves and fades with the parent image's alpha. At each low point of the y wave it jumps to
 * the next of four centers.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrainingStick : MonoBehaviour {

	public Image stick;
	private Color parentColorAtStart;
	private Vector3 sticPositionAtStart;
	private Vector3 sticPositionOriginal;
	private float rnd;
	public float speed = 0.01f;
	public float pathSize = 45;
	/// <summary>
	/// Set once the wave leaves its trough, so each trough moves the stick only once.
	/// </summary>
	private bool randomize;
	private int stage;

	// Use this for initialization
	void Awake () {
		if (transform.parent.GetComponent<Image>()) {
			parentColorAtStart = transform.parent.GetComponent<Image>().color;
		}
		sticPositionAtStart = stick.transform.position;
		sticPositionOriginal = sticPositionAtStart;
		rnd = Random.value;
	}
	
	// Update is called once per frame
	void Update () {
	
		float value = Time.realtimeSinceStartup*speed;
		Vector3 pos = sticPositionOriginal;
		// rnd*2-1 and (1-rnd)*2-1 are opposite offsets in -1..1, so with rnd 0.75 the path is
		// shifted by +0.5 pathSize on x and -0.5 pathSize on y.
		pos.x += (Mathf.Sin(value*360)+rnd*2-1)*pathSize;
		pos.y += (Mathf.Sin((value+0.275f)*360)+(1-rnd)*2-1)*pathSize;
		stick.transform.position = pos;

		// Reuses the y wave, shifted into 0..2; below 0.05 the y offset is at its lowest.
		value = Mathf.Sin((value+0.275f)*360)+1;
		if(value < 0.05f) {
			if(randomize) {
				stage ++;
				// stage cycles 0,1,2,3, which is the start center, then left, right and below,
				// each pathSize*3 away.
				if(stage > 3) {
					stage = 0;
				}
				Vector3 tempPos = Vector3.zero;
				if(stage == 1) {
					tempPos = new Vector3(-1,0,0);
				} else if(stage == 2) {
					tempPos = new Vector3(1,0,0);
				} else if(stage == 3) {
					tempPos = new Vector3(0,-1,0);
				}
				tempPos *= pathSize*3;
				stick.transform.position = sticPositionAtStart+tempPos;
				transform.position = sticPositionAtStart+tempPos;
				// Moving the base lets the sine path continue around the new center on the next
				// frame.
				sticPositionOriginal = sticPositionAtStart+tempPos;
				rnd = Random.value;
				randomize = false;
			}
		} else {
			randomize = true;
		}
		// Squaring gives 0..4 and keeps alpha near zero around the trough, so the jump is barely
		// visible.
		value *= value;

		// Without a parent Image, both images keep their colors.
		if (transform.parent.GetComponent<Image>()) {
			Color newColor = GetComponent<Image>().color;
			newColor.a = transform.parent.GetComponent<Image>().color.a*value;
			GetComponent<Image>().color = newColor;
			
			newColor = stick.color;
			newColor.a = transform.parent.GetComponent<Image>().color.a*value;
			stick.color = newColor;
		}
	
	}
}
