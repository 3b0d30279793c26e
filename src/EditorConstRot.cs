/*
 * Rotates about all three axes at speed degrees per second, in the editor as well as at play time.
 * Local mode adds to the local angles each frame. The other mode accumulates world angles from the
 * rotation captured in Start.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EditorConstRot : MonoBehaviour {
  public Vector3 speed;
  public bool local = true;

  Vector3 defRot;

  void Start() {
    defRot = transform.eulerAngles;
  }

  void Update() {
    if (local) {
      transform.localEulerAngles = new Vector3(transform.localEulerAngles.x + speed.x * Time
          .deltaTime, transform.localEulerAngles.y + speed.y * Time.deltaTime,
          transform.localEulerAngles.z + speed.z * Time.deltaTime);
    } else {
      defRot = new Vector3(defRot.x + speed.x * Time.deltaTime, defRot.y + speed.y * Time.deltaTime,
          defRot.z + speed.z * Time.deltaTime);
      transform.eulerAngles = defRot;
    }
  }
}
