/*
 * Bobs the object along direction by |sin(realtime * speed + delay)| and, when scale is not 1,
 * scales it toward scale by the same factor.
 */
using UnityEngine;

public class SinMove : MonoBehaviour
{
	public Vector3 direction;
	public float speed;
	public float scale = 1;
	public float delay;
	
	private Vector3 lastOffset;
	private Vector3 startScale;
	private Vector3 startLocalPosition;
	
	private void Start()
	{
		startScale = transform.localScale;
		startLocalPosition = transform.localPosition;
	}
	
	private void Update()
	{
		// Removing last frame's offset keeps any other movement of the transform instead of
		// overwriting it.
		Vector3 offset = transform.position - lastOffset;
		float coef = Mathf.Abs(Mathf.Sin(Time.realtimeSinceStartup * speed + delay));
		
		lastOffset = new Vector3(direction.x, direction.y, direction.z) * coef;
		transform.position = offset + lastOffset;
		
		if(scale != 1f)
			transform.localScale = startScale * Mathf.Lerp(1f, scale, coef);
	}
	
	private void OnDisable()
	{
		if(!gameObject.activeInHierarchy)
			return;
		
		transform.localScale = startScale;
		transform.localPosition = startLocalPosition;
	}
}
