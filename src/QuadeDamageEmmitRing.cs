/*
 * Animates one emitted ring in cycles. Each cycle restarts at the parent's origin with a random
 * height, direction, lifetime and scale, then the ring drifts outward while spinning and its
 * material's _Mod follows the cycle's progress.
 */
using UnityEngine;

public class QuadeDamageEmmitRing : MonoBehaviour
{
	[HideInInspector]
	public
	float value;
	public float moveSpeed = 1f;
	public float rotationSpeed = 1f;
	public float scaleScatter = 0.5f;
	public float fxSpeed = 1f;
	public bool moving = true;

	float rnd;
	Vector3 pos;
	Vector3 dir;

	Material mat;

	// Use this for initialization
	void Start ()
	{
		mat = GetComponentInChildren<Renderer> ().material;
	}

	// Update is called once per frame
	void LateUpdate ()
	{
		// A cycle ends once value reaches 0.5 plus a random 0 to 1; with moving false the ring
		// keeps drifting without restarting.
		if (value >= 0.5f + rnd && moving) {
			value = 0f;
		}
		// Exact zero is reached only after the reset above, at start, or when QuadDamageFX writes
		// 0.
		if (value == 0f) {
			transform.localPosition = Vector3.zero;
			pos = transform.position;
			pos.y += Random.value;
			dir = (new Vector3 (Random.value * 2f - 1f, 0f, Random.value * 2f - 1f)).normalized;
			rnd = Random.value;
			transform.localScale = Vector3.one * (1f + (Random.value * 2f - 1f) * scaleScatter);
		}
		pos += dir * moveSpeed * Time.deltaTime;
		transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y + rotationSpeed * Time.deltaTime, transform.eulerAngles.z);

		// Example: value 0 gives 1 - |2 - 1| = 0 and value 0.5 gives 1 - |0.25 - 1| = 0.25.
		float mod = 1f - Mathf.Abs (Mathf.Pow (1f - value, 3f) * 2f - 1f);
		mat.SetFloat ("_Mod", mod);
		transform.position = pos;
		value += Time.deltaTime * fxSpeed;
	}
}
