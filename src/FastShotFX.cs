/*
 * Fades a shot effect's "_Intensity" in or out at 2 per second according to active. The linked
 * objects are switched only while the value is at zero.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FastShotFX : MonoBehaviour {
  List<Renderer> rends = new List<Renderer>();
  public Material material;
  public bool active;
  float value;
  public GameObject[] objects;

  void Start() {
    rends = GetComponentsInChildren<Renderer>(true).ToList<Renderer>();
  }

  void Update() {
    if (material == null) {
      return;
    }
    // Renderers found under this object, inactive ones included, are re-enabled together once the
    // first one is seen disabled.
    if (rends.Count > 0 && !rends[0].enabled) {
      rends.ForEach(r => r.enabled = true);
    }
    // At zero the objects follow active and intensity is held at 1. From 0, a full fade takes 0.5
    // s.
    if (value == 0) {
      objects.ToList().ForEach(o => o.SetActive(active));
      material.SetFloat("_Intensity", 1);
    } else {
      material.SetFloat("_Intensity", value);
    }
    value += Time.deltaTime * 2 * (active ? 1 : -1);
    value = Mathf.Clamp01(value);
  }
}
