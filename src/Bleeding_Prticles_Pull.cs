/*
 * Runs a ring of pooled bleed effects driven by a shared shader offset. Every elapsed 16 ms step
 * moves the offset down one place, wrapping it to the last index, and disables the pooled object
 * just behind it. Bleed turns on the next object picked from the current offset and firstFrame.
 */
using UnityEngine;

public class Bleeding_Prticles_Pull : MonoBehaviour {
  public Material mat;
  public GameObject[] explosions;
  public GameObject first;

  float lastTime;
  int offset;
  int firstFrame;

  void Start() {}

  void LateUpdate() {
    if (Time.time - lastTime >= 0.016f) {
      // Several steps run in a single frame when more than 16 ms has passed. For example, 40 ms
      // gives two steps.
      for (int i = 0; i < Mathf.FloorToInt((Time.time - lastTime) / 0.016f); i++) {
        offset--;
        if (offset < 0) {
          offset = explosions.Length - 1;
          firstFrame = explosions.Length - 1;
        }
        mat.SetFloat("_offSet", offset);
        GameObject boom = explosions[Mathf.FloorToInt(Mathf.Repeat((offset - 1), explosions.Length))];
        boom.SetActive(false);
      }
      lastTime = Time.time;
    }
  }

  public void Bleed(Vector3 pos, Vector3 dir) {
    // Each call decrements firstFrame, which moves the pick to a different pool slot. The offset
    // wrap resets firstFrame to the last index.
    first = explosions[Mathf.FloorToInt(Mathf.Repeat(offset - firstFrame,
          explosions.Length - 1))];
    // The effect is placed 0.1 to 0.5 units along dir. It faces the camera's orientation with a
    // random roll.
    first.transform.position = pos + dir * (0.1f + Random.value * 0.4f);
    Vector3 rotation = Camera.main.transform.eulerAngles;
    rotation.z += Mathf.DeltaAngle(0, 360f * Random.value);
    first.transform.eulerAngles = rotation;
    first.SetActive(true);
    firstFrame--;
  }
}
