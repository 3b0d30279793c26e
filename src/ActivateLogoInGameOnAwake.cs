/*
 * Calls Activate on the shared LogoInGame instance whenever this object is enabled.
 */
using UnityEngine;

public class ActivateLogoInGameOnAwake : MonoBehaviour {
  void Start() {}

  void Update() {}

  void OnEnable() {
    LogoInGame.instance.Activate();
  }
}
