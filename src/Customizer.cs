/*
 * Runs the single head-and-body carousel of the character customiser. ChangeHead and ChangeBody
 * wrap the selected index and start a coroutine for every item that slides it into its slot, with
 * the selected item at the origin. A selection is written to ObscuredPrefs only if the item has
 * been bought, or later through ItemHasBought. SwitchView restores the saved selection and
 * controls whether all items or only the selected ones are visible.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class Customizer : MonoBehaviour {
  public static Customizer instance;

  public float speed = 10f;
  public BuyItemButton buyHeadButton;
  public BuyItemButton buyBodyButton;

  public int selectedBody;
  bool backButton;
  public BuyItem SelectedBody {
    get {
      return bodies[selectedBody];
    }
  }

  public int selectedHead;
  public BuyItem SelectedHead {
    get {
      return heads[selectedHead];
    }
  }

  public BuyItem[] bodies;
  public BuyItem[] heads;

  bool changingBody;
  bool changingHeads;
  int speedMultiplier = 1;
  public float changingSpeedMultiplyer = 0.2f;

  void Awake() {
    if (instance == null) {
      instance = this;
    } else {
      // A duplicate destroys itself and returns before Init, so only the first instance touches
      // prefs and items.
      DestroyImmediate(gameObject);
      return;
    }
    Init();
    HideItems();
  }

  void Init() {
    if (!ObscuredPrefs.HasKey("SELECTED_HEAD")) {
      ObscuredPrefs.SetInt("SELECTED_HEAD", 0);
    }
    if (!ObscuredPrefs.HasKey("SELECTED_BODY")) {
      ObscuredPrefs.SetInt("SELECTED_BODY", 0);
    }
    SwitchView(false);
  }

  public void SwitchView(bool show) {
    if (!show) {
      // The indices are reset to 0 and the saved index is passed as a step. From 0 a stored 3
      // therefore lands on 3, and a stored index at or beyond the array length wraps to 0.
      selectedBody = 0;
      selectedHead = 0;
      ChangeHead(ObscuredPrefs.GetInt("SELECTED_HEAD"));
      ChangeBody(ObscuredPrefs.GetInt("SELECTED_BODY"));
    }
    for (int i = 0; i < bodies.Length; i++) {
      if (i == selectedBody) {
        bodies[i].gameObject.SetActive(true);
      } else {
        bodies[i].gameObject.SetActive(show);
      }
    }
    for (int i = 0; i < heads.Length; i++) {
      if (i == selectedHead) {
        // This is set after ChangeHead has cleared it, so the coroutines just started skip the
        // forward head motion.
        backButton = true;
        heads[i].gameObject.SetActive(true);
      } else {
        heads[i].gameObject.SetActive(show);
      }
    }
  }

  int ChangeSelected(BuyItem[] arr, ref int selected, ref bool changing, int dir) {
    changing = true;
    selected += dir;
    // The wrap handles one step past either end. For example, with 5 items, 4 + 1 becomes 0 and 0
    // − 1 becomes 4.
    if (selected >= arr.Length) {
      selected = 0;
    }
    if (selected < 0) {
      selected = arr.Length - 1;
    }

    // With 5 items, i runs from −2 to 2 and _i = (i + selected) mod length. The selected item goes
    // to (0,0,0) and its neighbours go to (±1,0,1) and (±2,0,2).
    for (int i = -arr.Length / 2; i < arr.Length - arr.Length / 2; i++) {
      int _i = i + arr.Length + selected;
      for (; _i >= arr.Length; _i -= arr.Length) {}
      // Each running coroutine adds one to the speed factor and removes it when done, so
      // overlapping changes move faster, capped at 4.
      speedMultiplier++;
      StartCoroutine(RotateBody(arr[_i].item == GlobalData.BuyItems.HEAD, arr[_i].transform,
            new Vector3(i, 0, Mathf.Abs(i))));
      backButton = false;
      // (length − 1) / 2 equals the last i for both odd and even lengths. The flag reset is
      // therefore scheduled once per change.
      if (i == (arr.Length - 1) / 2) {
        if (arr == bodies) {
          Invoke("DisableChangingBody", 0.6f);
        } else if (arr == heads) {
          Invoke("DisableChangingHeads", 0.6f);
        }
      }
    }

    return selected;
  }

  public void ChangeBody(int dir) {
    ChangeSelected(bodies, ref selectedBody, ref changingBody, dir);
    if (SelectedBody.HasBought) {
      ObscuredPrefs.SetInt("SELECTED_BODY", selectedBody);
    }
    buyBodyButton.UpdatePrice(SelectedBody);
  }

  public void ChangeHead(int dir) {
    ChangeSelected(heads, ref selectedHead, ref changingHeads, dir);
    if (SelectedHead.HasBought) {
      ObscuredPrefs.SetInt("SELECTED_HEAD", selectedHead);
    }
    buyHeadButton.UpdatePrice(SelectedHead);
  }

  /// <summary>
  /// Called after a purchase so the item now on display becomes the saved choice.
  /// </summary>
  public void ItemHasBought(GlobalData.BuyItems item) {
    if (item == GlobalData.BuyItems.BODY) {
      ObscuredPrefs.SetInt("SELECTED_BODY", selectedBody);
    } else if (item == GlobalData.BuyItems.HEAD) {
      ObscuredPrefs.SetInt("SELECTED_HEAD", selectedHead);
    }
  }

  void DisableChangingBody() {
    changingBody = false;
  }

  void DisableChangingHeads() {
    changingHeads = false;
  }

  IEnumerator RotateBody(bool head, Transform trans, Vector3 pos) {
    Vector3 lastPos = Vector3.zero;
    while ((lastPos - transform.position).magnitude > 0.01f) {
      lastPos = transform.position;
    }

    // Every 0.025 s, value roughly doubles and then adds a step. With speed 10, a factor of 4 and
    // a multiplier of 0.2, the step fraction is 0.2, giving 0.2, 0.56 and then 1.208. The loop
    // then ends and the position snaps to pos.
    float value = 0;
    float headForward = 0;
    while (value < 1) {
      yield return new WaitForSeconds(0.025f);
      head = backButton ? false : head;
      if (head) {
        // The previous frame's backward head offset is restored before the next lerp. The offset
        // therefore does not accumulate.
        trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y,
            trans.localPosition.z + headForward);
      }
      value += (value + (1 - value) * 0.025f * speed * Mathf.Clamp(speedMultiplier, 1,
              4) *
          changingSpeedMultiplyer);
      trans.localPosition = Vector3.Lerp(trans.localPosition, pos, value);
      if (head) {
        // The head dips back by up to 0.5 halfway through the move. For example, value 0.2 gives
        // 0.2.
        headForward = (1 - Mathf.Abs(value * 2 - 1)) *
          0.5f;
        trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y,
            trans.localPosition.z - headForward);
      }
    }
    trans.localPosition = pos;
    speedMultiplier--;
  }

  public bool[] GetBodiesStatus() {
    bool[] status = new bool[bodies.Length];
    for (int i = 0; i < bodies.Length; i++) {
      status[i] = bodies[i].HasBought;
    }
    return status;
  }

  public void SetBodiesStatus(bool[] bodiesStatus) {
    // The input length drives this loop: longer input throws, and items past shorter input keep
    // their state.
    for (int i = 0; i < bodiesStatus.Length; i++) {
      bodies[i].ApplyData(bodiesStatus[i]);
    }
  }

  public void ResetItemsData() {
    heads.ToList().ForEach(h => h.ApplyData(false));
    bodies.ToList().ForEach(b => b.ApplyData(false));
  }

  public bool[] GetHeadsStatus() {
    bool[] status = new bool[heads.Length];
    for (int i = 0; i < heads.Length; i++) {
      status[i] = heads[i].HasBought;
    }
    return status;
  }

  public void SetHeadsStatus(bool[] headsStatus) {
    for (int i = 0; i < headsStatus.Length; i++) {
      heads[i].ApplyData(headsStatus[i]);
    }
  }

  /// <summary>
  /// Hides every direct child. ShowItems re-enables them all and then, through Init, hides the
  /// heads and bodies that are not selected.
  /// </summary>
  void HideItems() {
    foreach (Transform item in transform) {
      item.gameObject.SetActive(false);
    }
  }

  public void ShowItems() {
    foreach (Transform item in transform) {
      item.gameObject.SetActive(true);
    }
    Init();
  }
}
