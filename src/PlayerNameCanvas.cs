/*
 * Each LateUpdate, sets a name label to the parent Player's name and team color and turns it
 * toward the main camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerNameCanvas : MonoBehaviour
{
    Player player;
    Text text;

	private void LateUpdate ()
    {
        if (!text)
            text = GetComponentInChildren<Text>();
        if (!player)
            player = GetComponentInParent<Player>();

        // Hidden or invisible players get an empty label and skip the rotation.
        if(!player.isVisible || player.PlayerData.Invis)
        {
            text.text = string.Empty;
            return;
        }

		if(text.text != player.playerName)
        	text.text = player.playerName;
        if (text.color != GlobalData.GetTeamColor(player.team))
            text.color = GlobalData.GetTeamColor(player.team);

        transform.LookAt(Camera.main.transform);
        // Only the X tilt from LookAt is kept, with yaw fixed at 180 and roll at 0.
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, 180f, 0f);
	}
}
