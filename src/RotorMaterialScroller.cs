/*
 * Scrolls the material's main texture sideways and keeps the offset between 0 and 1 by subtracting
 * its floor, so speed 0.5 at 3 s gives 1.5 - 1 = 0.5.
 */
using UnityEngine;

public class RotorMaterialScroller : MonoBehaviour
{
	public Material mat;
	public float speed = 1f;

	void Update ()
	{
		mat.SetTextureOffset ("_MainTex", new Vector2 (Time.time * speed - Mathf.Floor (Time.time * speed), 0f));
	}
}
