/*
 * Shows the local player's grenade recharge as a radial image fill tinted with the current
 * grenade's colour, and keeps the base image at half alpha until the charge reaches 0.99.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrenadeTimer : MonoBehaviour
{
	PlayerWeapons wm;
	Image img;
	public Image baseImg;
	
	// Use this for initialization
	void Start ()
	{
		img = GetComponent<Image> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The frame that finds the player draws nothing.
		if (wm == null) {
			if (Player.LocalPlayer != null) {
				wm = Player.LocalPlayer.PlayerWeapons;
			}
			return;
		}

		float time = wm.GetGrenadeTime ();
		img.fillAmount = time;
		img.color = wm.curGrenade.grenadeColor;
		baseImg.color = new Color (1, 1, 1, time < 0.99f ? 0.5f : 1);
	}
}
