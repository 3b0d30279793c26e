/*
 * Drives a networked patrol robot along waypoints taken from another Photon object. The Init RPC
 * takes that object's Waypoint children, sorts them by waypointID, detaches them and starts the
 * patrol from the first one. Only the master client, or an offline game, steers the NavMeshAgent.
 * Other clients stop their agent and receive curWP, waitTimer, dead and patrolling through
 * OnPhotonSerializeView. Explode spawns pooled explosions and sends the robot back to its first
 * waypoint.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;

public class Robot : Photon.PunBehaviour, IPunObservable
{
	public float expRadius = 5f;
	public float expDamage = 50f;
	public bool bigExplosion;

	NavMeshAgent agent;
	Waypoint[] waypoints;
	int curWP;
	float waitTimer;

	bool dead;
	bool patrolling;
	bool init;

	void Update ()
	{
		if (!init) {
			return;
		}
		UpdatePatrol ();
	}

	[PunRPC]
	public void Init (int parentID)
	{
		init = true;
		agent = GetComponent<NavMeshAgent> ();
		// Waypoints are parented under the robot so GetComponentsInChildren can collect them, then
		// detached below so they stay put while it moves.
		foreach (var r in PhotonView.Find(parentID).gameObject.GetComponentsInChildren<Waypoint> ()) {
			r.transform.SetParent (transform);
		}
		waypoints = GetComponentsInChildren<Waypoint> ();
		// Exchange sort by ascending waypointID, so IDs 3, 1, 2 become 1, 2, 3; StartPatrol needs
		// at least one waypoint.
		for (int i = 0; i < waypoints.Length; i++) {
			for (int j = i + 1; j < waypoints.Length; j++) {
				if (waypoints [i].waypointID > waypoints [j].waypointID) {
					Waypoint temp = waypoints [i];
					waypoints [i] = waypoints [j];
					waypoints [j] = temp;
				}
			}
		}
		foreach (var r in waypoints) {
			r.transform.SetParent (null);
		}
		StartPatrol ();
	}

	void StartPatrol ()
	{
		curWP = 0;
		// The robot is placed on the first waypoint directly instead of walking there.
		transform.position = waypoints [curWP].transform.position;
		transform.rotation = waypoints [curWP].transform.rotation;
		agent.SetDestination (waypoints [curWP].transform.position);
		dead = false;
		patrolling = true;
	}

	void UpdatePatrol ()
	{
		if (!PhotonNetwork.isMasterClient && !PhotonNetwork.offlineMode) {
			if (agent.velocity.magnitude > 0f) {
				agent.Stop ();
			}
			return;
		}
		if (!patrolling) {
			StartPatrol ();
			return;
		}
		waitTimer -= Time.deltaTime;
		if (waitTimer > 0f) {
			return;
		}
		// An agent at rest, such as after a wait, gets its current target again and is resumed.
		if (agent.velocity.magnitude == 0f) {
			agent.SetDestination (waypoints [curWP].transform.position);
			agent.Resume ();
		}
		if (IsArrived ()) {
			// curWP advances right away even when a wait starts, so the robot heads for the next
			// point once the wait ends.
			if (waypoints [curWP].GetWaitTime () > 0f) {
				waitTimer = waypoints [curWP].GetWaitTime ();
				agent.Stop ();
			}
			curWP++;
			if (curWP >= waypoints.Length) {
				// After the last waypoint the robot jumps back to the first one.
				StartPatrol ();
			} else {
				agent.SetDestination (waypoints [curWP].transform.position);
			}
		}
	}

	IEnumerator BigExplosion ()
	{
		Vector3 pos = transform.position;
		PoolMaster.instance.SendSpawnObject ("Explosions", pos, Random.insideUnitSphere * 5f, false);
		yield return new WaitForSeconds (0.05f);
		PoolMaster.instance.SendSpawnObject ("Explosions", pos, 
			(Random.insideUnitSphere * 5f + new Vector3 (
				Random.value * 2f - 1f, 
				Random.value * 2f - 1f, 
				Random.value * 2f - 1f)) * 1.5f, false);
		yield return new WaitForSeconds (0.1f);
		PoolMaster.instance.SendSpawnObject ("Explosions", pos, 
			(Random.insideUnitSphere * 5f + new Vector3 (
				Random.value * 2f - 1f, 
				Random.value * 2f - 1f, 
				Random.value * 2f - 1f)) * 3f, false);
	}

	public void Explode ()
	{
		if (dead) {
			return;
		}
		dead = true;
		// Big explosions spawn three bursts, 0.05 s and then 0.1 s apart, with random offsets
		// scaled by 1, 1.5 and 3.
		if (bigExplosion) {
			StartCoroutine (BigExplosion ());
		} else {
			PoolMaster.instance.SendSpawnObject ("Explosions", transform.position, Random.insideUnitSphere, false);
		}
		StartPatrol ();
	}

	bool IsArrived ()
	{
		// Arrival allows 0.1 beyond stoppingDistance and is false while a path is still being
		// computed.
		return !agent.pathPending && agent.remainingDistance <= agent.stoppingDistance + 0.1f;
	}

	void IPunObservable.OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info)
	{
		// Reads must mirror these four writes in the same order and types.
		if (stream.isWriting) {
			stream.SendNext (curWP);
			stream.SendNext (waitTimer);
			stream.SendNext (dead);
			stream.SendNext (patrolling);
		} else {
			curWP = (int)stream.ReceiveNext ();
			waitTimer = (float)stream.ReceiveNext ();
			dead = (bool)stream.ReceiveNext ();
			patrolling = (bool)stream.ReceiveNext ();
		}
	}
}
