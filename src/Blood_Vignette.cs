/*
 * Sets the alpha of the blood overlay images from the local player's health, assumed to run from 0
 * to 100.
 */
using UnityEngine;
using UnityEngine.UI;

public class Blood_Vignette : MonoBehaviour {
  public Image[] objects;

  bool respawn = true;
  float value = 1f;

  void Start() {}

  void Update() {
    float mod = 1;
    if (Player.LocalPlayer) {
      mod = Player.LocalPlayer.health * 0.01f;
    }
    // When dead, the alpha fades from 0.5 to 0 over one second, because value falls by deltaTime.
    if (mod <= 0) {
      value -= Time.deltaTime;
      value = Mathf.Clamp01(value);
      foreach (Image o in objects) {
        Vector4 col = o.color;
        col.w = Mathf.Clamp01(value * 0.5f);
        o.color = col;
      }
    } else if (mod <= 0.5f) {
      // At or below half health, the alpha is (1 − 2 × mod) × 0.5. For example, health 25 gives
      // mod 0.25 and alpha 0.25, while health 50 gives 0. This branch also re-arms the one-time
      // clear.
      value = 1f;
      foreach (Image o in objects) {
        Vector4 col = o.color;
        col.w = Mathf.Clamp01(
            (1 - Mathf.Min(1, mod * 2)) * 0.5f);
        o.color = col;
      }
      respawn = true;
    } else if (respawn) {
      respawn = false;
      foreach (Image o in objects) {
        Vector4 col = o.color;
        col.w = 0f;
        o.color = col;
      }
    }
  }
}
