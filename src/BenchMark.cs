/*
 * Measures the average frame rate over the first 2 seconds, drops to low quality below 30 fps and
 * then deactivates itself.
 */
using UnityEngine;

public class BenchMark : MonoBehaviour {
  float benchTime;
  int frames;

  void Start() {
    benchTime = 0;
    frames = 0;
  }

  void Update() {
    // The first frame only records the start time and counts no frames.
    if (benchTime == 0) {
      benchTime = Time.time;
      return;
    }
    if (Time.time - benchTime <= 2f) {
      frames++;
      return;
    }
    // For example, 50 frames over 2.02 s is about 24.8 fps, which is below 30 and so turns quality
    // down.
    if (frames * 1f / (Time.time - benchTime) < 30f) {
      GlobalData.highQuality = false;
      Shader.globalMaximumLOD = 200;
    }
    gameObject.SetActive(false);
  }
}
