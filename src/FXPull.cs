/*
 * Cycles a pool of explosion effects using a shared material offset. Every 16 ms tick, the offset
 * drops by the number of elapsed steps and wraps, one pooled object is disabled, and firstFrame is
 * reset. MakeBoom turns on the next object, placed just along the hit direction and facing it.
 */
using UnityEngine;

public class FXPull : MonoBehaviour {
  public Material mat;
  public GameObject[] explosions;
  public GameObject first;

  float lastTime;
  int offset;
  int firstFrame;

  void Awake() {}

  void LateUpdate() {
    if (Time.time - lastTime >= 0.016f) {
      // For example, 40 ms since the last tick moves the offset down by 2. A result at or below 0
      // restarts at the last index.
      offset -= Mathf.FloorToInt((Time.time - lastTime) / 0.016f);
      if (offset <= 0) {
        offset = explosions.Length - 1;
      }
      mat.SetFloat("_offSet", -offset * 0.16666667f);
      // Reset every tick, so MakeBoom calls within one tick step through successive slots from the
      // same base.
      firstFrame = explosions.Length - 1;
      GameObject boom = explosions[Mathf.FloorToInt(Mathf.Repeat((offset - 1),
            explosions.Length - 1))];
      boom.SetActive(false);
      lastTime = Time.time;
    }
  }

  public void MakeBoom(Vector3 pos, Vector3 dir) {
    first = explosions[Mathf.FloorToInt(Mathf.Repeat(offset - firstFrame,
          explosions.Length - 1))];
    first.transform.position = pos + dir * 0.1f;
    first.transform.LookAt(new Vector3(pos.x + dir.x, pos.y + dir.y, pos.z + dir.z));
    first.SetActive(true);
    firstFrame--;
  }
}
