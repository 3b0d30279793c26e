/*
 * Plays a burst when the parent player starts moving fast: scale eases from 3 to 1, the "_Mod"
 * brightness eases from 1 to 0.5, and the player's light is tinted blue. When speed drops, the
 * scale eases out toward 5 while brightness fades to 0. The renderer is hidden once that easing
 * settles.
 */
using UnityEngine;

public class FlashFXDropLight : MonoBehaviour {

	Vector3 defScale;
	public float fxSpeed = 1f;
	bool active = false;
	float scaleValue;
	float endScaleValue;
	float brightnessValue;
	float endBrightnessValue;
	PlayerData pData;
	Renderer rend;
	bool hidingNow = false;
	void Start () {
		defScale = transform.localScale;
		pData = GetComponentInParent<PlayerData>();
		rend = GetComponent<Renderer>();
		rend.enabled = false;
	}

	void Update()
	{
		if (rend.enabled && !hidingNow && !active)
			rend.enabled = false;
		if(pData.SpeedDelta > 0)
		{
			if(!active)
			{
				scaleValue = 3f;
				endScaleValue = 1f;
				brightnessValue = 1f;
				endBrightnessValue = 0.5f;
				active = true;
			}
			pData.playerLightColor = new Vector4(0, 0.5f, 1, 1) * brightnessValue * 1.5f;
		}
		else if(active)
		{
			endScaleValue = 5f;
			brightnessValue = 1f;
			endBrightnessValue = 0;
			active = false;
			GetComponent<Renderer>().enabled = false;
		}
		if(Mathf.Abs(brightnessValue - endBrightnessValue) >= 0.01f || Mathf.Abs(scaleValue - endScaleValue) >= 0.01f)
		{
			// Each frame covers fxSpeed·dt of the remaining gap, and easing stops once both values
			// are within 0.01 of their targets.
			brightnessValue -= (brightnessValue - endBrightnessValue) * Time.deltaTime * fxSpeed;
			scaleValue -= (scaleValue - endScaleValue) * Time.deltaTime * fxSpeed;
			transform.localScale = defScale * scaleValue;
			GetComponent<Renderer>().material.SetFloat("_Mod", brightnessValue);
			GetComponent<Renderer>().enabled = true;
			hidingNow = true;
		}
		else
			hidingNow = false;
	}
}
