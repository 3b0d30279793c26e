using UnityEngine;

[ExecuteInEditMode]
public class Manual_Material_Scroller : MonoBehaviour {

	public Material mat;

	public float offset;
	
	// Update is called once per frame
	void Update () {
		// Steps in whole sixths, e.g. offset 2.7 sets 2/6.
		mat.SetFloat ("_offSet", Mathf.Floor(offset) * 1/6.0f);
	}
}
