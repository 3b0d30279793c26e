/*
 * Singleton panel showing the selected game server. Awake restores the server saved under
 * GAMESERVER_NAME, defaulting to RUSSIA, and initializes each button. ChangeServer saves the
 * choice, updates the name and flag display, and disconnects any live Photon connection.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServersPanel : MonoBehaviour
{
    public static ServersPanel instance;
    public ServerButton[] buttons;
    public float deltaPos = 0;
    public GameServer currentServer;
    public Text curServerNameText;
    public Image curServerImage;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            DestroyImmediate(gameObject);
        }

        string serverName = PlayerPrefs.GetString("GAMESERVER_NAME", "RUSSIA");
        foreach (ServerButton button in buttons)
        {
            // If no button matches the saved name, currentServer keeps its inspector value.
            if (serverName == button.server.countryName)
            {
                ChangeServer(button.server);
            }
            button.Init();
        }

    }

    public void ChangeServer(GameServer server)
    {
        PlayerPrefs.SetString("GAMESERVER_NAME", server.countryName);
        currentServer = server;
        curServerNameText.text = server.countryName;
        curServerImage.sprite = server.flagSprite;
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.Disconnect();
        }
    }


}
