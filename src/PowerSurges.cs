/*
 * Flickers a material's _Color each frame. A product of sines and cosines of scaled time, divided
 * by intence and shifted by offset, gives a brightness between 0 and 1. While random switching
 * leaves ison false, the color is at full brightness instead.
 */
using UnityEngine;

public class PowerSurges : MonoBehaviour
{
	public Material lightsMaterial;
	public Color lightsColor;
	public float speed = 1f;
	public float intence = 1f;
	public float surgesIntencity;
	public float offset;
	public float surgesFrequency;

	private float nextSwitchTime;

	private bool ison = true;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		float x = Time.time * speed;
		float r = Mathf.Sin (x) * Mathf.Cos (x * 1.268f) * Mathf.Sin (x * 6541.189f) * Mathf.Cos (x * 645.6527f);
		r *= 1f / intence;
		if (Time.time > nextSwitchTime) {
			// Turning off needs Random.value above 1 - surgesIntencity; after each switch the next
			// check waits up to 1/surgesFrequency seconds.
			if (Random.value > (ison ? 1f - surgesIntencity : surgesIntencity)) {
				ison = !ison;
				nextSwitchTime = Time.time + Random.value * (1f / surgesFrequency);
			}
		}
		r = Mathf.Clamp01 (r + offset);
		r = ison ? r : 1f;
		lightsMaterial.SetColor ("_Color", lightsColor * r);
	}
}
