/*
 * Sways an object around its starting pose using unscaled real time, so the motion continues when
 * Time.timeScale is 0. Position and rotation follow per-axis sines with random phases picked in
 * Start and amplitudes Move and Rotation. A push along the forward axis of trueOffset to the ninth
 * power is added, and trueOffset eases toward offset.
 */
using UnityEngine;

public class RandomMovRot : MonoBehaviour
{
	public float speedMultiplyer = 1f;
	public float offset = 2f;
	public Vector3 Rotation;
	public Vector3 Move;

	Vector3 mov;
	Vector3 rot;

	Vector3 origRot;
	Vector3 origPos;

	float trueOffset = 2f;

	float lastRealTime;

	// Use this for initialization
	void Start ()
	{
		mov = new Vector3 (Random.value - 0.5f, Random.value - 0.5f, Random.value - 0.5f);
		rot = new Vector3 (Random.value - 0.5f, Random.value - 0.5f, Random.value - 0.5f);

		origPos = transform.localPosition;
		origRot = transform.localEulerAngles;

		lastRealTime = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update ()
	{
		float deltaRealTime = Time.realtimeSinceStartup - lastRealTime;
		lastRealTime = Time.realtimeSinceStartup;

		Vector3 moveNow = new Vector3 (Move.x * Mathf.Sin (Time.realtimeSinceStartup + mov.x * 2), 
			                  Move.y * Mathf.Sin (Time.realtimeSinceStartup + mov.y * 2), 
			                  Move.z * Mathf.Sin (Time.realtimeSinceStartup + mov.z * 2));
		transform.localPosition = origPos + moveNow;
		// The ninth power makes the push steep: trueOffset 2 moves the object 512 units, while 1
		// moves it 1 unit.
		transform.position += transform.forward * Mathf.Pow (trueOffset, 9f);
		// trueOffset falls at 3 per second and rises at 2 per second, snapping to offset once
		// within 0.01.
		if (trueOffset - offset > 0.01) {
			trueOffset += -deltaRealTime * 3f;
		} else if (trueOffset - offset < -0.01) {
			trueOffset += deltaRealTime * 2f;
		} else {
			trueOffset = offset;
		}
		Vector3 rotateNow = new Vector3 (Rotation.x * Mathf.Sin (Time.realtimeSinceStartup + rot.x), 
			                    Rotation.y * Mathf.Sin (Time.realtimeSinceStartup + rot.y), 
			                    Rotation.z * Mathf.Sin (Time.realtimeSinceStartup + rot.z));
		transform.localEulerAngles = origRot + rotateNow;
	}
}
