using UnityEngine;

public class LightRing : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// The int overload of Random.Range excludes the max, so the tilt is -15 to 14 degrees.
		transform.localEulerAngles = new Vector3(Random.Range(-15,15), 90, 0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
