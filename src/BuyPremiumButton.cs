/*
 * Debug-only button that starts premium time for periodInDays days through
 * Helper.StartPremiumTime; in non-debug builds, Awake destroys its object.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class BuyPremiumButton : MonoBehaviour
{

    public double periodInDays;

    // Use this for initialization
    void Awake()
    {
        if (!Debug.isDebugBuild)
        {
            Destroy(gameObject);
        }
    }

    public void BuyPremium()
    {
        Helper.StartPremiumTime(periodInDays);
    }
}
