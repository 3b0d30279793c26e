/*
 * Turns this object to face the main camera every frame.
 */
using UnityEngine;

public class FaseCamera : MonoBehaviour {
  void Start() {}

  void Update() {
    transform.LookAt(Camera.main.transform);
  }
}
