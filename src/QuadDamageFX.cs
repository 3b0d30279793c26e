/*
 * Runs the quad-damage ring effect as a four-state loop read from PlayerData. State 0 waits for
 * HasQuadDamage and turns the rings on, 1 ramps value up to 1, and 2 holds until the power-up ends
 * and stops the emitted rings. State 3 ramps value down, fades the emitted rings and hides
 * everything once value reaches zero. After state 0, each frame writes _Mod, computed from value,
 * to the shared base material.
 */
using UnityEngine;
using System.Linq;

public class QuadDamageFX : MonoBehaviour
{
	GameObject[] rings;
	GameObject[] emmitRings;
	PlayerData pData;
	Material baseMat;
	public float activateSpeed = 1f;
	public float deactivateSpeed = 1f;

	int state;
	float value;

	// Use this for initialization
	void Start ()
	{
		pData = GetComponentInParent<PlayerData> ();
		// The shared material is edited, so every renderer using it shows the same _Mod.
		baseMat = GetComponentInChildren<QuadDamageRingsYMover> (true).gameObject.GetComponentInChildren<Renderer> (true).sharedMaterial;
		rings = GetComponentsInChildren<QuadDamageRingsYMover> (true).Select (item => item.gameObject).ToArray ();
		emmitRings = GetComponentsInChildren<QuadeDamageEmmitRing> (true).Select (item => item.gameObject).ToArray ();
		// Starting in state 3 with value 0 runs the hide step on the first frame, before the first
		// wait in state 0.
		state = 3;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!pData.IsInit) {
			return;
		}
		if (state == 0) {
			if (pData.HasQuadDamage) {
				state++;
				foreach (var r in rings) {
					r.SetActive (true);
				}
				foreach (var e in emmitRings) {
					e.SetActive (true);
					e.GetComponent<QuadeDamageEmmitRing> ().moving = true;
					e.GetComponent<QuadeDamageEmmitRing> ().value = 0;
				}
				value = 0f;
			}
			return;
		}
		if (state == 1) {
			value += Time.deltaTime * activateSpeed;
			if (value >= 1f) {
				state++;
			}
		} else if (state == 2) {
			if (!pData.HasQuadDamage) {
				state++;
				foreach (var e in emmitRings) {
					e.GetComponent<QuadeDamageEmmitRing> ().moving = false;
				}
			}
		} else if (state == 3) {
			value -= Time.deltaTime * deactivateSpeed;
			float fxmod = 1f - Mathf.Abs (Mathf.Pow (1f - value, 2f) * 1.5f - 0.5f);
			foreach (var em in emmitRings) {
				em.GetComponentInChildren<Renderer> ().material.SetFloat ("_Mod", fxmod);
			}
			if (value <= 0f) {
				state = 0;
				foreach (var r in rings) {
					r.gameObject.SetActive (false);
				}
				foreach (var e in emmitRings) {
					e.SetActive (false);
				}
			}
		}

		// Example: value 1 gives 1 - |0 - 0.5| = 0.5, value 0 gives 1 - |1.5 - 0.5| = 0, and the
		// peak of 1 comes where (1 - value)^2 is 1/3.
		float mod = 1f - Mathf.Abs (Mathf.Pow (1f - value, 2f) * 1.5f - 0.5f);
		baseMat.SetFloat ("_Mod", mod);
		pData.playerLightColor = new Vector4 (1f, 0f, 0f, 0f);
	}
}
