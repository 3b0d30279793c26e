/*
 * Reuses a fixed set of flame objects in turn. Each spawn takes the next flame, stores its color
 * with a time phase in GlobalData.flamesColor and pushes that array to shaders, then places the
 * flame facing the camera and rotates it toward the shot direction. LateUpdate hides every flame
 * whose last spawn is 0.25 seconds old and updates the shared _FlameTime value.
 */
using UnityEngine;

public class WeaponFlamesPool : Pool {

	public int column = 6;
    public bool lookIntoCamera;
    public Material mat;
	public GameObject[] flames;
	[HideInInspector]
	public GameObject first;
	
	private int offset;
	private int firstFrame;

	/// <summary>
	/// Indexed in step with flames, so flames can hold at most 30 entries.
	/// </summary>
	private float[] lastTime = new float[30];

	public override void LateUpdate() {
		for (int i = 0; i < flames.Length; i++) {
			if(-lastTime[i]+Time.time >= 0.25f) {
				flames[i].SetActive(false);
			}
            // Fractional part of Time.time/10, cycling from 0 to 1 every 10 seconds; at 23 s it
            // gives 0.3.
            float number = Time.time * 0.1f - Mathf.Floor(Time.time * 0.1f);
            Shader.SetGlobalFloat("_FlameTime", number);
		}

		
	}

	public override GameObject SpawnObjectWithColor (Vector3 pos, Vector3 dir, Vector4 color) {
		// Wraps the index before use, so the spawn after the last flame reuses index 0.
		if (firstFrame >= flames.Length) {
			firstFrame = 0;
		}

        float number = Time.time * 0.1f - Mathf.Floor(Time.time * 0.1f);
        color.w = number;
	    GlobalData.flamesColor[firstFrame] = color;


		first = flames[firstFrame];
        Shader.SetGlobalVectorArray("_flamesColor", GlobalData.flamesColor);
        first.SetActive(true);

        // Vector2.Angle is unsigned, 0..180 on the xz plane; a random offset of up to ±90 degrees
        // is then added.
        float angle = Vector2.Angle(new Vector2(1, 0), new Vector2(dir.x, dir.z));
		first.transform.position = pos;
        // Copies the camera rotation so the flame faces it, then replaces only z.
        first.transform.eulerAngles = Camera.main.transform.eulerAngles;
        first.transform.eulerAngles = new Vector3(first.transform.eulerAngles.x, first.transform.eulerAngles.y, angle + 90 * (Random.value * 2 - 1));

        
        

		// LateUpdate reads this spawn time to hide the flame 0.25 s later.
		lastTime[firstFrame] = Time.time;
        firstFrame++;
        return first;
	}

    public override GameObject SpawnObjectWithColor(Vector3 pos, Quaternion rot, Color color) {
        return null;
    }

    public override void Init() {

    }

    public override GameObject SpawnBullet(Vector3 pos, Quaternion rot, float lifetime, float bulletSpeed, float damage, int viewID, int weapon) {
        return null;
    }

    public override GameObject SpawnObject(Vector3 pos, Quaternion rot) {
        return null;
    }

    public override GameObject SpawnObject(Vector3 pos, Vector3 dir) {
        return null;
    }

    public override GameObject SpawnObject(Vector3 pos, Quaternion rot, int viewID) {
        return null;
    }
}
