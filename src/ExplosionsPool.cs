/*
 * Runs the same kind of ring recycling as the blood pool, for explosion sprites. Each 16 ms tick
 * in LateUpdate lowers the offset, wrapping from 0 up to the array length. It sends -offset /
 * column to the shared material, resets firstFrame and turns off one slot. Spawns pick a slot from
 * offset - firstFrame modulo Length - 1, then orient the object toward the camera or along the
 * given direction and activate it. The colored overload also writes its color into
 * GlobalData.explosionsColor at the chosen slot index.
 */
using UnityEngine;

public class ExplosionsPool : Pool {

    public bool lookIntoCamera;
    public Material mat;
	public GameObject[] explosions;
    [HideInInspector]
    public GameObject first;
	float lastTime;

	int offset;
	int firstFrame;
    /// <summary>
    /// Divides the offset sent to the shader: with the default 6, offset 12 becomes -2.
    /// </summary>
    public int column = 6;

    public override void LateUpdate()
    {
        if(Time.time - lastTime >= 0.016f)
        {
            for (int i = 1; i < Mathf.FloorToInt((Time.time - lastTime) / 0.016f) + 1; i++)
            {
                // Offset stays in 1..Length: with 8 explosions it goes 1, then 0, which is reset
                // to 8.
                offset--; if (offset <= 0) { offset = explosions.Length; }
                mat.SetFloat("_offSet", -offset * 1f / column);
                // firstFrame is reset on every tick, so spawns within one tick count down from
                // Length - 1 again.
                firstFrame = explosions.Length - 1;
                // Wraps by Length - 1: with offset 8 and 8 explosions, Repeat(7, 7) deactivates
                // slot 0.
                GameObject obj = explosions[Mathf.FloorToInt(Mathf.Repeat((offset - 1),  explosions.Length - 1))];
                obj.SetActive(false);
            }
						lastTime = Time.time;
        }
    }

    public override GameObject SpawnObject(Vector3 pos, Vector3 dir)
    {
        // With offset 4, firstFrame 7 and 8 explosions, Repeat(-3, 7) picks slot 4.
        int par = Mathf.FloorToInt(Mathf.Repeat(offset - firstFrame, explosions.Length - 1));
        first = explosions[par];
        first.transform.position = pos+dir*0.1f;

        if (lookIntoCamera)
        {
            first.transform.eulerAngles = Camera.main.transform.eulerAngles;
            // The integer Random.Range(0, 2) gives 0 or 1, so the sprite is either kept or flipped
            // 180 degrees on x, and it gets an integer roll of 0 to 359 degrees.
            first.transform.eulerAngles = new Vector3(first.transform.eulerAngles.x + 180 * Random.Range(0, 2), first.transform.eulerAngles.y, first.transform.eulerAngles.z + Random.Range(0, 360));
        }
        else
        {
            first.transform.LookAt(new Vector3(pos.x+dir.x,pos.y+dir.y,pos.z+dir.z));
        }


        first.SetActive(true);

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

    public override GameObject SpawnObjectWithColor(Vector3 pos, Vector3 dir, Vector4 color)
    {
        int par = Mathf.FloorToInt(Mathf.Repeat(offset - firstFrame, explosions.Length - 1));
        first = explosions[par];
        first.transform.position = pos + dir * 0.1f;

        // The color is stored by slot index, so explosionsColor needs at least Length - 1 entries.
        GlobalData.explosionsColor[par] = color;

        if (lookIntoCamera)
        {
            first.transform.eulerAngles = Camera.main.transform.eulerAngles;
        }
        else
        {
            first.transform.LookAt(new Vector3(pos.x + dir.x, pos.y + dir.y, pos.z + dir.z));
        }
        // Unlike the plain overload, the random roll is applied in both the camera and the
        // direction branch.
        first.transform.eulerAngles = new Vector3(first.transform.eulerAngles.x, first.transform.eulerAngles.y, first.transform.eulerAngles.z + Random.Range(0, 360));
        first.SetActive(true);

        firstFrame--;

        return first;
    }

    public override GameObject SpawnObjectWithColor(Vector3 pos, Quaternion rot, Color color)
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
}
