/*
 * Drifts an object along its right axis while its roll eases toward random targets near angle, and
 * sends it back to a random start point once it crosses the local x = z line.
 */
using UnityEngine;

public class Sparkle : MonoBehaviour {

	public float speed, rotSpeed, angle;
	float trueAngle;
	float nextAngle;
	public float scatter;
	float lastTime;
	float nextTime;

	void Start ()
	{
		ChangeAngle();
		ReStart();
	}
	
	void Update ()
	{
		// Each frame closes a fraction deltaTime*rotSpeed of the gap; within 3 degrees of the
		// target, a new target of angle plus or minus scatter/2 is picked.
		trueAngle += (nextAngle-trueAngle)*Time.deltaTime*rotSpeed;

		if(Mathf.Abs(nextAngle-trueAngle)<3)
		{
			ChangeAngle();
		}

		transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, trueAngle + angle);
		transform.position = transform.position + transform.right*speed*Time.deltaTime;

		if(transform.localPosition.x > transform.localPosition.z)
		{
			ReStart();
		}
	}

	void ReStart ()
	{
		// A random factor of 0.5 gives a scale of 10, which puts x between -15 and -10 and z at
		// 10, so x always starts below z.
		transform.localPosition = new Vector3(-1 - Random.value*0.5f, Random.value, 1)*(0.75f*Random.value+0.25f)*20;
	}

	void ChangeAngle ()
	{
		nextAngle = angle + scatter*(Random.value-0.5f);
	}


}
