/*
 * After 2.5 seconds the text pulses its alpha; releasing any key hides the logo, fades the text
 * out and opens the menu 1.5 seconds later.
 */
using UnityEngine;

public class TapToBegin : MonoBehaviour {

	Vector4 color;

	float alphaTime;

	public GameObject menu;

	bool begin;
	bool lastInput;

	float value = 1;
	
	void Start ()
	{
		color = GetComponent<UnityEngine.UI.Text>().color;
		alphaTime = Time.time + 2.5f;
	}
	
	void Update ()
	{
		if(alphaTime > Time.time)
			return;
		
		// The pulse runs between 0 and 0.5 alpha, times value, and ignores the text's original
		// alpha.
		GetComponent<UnityEngine.UI.Text>().color = new Vector4(color.x, color.y, color.z, value * (Mathf.Sin((Time.time-alphaTime-0.5f)*3)*0.25f+0.25f));

		// Triggers on the frame where input goes from held to released, using lastInput from the
		// previous frame.
		if(lastInput && !Input.anyKey)
		{
			begin = true;
			Logo.instance.GetComponent<Logo>().DeActivate();
			Invoke("ActivateMenu", 1.5f);
		}
		
		// value drops 2 per second, so the text is deactivated half a second after begin is set.
		if(begin)
			value -= Time.deltaTime*2;

		if(value <= 0)
		{
			gameObject.SetActive(false);
		}

		lastInput = Input.anyKey;
	}

	void ActivateMenu ()
	{
		menu.SetActive(true);
		Customizer.instance.ShowItems();
	}
}
