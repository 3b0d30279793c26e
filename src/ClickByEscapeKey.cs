/*
 * Clicks the attached button when Escape is released. An assigned parentSlider takes precedence
 * over a UiStarterSlide on this object. While that slide is moving out, the key is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickByEscapeKey : MonoBehaviour {
  Button button;
  UiStarterSlide slide;

  public UiStarterSlide parentSlider;

  void Start() {
    button = GetComponent<Button>();
    if (parentSlider == null) {
      if (GetComponent<UiStarterSlide>()) {
        slide = GetComponent<UiStarterSlide>();
      }
    } else {
      slide = parentSlider;
    }
  }

  void Update() {
    if (Input.GetKeyUp(KeyCode.Escape)) {
      if (slide != null) {
        if (!slide.movingOut) {
          button.onClick.Invoke();
        }
      } else {
        // Without a slide, the button is fetched again if the earlier lookup found none.
        if (button == null) {
          button = GetComponent<Button>();
        }
        button.onClick.Invoke();
      }
    }
  }
}
