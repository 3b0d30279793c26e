/*
 * Button handler that loads the tutorial scene through MenuMaster, then activates the Logo.
 */
using UnityEngine;

public class TutorialButton : MonoBehaviour
{
    public void OnClick()
    {
        MenuMaster.instance.LoadTutorialScene();
        Logo.instance.Activate();
    }
}
