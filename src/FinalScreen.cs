using UnityEngine;

public class FinalScreen : MonoBehaviour
{
    // Сделал как отдельный скрипт для привязки к кнопке по чистоте кода.
    // А то в случае чего нельзя будет отделить.
    public void LeaveRoom()
    {
        // This is kept as a separate component so a button can bind to it.
        UIMaster.instance.LeaveRoom();
    }
}
