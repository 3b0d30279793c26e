/*
 * Spawns the named pooled effect at a random point inside a world-axis box the size of this
 * object's lossy scale. At most one is spawned per frame.
 */
using UnityEngine;

public class Duster : MonoBehaviour {
  public float frequency;
  public string FXName = "Dust";

  float lastTime;

  void Start() {
    lastTime = Time.time;
  }

  void Update() {
    // The interval is 1 / frequency seconds. For example, a frequency of 4 spawns every 0.25 s.
    if (Time.time - lastTime < 1f / frequency) {
      return;
    }
    Vector3 pos = transform.position +
      new Vector3((Random.value - 0.5f) * transform.lossyScale.x,
          (Random.value - 0.5f) * transform.lossyScale.y,
          (Random.value - 0.5f) * transform.lossyScale.z);
    PoolMaster.instance.SendSpawnObject(FXName, pos, transform.forward,
        false);
    lastTime = Time.time;
  }
}
