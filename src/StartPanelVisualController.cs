/*
 * Fades the start panel's background and three texts in by scaling each one's original alpha,
 * captured in Start, by a shared multiplier.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartPanelVisualController : MonoBehaviour {

	public Image bgImage;
	public Text statusText, text1, playersCountText;

	Vector4 bgImageColor, statusTextColor, text1Color, playersCountTextColor;

	float value = -4;
	
	void Start ()
	{
		bgImageColor = bgImage.color;
		statusTextColor = statusText.color;
		text1Color = text1.color;
		playersCountTextColor = playersCountText.color;
	}
	
	
	void Update ()
	{
		// value climbs 2 per second from -4, so the multiplier stays at or below zero for 2
		// seconds and then rises to about 1 over the next half second; the last step can pass 1
		// slightly.
		if(value<1)
			value += Time.deltaTime*2;
		
		bgImage.color = new Vector4(bgImageColor.x, bgImageColor.y, bgImageColor.z, bgImageColor.w * value);

		statusText.color = new Vector4(statusTextColor.x, statusTextColor.y, statusTextColor.z, statusTextColor.w * value);

		text1.color = new Vector4(text1Color.x, text1Color.y, text1Color.z, text1Color.w * value);

		playersCountText.color = new Vector4(playersCountTextColor.x, playersCountTextColor.y, playersCountTextColor.z, playersCountTextColor.w * value);
	}
}
