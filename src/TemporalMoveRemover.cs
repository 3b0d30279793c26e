/*
 * Each frame hands the SinMove motion between this object and button: once text holds two or more
 * characters, this object stops moving and button starts, and shorter text reverses this.
 */
using UnityEngine;

public class TemporalMoveRemover : MonoBehaviour {

	public UnityEngine.UI.Text text;

	public GameObject button;

	void Update ()
	{
		if(text.text.Length >= 2)
		{
			if(gameObject.GetComponent<SinMove>())
				gameObject.GetComponent<SinMove>().enabled = false;

			if(button.GetComponent<SinMove>())
				button.GetComponent<SinMove>().enabled = true;
		}else{
			if(gameObject.GetComponent<SinMove>())
				gameObject.GetComponent<SinMove>().enabled = true;
			
			if(button.GetComponent<SinMove>())
				button.GetComponent<SinMove>().enabled = false;
		}
	}
}
