/*
 * Animates a hatch on a 0–1 value: the two sashes slide apart by hatchWidth, a light and its
 * trigger collider scale with the value, and a rock object rises while the hatch is open.
 * Inspector flags drive it: reinitialize captures the rest pose, play runs the animation, and
 * reset restores the pose and stops play. The master client picks each next toggle time and open
 * state and sends them to the other clients by RPC, and every client then moves value by elapsed
 * network time.
 */
using UnityEngine;

public class Hatch : Photon.PunBehaviour {

	public Transform sash1;
	public Transform sash2;
	public Transform hatchLight;
	public CapsuleCollider lightCollider;
	public Transform flyingRocks;
	private float originalFlyingRocksYPosition;
	public float rocksSpeed;

	bool open;

	double nextOpening;

	[Range(0,1)]
	public float value;

	public int rockParties = 3;

	public bool reinitialize;
	public bool reset;
	public bool play;

	public float hatchWidth = 1;

	[HideInInspector] public float lightOriginalScale;
	[HideInInspector] public float lightOriginalPosition;
	[HideInInspector] public float sash1OriginalPosition;
	[HideInInspector] public float sash2OriginalPosition;
	[HideInInspector] public float colliderOriginalRadius;
	
	double lastFrameTime;

	void Start(){
		originalFlyingRocksYPosition = flyingRocks.position.y;
	}

	void Update(){

		// This must run before play so that the original fields hold the rest pose that the
		// scaling and offsets are measured from.
		if (reinitialize) {
			lightOriginalScale = hatchLight.localScale.x;
			sash1OriginalPosition = sash1.localPosition.x;
			sash2OriginalPosition = sash2.localPosition.x;
			lightOriginalPosition = hatchLight.localPosition.y;
			colliderOriginalRadius = lightCollider.radius;
			reinitialize = false;
		}

		if (play) {
			hatchLight.gameObject.SetActive(value > 0);
			lightCollider.enabled = value > 0;
			// The 0.001 floor keeps the radius and the light's scale above zero when value is 0.
			lightCollider.radius = Mathf.Max(0.001f, colliderOriginalRadius * value);
			hatchLight.localScale = new Vector3(Mathf.Max(0.001f, lightOriginalScale * value), hatchLight.localScale.y,hatchLight.localScale.z);
			sash1.localPosition = new Vector3(sash1OriginalPosition + hatchWidth * value, sash1.localPosition.y, sash1.localPosition.z);
			sash2.localPosition = new Vector3(sash2OriginalPosition - hatchWidth * value, sash2.localPosition.y, sash2.localPosition.z);
			// The light rises from 4 units below its rest height back to rest as value goes from 0
			// to 0.2; for example, value 0.1 gives 1 - 0.5 = 0.5, an offset of -2.
			hatchLight.localPosition = new Vector3(hatchLight.localPosition.x, lightOriginalPosition - 4 * (1 - Mathf.Min(1, value * 5)), hatchLight.localPosition.z);

			// This gives the fractional position within each 15-unit rise, so the rocks keep
			// climbing after closing until they are just past a multiple of 15 above their start
			// height.
			float rocksValue = (flyingRocks.position.y - originalFlyingRocksYPosition) / 15.0f;
			rocksValue -= Mathf.Floor(rocksValue);

			if (value > 0 || rocksValue > 0.1f) {
				flyingRocks.position = new Vector3(flyingRocks.position.x, flyingRocks.position.y + rocksSpeed * Time.deltaTime, flyingRocks.position.z);
			}

			if (nextOpening < PhotonNetwork.time) {
				// The master schedules the next toggle rockParties*3-1 seconds ahead (8 with the
				// default of 3) and flips the open state.
				SendSetOpeningTime( PhotonNetwork.time + rockParties * 3 - 1 , !open);
			}

			// The value moves one unit per second of network time, so a full swing takes a second;
			// lastFrameTime is refreshed every frame, even when play is off.
			value += (float)( PhotonNetwork.time - lastFrameTime) * ( open ? 1 : -1);
			value = Mathf.Clamp01(value);
		}

		if (reset) {
			hatchLight.localScale = new Vector3(lightOriginalScale, hatchLight.localScale.y,hatchLight.localScale.z);
			sash1.localPosition = new Vector3(sash1OriginalPosition, sash1.localPosition.y, sash1.localPosition.z);
			sash2.localPosition = new Vector3(sash2OriginalPosition, sash2.localPosition.y, sash2.localPosition.z);
			hatchLight.localPosition = new Vector3(hatchLight.localPosition.x, lightOriginalPosition, hatchLight.localPosition.z);
			lightCollider.radius = colliderOriginalRadius;
			
			hatchLight.gameObject.SetActive(true);

			reset = false;
			play = false;
		}

		lastFrameTime = PhotonNetwork.time;
	}

	/// Sets opening time
	private void SendSetOpeningTime(double openTime, bool open) {
		// Only the master decides timing; other clients wait for OnSetOpeningTime.
		if (!PhotonNetwork.isMasterClient) {
			return;
		}
		
		nextOpening = openTime;
		this.open = open;
		
		photonView.RPC("OnSetOpeningTime", PhotonTargets.Others, openTime, open);

		// This flushes the RPC at once instead of waiting for the next send tick.
		PhotonNetwork.SendOutgoingCommands ();
	}
	
	/// Receives next opening time from the master client via network.
	[PunRPC]
	private void OnSetOpeningTime(double openTime, bool open) {
		nextOpening = openTime;
		this.open = open;
	}
}
