/*
 * Raises pool steadily and spawns a Steam object at one randomly chosen position, frequency times
 * per second.
 */
using UnityEngine;

public class SteamEmitter : MonoBehaviour {

	public Transform[] positions;

	public float frequency = 1;

	public float scatter;

	public Transform pool;
	public float moveUpSpeed;

	float nextTime;

	void Start ()
	{
		
	}

	void Update ()
	{
		pool.position += new Vector3(0, moveUpSpeed*Time.deltaTime, 0);

		if(Time.time < nextTime)
			return;

		// A frequency of 2 gives one spawn every 0.5 seconds.
		nextTime = Time.time + 1/frequency;

		int r = Random.Range(0, positions.Length);

		// The horizontal offset is normalized and then scaled, so each puff lands on a circle of
		// radius scatter around the chosen point.
		PoolMaster.instance.SendSpawnObject("Steam", positions[r].position + new Vector3(Random.value*2-1, 0, Random.value*2-1).normalized*scatter, transform.forward, false);
	}
}
