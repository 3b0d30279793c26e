/*
 * Keeps a marker arrow on a target's offset position while the arrow itself stays unparented. The
 * arrow faces the player, shrinks near the screen centre and grows near the edges. When the target
 * is off-screen, the arrow is pulled onto the screen border. Once the target is destroyed, the
 * arrow shrinks away and destroys itself.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
  Transform parentTransform;

  bool parentExist;
  float scale;
  Vector3 originalScale;
  Vector3 originalPositionOffset;

  GameObject player;

  public float arrowScale = 1.5f;

  void OnEnable() {
    parentExist = true;
    parentTransform = transform.parent;
    // Detaching the arrow keeps it from inheriting the target's rotation and scale, and it
    // outlives the target. The world offset is captured first, so the arrow can keep following the
    // target.
    transform.parent = null;
    originalScale = Vector3.one * arrowScale;
    originalPositionOffset = transform.position - parentTransform.position;
    var p = GameObject.FindGameObjectWithTag("Player");
    if (p != null) {
      player = p;
    }
  }

  void Update() {
    if (parentExist) {
      if (parentTransform == null) {
        parentExist = false;
        return;
      }
      transform.position = parentTransform.position + originalPositionOffset;

      // When there is no player, the arrow faces the screen centre projected 20 units deep,
      // flattened to the arrow's own height.
      Vector3 c = Camera.main.ScreenToWorldPoint(
          new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 20));
      if (player != null) {
        transform.LookAt(player.transform, Vector3.up);
      } else {
        transform.LookAt(new Vector3(c.x, transform.position.y, c.z), Vector3.up);
      }

      Vector3 w = Camera.main.WorldToScreenPoint(transform.position);
      // Screen position is remapped so that the centre is (0,0) and the visible edges are at ±0.5.
      w = new Vector3(w.x / Screen.width - 0.5f, w.y / Screen.height - 0.5f, w.z);

      if (new Vector2(w.x, w.y).magnitude < 0.33f) {
        // Scale moves at 4 per second, so going from 0 to full size takes 0.25 s.
        scale -= Time.deltaTime * 4f;
      } else {
        scale += Time.deltaTime * 4f;
      }
      scale = Mathf.Clamp01(scale);
      // The offset is divided by its larger axis over 0.5, which keeps its direction. For example,
      // w = (1.0, 0.25) gives d = 2 and becomes (0.5, 0.125), the right edge.
      if (Mathf.Abs(w.x) > 0.5f || Mathf.Abs(w.y) > 0.5f) {
        float d = 0f;
        if (Mathf.Abs(w.x) > Mathf.Abs(w.y)) {
          d = Mathf.Abs(w.x) / 0.5f;
        } else {
          d = Mathf.Abs(w.y) / 0.5f;
        }
        transform.position = Camera.main.ScreenToWorldPoint(new Vector3(
              (w.x / d + 0.5f) * Screen.width, (w.y / d + 0.5f) * Screen.height, 10));
      }
    } else {
      scale -= Time.deltaTime * 4f;
      if (scale <= 0.01f) {
        scale = 0.01f;
        Destroy(gameObject);
      }
    }
    transform.localScale = originalScale * scale;
  }
}
