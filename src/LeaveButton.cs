/*
 * Leaves the current room through UIMaster when the button is clicked.
 */
using UnityEngine;

public class LeaveButton : MonoBehaviour
{
    public void OnClick()
    {
        UIMaster.instance.LeaveRoom();
    }
}
