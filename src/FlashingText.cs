using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Blinks a text between col1 and col2 every 0.3 seconds while the linked button is active and
/// interactable, and otherwise holds col1. StopFlashing freezes it on col1 until StartFlashing is
/// called.
/// </summary>
public class FlashingText : MonoBehaviour
{
	public Button button;
	
    public Color col1;
    public Color col2;
	
	Text text;

	float timer = 0;

	bool flashing = true;

	void Awake ()
	{
		if(text == null)
			text = GetComponent<Text>();
	}
	
	void Update () {
		if (!flashing)
			return;
		 
		if (button.gameObject.activeSelf && button.interactable)
		{
			UpdateColor ();
		}
		else
		{
			if (text.color != col1)
				text.color = col1;
		}


	}

	public void StartFlashing()
	{
		// The text is looked up here too, so these public calls work even before Awake has run.
		if(text == null)
			text = GetComponent<Text>();
		flashing = true;
	}

	public void StopFlashing()
	{
		if(text == null)
			text = GetComponent<Text>();
		text.color = col1;
		flashing = false;

	}

	void UpdateColor()
	{
		timer -= Time.deltaTime;

		if(timer > 0)
			return;
		
		if (text.color == col1)
			text.color = col2;
		else
			text.color = col1;

		timer = 0.3f;
	}
}
