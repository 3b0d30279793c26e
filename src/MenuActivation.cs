using UnityEngine;

public class MenuActivation : MonoBehaviour {

	public Transform customizer;

	float value = 1;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		value -= value * Time.deltaTime;
	}

	void Awake(){
		// Awake turns the customizer on before any Start runs.
		customizer.gameObject.SetActive (true);
	}
}
