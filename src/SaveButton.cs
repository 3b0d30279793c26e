/*
 * Button handler that asks GPGServices.instance to save data.
 */
using UnityEngine;

public class SaveButton : MonoBehaviour
{
    public void OnClick()
    {
        GPGServices.instance.SaveData();
    }
}
