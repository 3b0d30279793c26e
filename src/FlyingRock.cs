/*
 * Fades the rock as it rises: alpha is 1 − (y − ZeroY), which is 0.75 at 0.25 above ZeroY. Once
 * the rock is more than one unit above ZeroY, it drops 15 units.
 */
using UnityEngine;

public class FlyingRock : MonoBehaviour {
	public Color tintColor;
	public float ZeroY;
	Material mat;
	void Start () {
		mat = GetComponent<Renderer> ().material;
	}
	
	// Update is called once per frame
	void Update () {
		tintColor.a = 1 - (transform.position.y - ZeroY);
		mat.SetColor ("_Color", new Color (
			tintColor.r, 
			tintColor.g,
			tintColor.b,
			1-(transform.position.y - ZeroY)
		));
		if (1-(transform.position.y - ZeroY) < 0f)
			transform.position = new Vector3 (
				transform.position.x,
				transform.position.y - 15,
				transform.position.z
			);
	}
}
