/*
 * One entry in the server list. Init copies the server's country name and flag into the button,
 * and a click applies that server's settings and makes it the panel's current server.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServerButton : MonoBehaviour
{
    public GameServer server;
    [Header("UI Elements")]
    public Text nameText;
    public Image flagImage;

    public void Init()
    {
        nameText.text = server.countryName;
        flagImage.sprite = server.flagSprite;
    }

    public void OnClick()
    {
        server.ApplyServerSettings();
        ServersPanel.instance.ChangeServer(server);
    }
}
