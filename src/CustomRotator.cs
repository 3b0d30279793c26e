/*
 * Turns a horizontal swipe on a UI area into a head or body change on the shared Customizer.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(NonDrawingGraphic))]
public class CustomRotator : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
  public enum RotatorTypes {
    HEAD, BODY
  }

  public RotatorTypes type;
  Customizer customizer;
  bool pressed;
  Vector2 touchPos;

  void Start() {
    customizer = Customizer.instance;
  }

  void ApplyRotation(int dir) {
    if (type == RotatorTypes.HEAD) {
      customizer.ChangeHead(dir);
    } else if (type == RotatorTypes.BODY) {
      customizer.ChangeBody(dir);
    }
  }

  public void OnPointerDown(PointerEventData data) {
    // A second press is ignored until release, so the swipe start stays at the first touch.
    if (pressed) {
      return;
    }
    pressed = true;
    touchPos = data.position;
  }

  public void OnPointerUp(PointerEventData data) {
    pressed = false;
    // The swipe must exceed 20% of screen width. For example, at width 1000, a press at x = 700
    // released at 450 is 250 px to the left and steps by +1.
    if (Mathf.Abs((touchPos - data.position).x) > Screen.width * 0.2f) {
      if ((touchPos - data.position).x > 0) {
        ApplyRotation(1);
      } else {
        ApplyRotation(-1);
      }
    }
  }
}
