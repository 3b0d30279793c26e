/*
 * Spins the object about its yaw by speed degrees per second. Local mode adds to the current
 * angles each frame, so rotation changes made elsewhere are kept. The other mode accumulates from
 * the rotation captured in Start and overwrites other changes.
 */
using UnityEngine;

public class ConstRot : MonoBehaviour {
  public float speed;
  public bool local = true;

  Vector3 defRot;

  void Start() {
    defRot = transform.eulerAngles;
  }

  void LateUpdate() {
    if (local) {
      transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + speed
          * Time.deltaTime,
          transform.eulerAngles.z);
    } else {
      defRot = new Vector3(defRot.x, defRot.y + speed * Time.deltaTime, defRot.z);
      transform.eulerAngles = defRot;
    }
  }

  public void SetColor(Color color) {
    // Renderer.material makes a per-renderer material copy, so only this object's colour changes.
    GetComponent<Renderer>().material.SetColor("_Color", color);
  }
}
