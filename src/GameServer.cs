using System;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// One entry of the server picker: how the server is shown (country name, flag) and how Photon reaches it.
/// A self-hosted server is reached at serverAddress; a Photon Cloud server in its region; BestRegion lets
/// Photon choose.
/// </summary>
[Serializable]
public class GameServer
{
    public string countryName;
    public Sprite flagSprite;

    [Header("Connection")]
    public ServerSettings.HostingOption hostType = ServerSettings.HostingOption.BestRegion;
    public string serverAddress;
    public CloudRegionCode region;

    /// <summary>
    /// Points PhotonNetwork.PhotonServerSettings at this server. The change takes effect on the next connect.
    /// </summary>
    public void ApplyServerSettings()
    {
        ServerSettings settings = PhotonNetwork.PhotonServerSettings;
        settings.HostType = hostType;

        if (hostType == ServerSettings.HostingOption.SelfHosted)
        {
            settings.ServerAddress = serverAddress;
            settings.Protocol = ConnectionProtocol.Udp;
        }
        else if (hostType == ServerSettings.HostingOption.PhotonCloud)
        {
            settings.PreferredRegion = region;
        }

        Debug.Log("Server settings: " + countryName + " (" + hostType + ")");
    }
}
