/*
 * Exists only in debug builds, and writes a smoothed frame rate to the global shader vector "_FPS"
 * as tens, units and tenths.
 */
using UnityEngine;

public class GFPSCounter : MonoBehaviour {
  float deltaTime = 0.0f;

  void Awake() {
    if (!Debug.isDebugBuild) {
      Destroy(gameObject);
    }
  }

  void Update() {
    // The average moves 10% of the way toward each new frame time.
    deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    float v = Mathf.Clamp(1 / deltaTime, 0, 99);
    // For example, 57.38 fps is sent as (5, 7, 3). The rate is clamped to 99 so that it fits two
    // digits.
    int i1 = (int)v / 10;
    int i2 = (int)v % 10;
    int i3 = (int)((v - Mathf.Floor(v)) * 10);
    Shader.SetGlobalVector("_FPS", new Vector3(i1, i2, i3));
  }
}
