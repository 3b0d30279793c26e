/*
 * Debug-only button that resets saved data through SavingData.ResetData; in non-debug builds,
 * Awake destroys its object.
 */
using UnityEngine;

public class ClearPrefsButton : MonoBehaviour
{


    // Use this for initialization
    void Awake()
    {
        if (!Debug.isDebugBuild)
        {
            Destroy(gameObject);
        }
    }

    public void ClearPrefs()
    {
        SavingData.ResetData();
    }
}
