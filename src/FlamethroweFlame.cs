/*
 * On the first Update after enabling, this spawns a pooled flame that faces the camera. Each frame
 * it then keeps the flame on this object, turned toward the camera, and eases its scale up to a
 * random end size. When disabled it gives the flame back its original scale, so a reused flame
 * starts at normal size.
 */
using UnityEngine;

public class FlamethroweFlame : MonoBehaviour {

	Transform flame;
	bool enabledOnThisFrame;
	Vector3 originalScale;

	float scale = 1;
	float endSize = 1;

	void OnEnable()
	{
		enabledOnThisFrame = true;
	}

	void Update () {
		if (enabledOnThisFrame)
		{
			flame = PoolMaster.instance.SendSpawnObject("FlamethroweFlame", transform.position, Camera.main.transform.eulerAngles).transform;
			// The scale starts between 0.375 and 0.5, which is 0.5 times a value from 0.75 to 1.
			scale = 0.5f * (1 + Random.value * -0.5f * 0.5f);
			enabledOnThisFrame = false;
			transform.position = transform.position;
			originalScale = flame.localScale;
			endSize = 1 - Random.value * 0.25f;
		}
			
		if (flame != null)
		{
			flame.position = transform.position;
			flame.eulerAngles = Camera.main.transform.eulerAngles;

			// Each frame covers 6·dt of the gap to full size, which is about 10% at 60 fps.
			scale += (1 - scale) * Time.deltaTime * 6;
			scale = scale > 1 ? 1 : scale;
			flame.localScale = originalScale * scale * endSize;
		}

		if (!flame.gameObject.activeSelf)
			flame.localScale = originalScale;
	}

	void OnDisable()
	{
		if (flame != null)
			flame.localScale = originalScale;
	}
}
