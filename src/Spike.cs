/*
 * A projectile with a two-part velocity, forward and vertical, under constant acceleration; it
 * sticks into whatever its step raycast hits and explodes after a randomized delay, damaging every
 * IDamageble collider within expRadius. OnEnable arms a lifetime Disable, which a hit cancels in
 * favour of Explode.
 */
using UnityEngine;

public class Spike : Bullet {

	public Vector2 startVelocity, accel;
	Vector3 hitNormal;
	Vector2 velocity;

	public float explDelay = 1;

	public float expRadius = 3;

	public override void OnEnable ()
	{
		hited = false;
		transform.SetParent(PoolMaster.instance.transform);
		velocity = startVelocity;
		Invoke("Disable", lifetime);
	}

	public override void FixedUpdate ()
	{
		if(hited)
			return;

		velocity += accel*Time.deltaTime;

		// velocity.x drives the spike along its facing and velocity.y straight up, so a negative
		// accel.y bends the path downward.
		Vector3 moveVector = transform.forward*velocity.x + Vector3.up*velocity.y;

		if(RaycastVector(moveVector))
			return;

		transform.position = Vector3.Lerp(transform.position, transform.position + moveVector, Time.deltaTime);
	}

	bool RaycastVector (Vector3 dir)
	{
		RaycastHit hit;
		Ray ray = new Ray(transform.position, dir);

		if(Physics.Raycast(ray, out hit, velocity.magnitude*Time.deltaTime))
		{
			transform.position = hit.point;
			hitNormal = hit.normal;

			if(!hit.collider.gameObject.isStatic)
			{
				transform.SetParent(hit.collider.transform);
				// Dividing by the parent's scale offsets it; a parent scaled 2 gives a local scale
				// of 0.5.
				transform.localScale = new Vector3( 1/hit.collider.transform.localScale.x, 1/hit.collider.transform.localScale.y, 1/hit.collider.transform.localScale.z);
			}

			hited = true;
			CancelInvoke();
			// With explDelay 1, the spike explodes between 0.8 and 1.2 seconds after the hit.
			Invoke("Explode", Random.Range(explDelay*0.8f, explDelay*1.2f));
			return true;
		}
		return false;
	}

	void Explode ()
	{
		PoolMaster.instance.SendSpawnObject(explosionName, transform.position-transform.forward*0.7f, hitNormal, false);

		Collider[] colliders = Physics.OverlapSphere(transform.position, expRadius);

		// Each collider in the sphere is handled on its own, so an object with two colliders gets
		// two damage calls.
		foreach(Collider c in colliders)
		{
			if(parentView==null)
				return;

			IDamageble damagedEnemy = (IDamageble)c.gameObject.IsImplementsInterface<IDamageble>();
			if(damagedEnemy != null)
			{
				damagedEnemy.SendApplyDamage(damage, parentView.viewID, transform.position, hitNormal, (int)weapon);
			}
		}

		AkSoundEngine.PostEvent("explosion", gameObject);

		// The spike goes back under the pool parent before Disable, so its next reuse is not
		// attached to the object it hit.
		transform.SetParent(PoolMaster.instance.transform);

		Disable();
	}
}
