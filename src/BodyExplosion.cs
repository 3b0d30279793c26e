/*
 * Plays a pooled blood-splat effect. Each time the object is enabled, it resets its shader value,
 * randomises its yaw and height, plays the animation and sound, and schedules its own
 * deactivation.
 */
using UnityEngine;

public class BodyExplosion : MonoBehaviour {
  public float disableTime = 2f;
  Material mat;

  float curMod = 0.2f;

  void OnEnable() {
    // Cancelling first drops a Disable still pending from the previous use, so a reused object is
    // not switched off early.
    CancelInvoke();
    curMod = 0;
    mat = GetComponentInChildren<SkinnedMeshRenderer>().material;
    mat.SetFloat("_Mod", curMod);
    GetComponent<Animation>().Play();
    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + Random
        .Range(0, 360), transform.eulerAngles.z);
    transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f * Random
        .value,
        transform.position.z);
    Invoke("Disable", disableTime);
    AkSoundEngine.PostEvent("bloodSplat", gameObject);
  }

  void Update() {
    // The rate is 0.8 / disableTime per second, so "_Mod" reaches about 0.8 at deactivation. For
    // example, disableTime 2 gives 0.4 per second.
    curMod += Time.deltaTime * 0.8f / disableTime;
    mat.SetFloat("_Mod", curMod);
  }

  void Disable() {
    gameObject.SetActive(false);
  }
}
