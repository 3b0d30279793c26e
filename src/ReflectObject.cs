using UnityEngine;

public class ReflectObject : MonoBehaviour
{
	public Transform referenceObject;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Mirrors the reference across the plane y = 0.75. Height is negated, and the X and Z
		// rotations flip sign.
		transform.eulerAngles = new Vector3 (-referenceObject.eulerAngles.x, referenceObject.eulerAngles.y, -referenceObject.eulerAngles.z);
		transform.position = new Vector3 (referenceObject.position.x, -referenceObject.position.y + 1.5f, referenceObject.position.z);
	}
}
