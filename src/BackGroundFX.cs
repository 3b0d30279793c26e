/*
 * Fades the "_Mod" value of every background plane's material in from -1 toward 1. After Fade is
 * called, it eases those materials and the sparks material toward 0 instead.
 */
using UnityEngine;

public class BackGroundFX : MonoBehaviour {
  public GameObject[] backGroundPlanes;
  Material[] backGroundMaterials;
  public Material sparksMaterial;

  float value;

  bool fading;

  void Start() {
    fading = false;
    // Each frame the value moves 0.6 × deltaTime of the remaining gap. For example, from -1 with
    // deltaTime 0.02 it rises by 0.024. The fade-in stops once the value passes 0.99.
    value = -1;
    backGroundMaterials = new Material[backGroundPlanes.Length];
    for (int i = 0; i < backGroundPlanes.Length; i++) {
      backGroundMaterials[i] = backGroundPlanes[i].GetComponent<Renderer>().material;
    }
    sparksMaterial.SetFloat("_Mod", 1);
  }

  void Update() {
    if (!fading) {
      if (value > 0.99f) {
        return;
      }
      value += (1 - value) * Time.deltaTime * 0.6f;
      foreach (Material m in backGroundMaterials) {
        m.SetFloat("_Mod", value);
      }
    } else {
      // Fading out uses a rate of 2 per second, and it stops below 0.01, so the value never
      // exactly reaches 0.
      if (value < 0.01f) {
        return;
      }
      value += (0 - value) * Time.deltaTime * 2;
      foreach (Material m in backGroundMaterials) {
        m.SetFloat("_Mod", value);
      }
      sparksMaterial.SetFloat("_Mod", value);
    }
  }

  public void Fade() {
    fading = true;
  }
}
