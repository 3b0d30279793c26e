/*
 * Queues hint messages and shows them one at a time through a static API, so callers need no
 * reference to the panel. ShowHint instantiates a Hint under the panel, prepares its text and
 * queues it. Update then takes hints off the queue, showing one about every half second. Awake
 * must run before any ShowHint call, because it fills the static prefab and parent fields. Clear
 * destroys every hint object spawned since the last Clear.
 */
using System.Collections.Generic;
using UnityEngine;

public class HintPanel : MonoBehaviour
{
    public GameObject HintPrefab;
    private static List<GameObject> hintsList = new List<GameObject>();
    private static List<Hint> hintQueue = new List<Hint>();
    private static float hintTimer = 0.5f;
    private static GameObject hintPrefab;
    private static Transform panelTransform;

    private void Awake()
    {
        hintPrefab = HintPrefab;
        panelTransform = transform;
    }

    private void Update()
    {

        if (hintQueue.Count > 0)
        {
            hintTimer -= IOTime.unscaledDeltaTime;
            if (hintTimer <= 0)
            {
                if (hintQueue[0] != null)
                {
                    hintQueue[0].ShowMessage();
                    // The timer is reset only after a hint is shown, so a null entry is dropped
                    // and the next entry is handled on the following frame without a new wait.
                    hintTimer = 0.5f;
                }
                hintQueue.RemoveAt(0);
            }
        }
    }

    public static void ShowHint(string hintText, float showTime)
    {
        // In training mode no hint object is created or queued.
        if (GamemodeManager.CurrentGamemode.GetGamemodeType() == GlobalData.Gamemode.TRAINING)
            return;
        GameObject go = Instantiate(hintPrefab, panelTransform);
        go.transform.localScale = new Vector3(1, 1, 1);
        hintsList.Add(go);
        go.GetComponent<Hint>().PrepareMessage(hintText, showTime);
        hintQueue.Add(go.GetComponent<Hint>());
    }

    public static void Clear()
    {
        foreach (GameObject hint in hintsList)
        {
            if (hint != null)
                Destroy(hint);
        }
        hintsList.Clear();
    }
}
