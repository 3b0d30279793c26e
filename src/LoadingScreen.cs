using UnityEngine;

public class LoadingScreen : MonoBehaviour {

	public GameObject customizer;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Both objects start inactive, whatever their state in the scene.
	/// </summary>
	void Awake(){
		gameObject.SetActive (false);
		customizer.SetActive (false);
	}
}
