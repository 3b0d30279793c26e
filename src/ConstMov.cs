/*
 * Moves the object in world space by mov units per second.
 */
using UnityEngine;

public class ConstMov : MonoBehaviour {
  public Vector3 mov;

  void Start() {}

  void Update() {
    transform.position = transform.position + mov * Time.deltaTime;
  }
}
