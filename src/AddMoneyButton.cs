/*
 * Debug-only button that grants moneyCount money through Helper.AddMoney; in non-debug builds,
 * Awake destroys its object.
 */
using UnityEngine;

public class AddMoneyButton : MonoBehaviour
{

    public int moneyCount;

    // Use this for initialization
    void Awake()
    {
        if (!Debug.isDebugBuild)
        {
            Destroy(gameObject);
        }
    }

    public void AddMoney()
    {
        Helper.AddMoney(moneyCount);
    }
}
