using UnityEngine;

public class QuadDamageRingsYMover : MonoBehaviour
{
	float orig;
	public float speed = 1f;
	public float aplitudeMultiplyer = 1f;

	// Use this for initialization
	void Start ()
	{
		orig = transform.localPosition.y;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Bobs by ±0.25 * aplitudeMultiplyer around the start height. Putting orig in the phase
		// puts rings at different heights out of step.
		transform.localPosition = new Vector3 (transform.localPosition.x, Mathf.Sin ((Time.time * speed + orig) * 8f) * 0.25f * aplitudeMultiplyer + orig, transform.localPosition.z);
	}
}
