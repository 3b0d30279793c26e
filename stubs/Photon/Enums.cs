// Stand-in for Photon PUN 1: its enums. A game's server is not rebuilt: the "server" lives in this process
// and this client is its only player.

/// <summary>Who an RPC reaches. Only this client exists, so Others reach nobody.</summary>
public enum PhotonTargets
{
    All,
    Others,
    MasterClient,
    AllBuffered,
    OthersBuffered,
    AllViaServer,
    AllBufferedViaServer
}

/// <summary>Detailed connection state (PhotonNetwork.connectionStateDetailed).</summary>
public enum ClientState
{
    Uninitialized,
    PeerCreated,
    ConnectingToMasterserver,
    ConnectedToMaster,
    JoinedLobby,
    Joining,
    Joined,
    Leaving,
    Disconnecting,
    Disconnected
}

public enum PhotonLogLevel
{
    ErrorsOnly,
    Informational,
    Full
}

/// <summary>Photon Cloud regions (the settings may name one; every region is this process).</summary>
public enum CloudRegionCode
{
    eu = 0,
    us = 1,
    asia = 2,
    jp = 3,
    none = 4,
    au = 5,
    usw = 6,
    sa = 7,
    cae = 8,
    kr = 9,
    @in = 10,
    ru = 11,
    rue = 12
}

public enum MatchmakingMode : byte
{
    FillRoom = 0,
    SerialMatching = 1,
    RandomMatching = 2
}

public enum LobbyType : byte
{
    Default = 0,
    SqlLobby = 2,
    AsyncRandomLobby = 3
}

/// <summary>How a PhotonView sends its observed components (nothing is sent here).</summary>
public enum ViewSynchronization
{
    Off,
    ReliableDeltaCompressed,
    Unreliable,
    UnreliableOnChange
}
