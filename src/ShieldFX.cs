/*
 * Mirrors PlayerData.shield onto the shield object and spins it at 90 degrees per second about y.
 * Two decaying pulses drive its material. While the shield is active, the CharacterController
 * radius is widened to 0.65, and the start radius returns when the shield hides 0.15 seconds after
 * switching off.
 */
using UnityEngine;

public class ShieldFX : MonoBehaviour
{
	public GameObject shield;
	
	private float impact;
	private float fx;
	private bool active;
	private float defRadius;
	
	private PlayerData pData;
	private Vector3 shieldPos;
	
	private void Start()
	{
		pData = GetComponentInParent<PlayerData>();
		active = pData.shield;
		shield.SetActive(active);
		shieldPos = shield.transform.eulerAngles;
		
		defRadius = pData.gameObject.GetComponent<CharacterController>().radius;
	}
	
	private void Update()
	{
		if(pData.shield != active)
		{
			active = pData.shield;
			
			if(active == true)
				shield.SetActive(active);
			else
				Invoke("DeActivate", 0.15f);
			
			// Restarts the toggle pulse from below 0, which the clamp below raises to at least 0.
			fx = -1.5f;
		}
		
		shieldPos.y += 90f * Time.deltaTime;
		shield.transform.eulerAngles = shieldPos;
	
		Shader.SetGlobalVector("_IO_SinCosTime", new Vector4(Mathf.Abs(Mathf.Sin(Time.time * 2)), Mathf.Abs(Mathf.Sin(Time.time * 4)), Mathf.Abs(Mathf.Cos(Time.time * 2)), Mathf.Abs(Mathf.Cos(Time.time * 4))));
		
		// impact decays toward 0 and fx rises toward 1. fx1 peaks at impact 0.5 and fx2 peaks at
		// fx 0.6, so a hit or a toggle brightens the shield and then fades.
		impact = Mathf.Clamp01(impact - impact * Time.deltaTime * 10);
		fx = Mathf.Clamp01(fx + (1f - fx) * Time.deltaTime * 10);
		
		float fx1 = 1f - Mathf.Abs(impact * 2f - 1f);
		float fx2 = 1f - Mathf.Abs(fx * 2.5f - 1.5f);
		
		shield.GetComponent<Renderer>().material.SetFloat("_Displace", 0.1f + fx1 * 0.5f + fx2);
		shield.GetComponent<Renderer>().material.SetFloat("_ColorMult", (fx1 + Mathf.Max(0, fx2)) * 3);
		
		if (active) pData.gameObject.GetComponent<CharacterController>().radius = 0.65f;
	}
	
	public void ImpactShield()
	{
		AkSoundEngine.PostEvent("shieldHit", gameObject);
		impact = 1.0f;
	}
	
	private void DeActivate()
	{
		shield.SetActive(active);
		pData.gameObject.GetComponent<CharacterController>().radius = defRadius;
	}
}
