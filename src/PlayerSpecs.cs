/*
 * Holds a networked player's stats and power-up state and recomputes its effective speed, fire
 * rate, scale, shaders and quad-damage flag every frame. Init sends a buffered RPC so every client
 * sets the type and id. Scale and invisibility changes also go to all clients by RPC, while the
 * other setters change only local fields. Update overwrites speed and firerate from speedDelta,
 * the multipliers and scale, so a direct write to those two fields lasts one frame at most.
 * SerializeState moves ten fields in a fixed order.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class PlayerSpecs : PlayerBase
{
	public GlobalData.PlayerTypes playerType;

	public int id;

	public float speed = 1f;
	public float damage = 1f;
	public float firerate = 1f;
	public float scale = 1f;

	public float speedDelta;

	public bool shield;
	public bool invis;
	public float blind;
	public Transform scaleTransform;

	public Renderer[] plRend;
	public Shader[] shaders;
	public Shader invisShader;

	/// <summary>
	/// Baselines set in Awake and again in InitRPC; damage changes are measured against defDamage.
	/// </summary>
	float defDamage;
	float defSpeed;
	float defFirerate;

	public float speedMultiplyer;
	public float fireRateMultiplyer;

	public Renderer laser;
	public Renderer shadow;

	public float hurted;

	public bool isQuadDamage;

	private bool init;

	public Color playerLightColor;

	// Use this for initialization
	void Awake ()
	{
		defDamage = damage;
		defSpeed = speed = 1f;
		defFirerate = firerate = 1f;
		speedMultiplyer = 1f;
		fireRateMultiplyer = 1f;
		isQuadDamage = false;
	}

	void Start ()
	{
		PhotonNetwork.sendRate = 20;
		PhotonNetwork.sendRateOnSerialize = 10;
	}

	public void Init (GlobalData.PlayerTypes type, int newid = 9999)
	{
		// AllBufferedViaServer keeps the call in the room buffer, so players who join later also
		// run InitRPC.
		photonView.RPC ("InitRPC", PhotonTargets.AllBufferedViaServer, (int)type, newid);
	}

	[PunRPC]
	public void InitRPC (int type, int newid)
	{
		playerType = (GlobalData.PlayerTypes)type;
		// User players take the Photon owner's ID; other types use newid, which defaults to 9999.
		if (playerType == GlobalData.PlayerTypes.user) {
			id = photonView.owner.ID;
		} else {
			id = newid;
		}
		defDamage = damage;
		defSpeed = speed = 1f;
		defFirerate = firerate = 1f;
		speedMultiplyer = 1f;
		fireRateMultiplyer = 1f;
		isQuadDamage = false;
		init = true;
	}

	void Update ()
	{
		if (scale > 1f) {
			// Scale shrinks back toward 1 at 0.1 per second and is capped at 3.1.
			scale = Mathf.Clamp (scale - Time.deltaTime * 0.1f, 1f, 3.1f);
			// Example: scale 2, defSpeed 1, speedDelta 0 and multiplier 1 give (1 - 0.5 * 0.5) * 1
			// = 0.75.
			speed = (defSpeed + speedDelta - ((scale - 1f) / 2f) * 0.5f) * speedMultiplyer;
			firerate = defFirerate * fireRateMultiplyer;
		} else {
			speed = (defSpeed + speedDelta) * speedMultiplyer;
			firerate = defFirerate * fireRateMultiplyer;
		}

		if (blind > 0f) {
			blind -= Time.deltaTime * 0.2f;
		}

		// Renderers and shaders are matched by index, so shaders needs at least as many entries as
		// plRend.
		if (plRend.Length > 0 && shaders.Length > 0) {
			for (int i = 0; i < plRend.Length; i++) {
				if (invis) {
					if (plRend [i].material.shader != invisShader) {
						plRend [i].material.shader = invisShader;
					}
				} else {
					if (plRend [i].material.shader != shaders [i]) {
						plRend [i].material.shader = shaders [i];
					}
				}
			}
		}

		// X stays 1, so the body grows only along local Y and Z.
		scaleTransform.transform.localScale = new Vector3 (1, scale, scale);
		// The flag is derived: it is true whenever damage differs from the baseline, whatever the
		// multiplier.
		isQuadDamage = (damage != defDamage);

		// A full hurt value of 1 fades to 0 in a quarter second.
		hurted = Mathf.Clamp01 (hurted - (Time.deltaTime * 4f));
	}

	public bool IsInit ()
	{
		return init;
	}

	public float IncreaseScale (float val)
	{
		photonView.RPC ("IncreaseScaleRPC", PhotonTargets.All, val);
		return scale;
	}

	[PunRPC]
	public void IncreaseScaleRPC (float val)
	{
		scale += val;
	}

	public void IncreaseDamage (float mult)
	{
		damage = (float)(defDamage * mult);
	}

	public void ResetDamage ()
	{
		damage = defDamage;
	}

	public void IncreaseFirerate (float mult)
	{
		fireRateMultiplyer = mult;
		// Update replaces this next frame with defFirerate times fireRateMultiplyer, which gives
		// the same value.
		firerate = (float)(defFirerate * mult);
	}

	public void SetFireRateMultiplyer (float mult)
	{
		fireRateMultiplyer = mult;
	}

	public void ResetFirerate ()
	{
		firerate = (float)defFirerate;
		fireRateMultiplyer = 1f;
	}

	public void SwitchShield (bool active)
	{
		shield = active;
	}

	public void SwitchInvis (bool active)
	{
		photonView.RPC ("SwitchInvisRPC", PhotonTargets.All, active);
	}

	[PunRPC]
	public void SwitchInvisRPC (bool active)
	{
		invis = active;
		if (laser != null) {
			laser.enabled = !active;
		}
		if (shadow != null) {
			shadow.enabled = !active;
		}
	}

	public void IncreaseSpeed (float mult)
	{
		// Update adds this to defSpeed, so 0.5 makes the base speed 1.5 before speedMultiplyer is
		// applied.
		speedDelta = mult;
	}

	public void SwitchShadow (bool enable)
	{
		if (shadow != null) {
			shadow.enabled = enable;
		}
	}

	public void SetSpeedMultiplyer (float mult)
	{
		speedMultiplyer = mult;
	}

	public void ResetSpeed ()
	{
		speedDelta = 0f;
		speedMultiplyer = 1f;
	}

	public void ApplyRends (List<Renderer> rendList, List<Shader> shaderList)
	{
		shaders = new Shader[shaderList.Count];
		// CopyTo needs destination arrays sized to the lists, which the two allocations provide.
		shaderList.CopyTo (shaders);

		plRend = new Renderer[rendList.Count];
		rendList.CopyTo (plRend);
	}

	/// <summary>
	/// PhotonStream matches values by position, so sender and receiver must keep this field order.
	/// </summary>
	public void SerializeState (PhotonStream stream, PhotonMessageInfo info)
	{
		stream.Serialize (ref isQuadDamage);
		stream.Serialize (ref shield);
		stream.Serialize (ref invis);
		stream.Serialize (ref blind);
		stream.Serialize (ref speed);
		stream.Serialize (ref speedDelta);
		stream.Serialize (ref speedMultiplyer);
		stream.Serialize (ref damage);
		stream.Serialize (ref firerate);
		stream.Serialize (ref scale);
	}
}
