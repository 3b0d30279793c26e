/*
 * Recycles a fixed ring of blood particle objects that all share one material. LateUpdate moves a
 * ring offset back once per elapsed 16 ms tick, sends the negated offset to the material's
 * "_offSet" float, and turns off the object one slot behind the offset. SpawnObject(pos, dir)
 * picks a slot from the offset and a per-spawn countdown. It places that object along the hit
 * direction, gives it the camera's rotation plus a random roll, and activates it. Only that
 * overload returns an object; the other overrides return null.
 */
using UnityEngine;

public class BloodParticlesPool : Pool {

	public Material mat;
	public GameObject[] particles;
    [HideInInspector]
    public GameObject first;
	float lastTime;

	int offset;
	int firstFrame;

    public override void LateUpdate()
    {
        // Time advances in fixed 0.016 s ticks. The loop runs floor(elapsed / 0.016) times, so
        // 0.05 s elapsed gives 3 ticks, and lastTime then jumps to now, which drops the 0.002 s
        // remainder.
        if(Time.time - lastTime >= 0.016f)
        {
            for (int i = 1; i < Mathf.FloorToInt((Time.time - lastTime) / 0.016f) + 1; i++)
            {
                // When offset drops below zero it wraps to the last index, and firstFrame is reset
                // to the same value so spawn indexing starts over with the new cycle.
                offset--; if (offset < 0) { offset = particles.Length - 1; firstFrame = particles.Length - 1; }

                mat.SetFloat("_offSet", -offset);

                // Mathf.Repeat keeps offset - 1 inside [0, Length). For example, with 8 particles
                // and offset 0 this deactivates index 7.
                GameObject obj = particles[Mathf.FloorToInt(Mathf.Repeat(offset - 1, particles.Length))];
                obj.SetActive(false);
            }
            lastTime = Time.time;
        }
    }

    public override GameObject SpawnObject(Vector3 pos, Vector3 dir)
    {
        // The wrap here uses Length - 1, so indices fall in [0, Length - 2]. With offset 5,
        // firstFrame 7 and 8 particles, Repeat(-2, 7) gives slot 5.
        first = particles[Mathf.FloorToInt(Mathf.Repeat(offset - firstFrame, particles.Length - 1))];
        // Pushes the object 0.1 to 0.5 units along dir from the hit point.
        first.transform.position = pos + dir * (0.1f + Random.value * 0.4f);

        Vector3 camera = Camera.main.transform.eulerAngles;
        // DeltaAngle(0, x) maps the random 0–360 degrees into -180..180, and that value is added
        // to the camera's roll.
        camera.z += Mathf.DeltaAngle(0, 360 * Random.value);
        
        first.transform.eulerAngles = camera;
        first.SetActive(true);

        // Lowering firstFrame raises offset - firstFrame, so several spawns within one tick land
        // on consecutive slots.
        firstFrame--;

        return first;
    }

    public override GameObject SpawnObject(Vector3 pos, Quaternion rot)
    {
        return null;
    }

    public override GameObject SpawnObject(Vector3 pos, Quaternion rot, int viewID)
    {
        return null;
    }

    public override void Init()
    {

    }

    public override GameObject SpawnBullet(Vector3 pos, Quaternion rot, float lifetime, float bulletSpeed, float damage, int viewID, int weapon)
    {
        return null;
    }

    public override GameObject SpawnObjectWithColor(Vector3 pos, Quaternion rot, Color color)
    {
        return null;
    }

    public override GameObject SpawnObjectWithColor(Vector3 pos, Vector3 dir, Vector4 color)
    {
        return null;
    }
}
