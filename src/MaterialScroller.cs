/*
 * Every 0.025 seconds, shifts each material's texture offset by an eighth and resets it to 0 once
 * it passes 1. Each frame it also pushes the explosion colours to the global shader array.
 */
using UnityEngine;

public class MaterialScroller : MonoBehaviour {

	public Material[] materials;

	float lastTime;

	float offset;

	// Use this for initialization
	public void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time - lastTime >= 0.025f) {
			offset += 1/8.0f;
			if (offset > 1){
				offset = 0;
			}
			for(int i = 0; i <= materials.Length -1; i++){
				materials [i].mainTextureOffset = new Vector2 (offset, 0);
			}
			lastTime = Time.time;
		}

		Shader.SetGlobalVectorArray ("_inColor", GlobalData.explosionsColor);
	}


}
