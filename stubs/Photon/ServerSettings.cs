// Stand-in for Photon PUN 1: the server settings asset. A game's server is not rebuilt: the "server" lives in
// this process and this client is its only player, so these values are only kept (and shown) here; whatever
// they say, connecting reaches the in-process server.
using ExitGames.Client.Photon;

public class ServerSettings
{
    public enum HostingOption
    {
        NotSet = 0,
        PhotonCloud = 1,
        SelfHosted = 2,
        OfflineMode = 3,
        BestRegion = 4
    }

    public string AppID = "";
    public HostingOption HostType = HostingOption.PhotonCloud;
    public CloudRegionCode PreferredRegion = CloudRegionCode.eu;
    public ConnectionProtocol Protocol = ConnectionProtocol.Udp;
    public string ServerAddress = "";
    public int ServerPort = 5055;
    public PhotonLogLevel PunLogging = PhotonLogLevel.ErrorsOnly;

    public void UseCloud(string cloudAppid)
    {
        HostType = HostingOption.PhotonCloud;
        AppID = cloudAppid;
    }

    public void UseCloud(string cloudAppid, CloudRegionCode code)
    {
        HostType = HostingOption.PhotonCloud;
        AppID = cloudAppid;
        PreferredRegion = code;
    }

    public void UseCloudBestRegion(string cloudAppid)
    {
        HostType = HostingOption.BestRegion;
        AppID = cloudAppid;
    }

    public void UseMyServer(string serverAddress, int serverPort, string application)
    {
        HostType = HostingOption.SelfHosted;
        ServerAddress = serverAddress;
        ServerPort = serverPort;
        AppID = application ?? "master";
    }

    public override string ToString()
    {
        return "ServerSettings: " + HostType + " " + (HostType == HostingOption.SelfHosted ? ServerAddress + ":" + ServerPort : PreferredRegion.ToString());
    }
}
