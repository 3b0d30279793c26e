/*
 * Wobbles the rotation around its start angles. Each axis adds two sines at different rates,
 * phased by world position so objects in different places move out of step, for up to ±2 × effect
 * degrees.
 */
using UnityEngine;

public class SinRot : MonoBehaviour
{
	public Vector3 effect = new Vector3(1, 1, 1);
	public float speed = 1;
	
	private Vector3 originalRotation;
	
	private void Start()
	{
		originalRotation = transform.eulerAngles;
	}
	
	private void Update()
	{
		Vector3 offset = new Vector3();
		offset.x = (Mathf.Sin(Time.time * speed + transform.position.x) + Mathf.Sin(Time.time * speed * 1.2564f + transform.position.x)) * effect.x;
		offset.y = (Mathf.Sin(Time.time * speed + transform.position.y) + Mathf.Sin(Time.time * speed * 1.8921f + transform.position.y)) * effect.y;
		offset.z = (Mathf.Sin(Time.time * speed + transform.position.z) + Mathf.Sin(Time.time * speed * 1.4894f + transform.position.z)) * effect.z;
		
		transform.eulerAngles = originalRotation + offset;
	}
}
