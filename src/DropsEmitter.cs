/*
 * Raises the pool each frame and spawns "Drop" objects through PoolMaster, frequency times per
 * second. Each one appears at a random anchor, offset by scatter units in a random direction that
 * never points down.
 */
using UnityEngine;

public class DropsEmitter : MonoBehaviour {
  public Transform[] positions;
  public float scatter;
  public Transform pool;
  public float moveUpSpeed;

  float nextTime;
  public float frequency = 1;

  void Start() {}

  void Update() {
    pool.position += new Vector3(0, moveUpSpeed * Time.deltaTime,
        0);

    if (Time.time < nextTime) {
      return;
    }

    nextTime = Time.time + 1f / frequency;

    int randPos = Random
      .Range(0, positions.Length);
    PoolMaster.instance.SendSpawnObject("Drop",
        positions[randPos].position + (new Vector3(Random.value * 2 - 1, Random.value, Random.value
            * 2 - 1)).normalized * scatter,
        transform.forward, false);
  }
}
