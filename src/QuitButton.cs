/*
 * On release of the "escape" input button, or when Quit is called, asks the ad manager to run its
 * before-exit step.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using CyneVik.Ads;

public class QuitButton : MonoBehaviour
{

    private void Update()
    {
        if (CrossPlatformInputManager.GetButtonUp("escape"))
        {
            Quit();
        }
    }

    public void Quit()
    {
        AdManager.Instance.ShowBeforeExit();
    }


}
