/*
 * Keeps an object fixed in camera space with the camera's rotation and carries it across scenes,
 * unless a logo instance already exists, in which case it destroys itself.
 */
using UnityEngine;

[DefaultExecutionOrder(100)]
public class LogoScreen  : MonoBehaviour {


	Vector3 pos;
	Vector3 rot;
	// Use this for initialization
	void Start () {
		pos = Camera.main.transform.InverseTransformPoint (transform.position);
		rot = transform.eulerAngles - Camera.main.transform.eulerAngles;
	}

	// Update is called once per frame
	void Update () {

	}

	void LateUpdate () {
		transform.position = Camera.main.transform.TransformPoint (pos);
		transform.eulerAngles = Camera.main.transform.eulerAngles;
	}


	void Awake(){
		if (Logo.instance != null){
			DestroyImmediate(gameObject);
		} else {
			DontDestroyOnLoad(transform.gameObject);
		}
	}
}
