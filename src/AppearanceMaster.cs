/*
 * Chooses a head and a body model, activates them and hands their renderers and shaders to
 * PlayerSpecs on the same object. For a local player the indices come from PlayerPrefs; other
 * callers can pass indices directly. Only the chosen models are switched on, and other heads and
 * bodies are left as they are.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppearanceMaster : MonoBehaviour {
  public int selectedHead;
  public int selectedBody;
  public GameObject[] heads;
  public GameObject[] bodies;

  private bool ai;

  /// <summary>
  /// The AI flag must be stored before the parameterless Init runs, because that overload reads it.
  /// </summary>
  public void Init(bool isAI) {
    ai = isAI;
    Init();
  }

  public void Init() {
    if (ai) {
    } else {
      ApplyAppearance();
    }
  }

  public void ApplyAppearance() {
    // Missing keys are written as 0, so on a first run index 0 is chosen for both the head and the
    // body.
    if (!PlayerPrefs.HasKey("SELECTED_HEAD")) {
      PlayerPrefs.SetInt("SELECTED_HEAD", 0);
    }
    if (!PlayerPrefs.HasKey("SELECTED_BODY")) {
      PlayerPrefs.SetInt("SELECTED_BODY", 0);
    }
    selectedHead = PlayerPrefs.GetInt("SELECTED_HEAD");
    selectedBody = PlayerPrefs.GetInt("SELECTED_BODY");
    // Stored indices are not range-checked, so a saved index past the end of an array throws here.
    heads[selectedHead].SetActive(true);
    bodies[selectedBody].SetActive(true);
    ApplyRenderers();
  }

  public void ApplyAppearance(int headId, int bodyId) {
    selectedHead = headId;
    selectedBody = bodyId;
    heads[selectedHead].SetActive(true);
    bodies[selectedBody].SetActive(true);
    ApplyRenderers();
  }

  /// <summary>
  /// The renderers and shaders are passed as two parallel lists, each with the head first and the
  /// body second.
  /// </summary>
  private void ApplyRenderers() {
    List<Renderer> renders = new List<Renderer>();
    renders.Add(heads[selectedHead].GetComponent<Renderer>());
    renders.Add(bodies[selectedBody].GetComponent<Renderer>());
    List<Shader> shaders = new List<Shader>();
    shaders.Add(heads[selectedHead].GetComponent<Renderer>().material.shader);
    shaders.Add(bodies[selectedBody].GetComponent<Renderer>().material.shader);
    GetComponent<PlayerSpecs>().ApplyRends(renders, shaders);
  }
}
