// Stand-in for Photon PUN 1: rooms (RoomInfo as listed in the lobby, Room as joined), RoomOptions and
// TypedLobby. A game's server is not rebuilt: the "server" lives in this process (PhotonServer) and this
// client is its only player.
using System.Collections.Generic;
using System.Linq;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// A room as the lobby lists it: a copy taken when the list was asked for, whose CustomProperties hold only
/// the properties the room lists for the lobby.
/// </summary>
public class RoomInfo
{
    protected string nameField;
    protected int maxPlayersField;
    protected bool openField = true;
    protected bool visibleField = true;
    protected int playerCountField;
    protected Hashtable customPropertiesField = new Hashtable();

    protected internal RoomInfo(string roomName, Hashtable properties)
    {
        nameField = roomName;
        if (properties != null)
            foreach (System.Collections.DictionaryEntry e in properties) customPropertiesField[e.Key] = e.Value;
    }

    /// <summary>True when the room was taken off the lobby list.</summary>
    public bool removedFromList { get; internal set; }

    public string Name { get { return nameField; } }
    public string name { get { return nameField; } }
    public int PlayerCount { get { return playerCountField; } }
    public int playerCount { get { return playerCountField; } }
    public int MaxPlayers { get { return maxPlayersField; } }
    public int maxPlayers { get { return maxPlayersField; } }
    public bool IsOpen { get { return openField; } }
    public bool open { get { return openField; } }
    public bool IsVisible { get { return visibleField; } }
    public bool visible { get { return visibleField; } }
    public Hashtable CustomProperties { get { return customPropertiesField; } }
    public Hashtable customProperties { get { return customPropertiesField; } }
    public bool IsLocalClientInside { get { return ReferenceEquals(PhotonNetwork.RoomOrLeaving, this); } }

    internal void CopyStateFrom(RoomInfo r)
    {
        maxPlayersField = r.maxPlayersField;
        openField = r.openField;
        visibleField = r.visibleField;
        playerCountField = r.playerCountField;
    }

    public override bool Equals(object other)
    {
        RoomInfo o = other as RoomInfo;
        return o != null && o.nameField == nameField;
    }

    public override int GetHashCode()
    {
        return nameField == null ? 0 : nameField.GetHashCode();
    }

    public override string ToString()
    {
        return string.Format("Room: '{0}' {1},{2} {3}/{4} players.", nameField, visibleField ? "visible" : "hidden",
            openField ? "open" : "closed", playerCountField, maxPlayersField);
    }
}

/// <summary>
/// A room on the in-process server. PhotonNetwork.room returns the very object the server keeps, so what
/// the client sets (IsOpen, MaxPlayers, custom properties) is at once what the server and the lobby see.
/// </summary>
public class Room : RoomInfo
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal int masterClientId;
    int nextActorNr = 1;

    internal Room(string roomName, RoomOptions options) : base(roomName, options != null ? options.CustomRoomProperties : null)
    {
        if (options != null)
        {
            maxPlayersField = options.MaxPlayers;
            openField = options.IsOpen;
            visibleField = options.IsVisible;
            PropertiesListedInLobby = options.CustomRoomPropertiesForLobby ?? new string[0];
            AutoCleanUp = options.CleanupCacheOnLeave;
        }
        else
        {
            PropertiesListedInLobby = new string[0];
            AutoCleanUp = true;
        }
    }

    public new int MaxPlayers { get { return maxPlayersField; } set { maxPlayersField = value < 0 ? 0 : value; } }
    public new int maxPlayers { get { return maxPlayersField; } set { MaxPlayers = value; } }
    public new bool IsOpen { get { return openField; } set { openField = value; } }
    public new bool open { get { return openField; } set { openField = value; } }
    public new bool IsVisible { get { return visibleField; } set { visibleField = value; } }
    public new bool visible { get { return visibleField; } set { visibleField = value; } }

    public string[] PropertiesListedInLobby { get; set; }
    public bool AutoCleanUp { get; private set; }

    /// <summary>
    /// Merges the given properties into the room's (a null value removes its key). With expectedValues,
    /// nothing changes unless each expected key currently holds that value. OnPhotonCustomRoomPropertiesChanged
    /// reaches the behaviours on a later frame.
    /// </summary>
    public bool SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        if (propertiesToSet == null) return false;
        if (expectedValues != null)
            foreach (System.Collections.DictionaryEntry e in expectedValues)
                if (!PhotonServer.ValuesMatch(customPropertiesField[e.Key], e.Value)) return false;

        Hashtable changed = PhotonServer.Merge(customPropertiesField, propertiesToSet);
        if (ReferenceEquals(PhotonNetwork.RoomOrLeaving, this))
            PhotonHandler.Enqueue(() => PhotonHandler.Broadcast("OnPhotonCustomRoomPropertiesChanged",
                b => b.OnPhotonCustomRoomPropertiesChanged(changed)));
        return true;
    }

    internal int NextActorNr()
    {
        return nextActorNr++;
    }

    internal void AddPlayer(PhotonPlayer p)
    {
        players.Add(p);
        if (masterClientId == 0) masterClientId = p.ID;
        playerCountField = players.Count;
    }

    internal void RemovePlayer(PhotonPlayer p)
    {
        players.Remove(p);
        playerCountField = players.Count;
        if (masterClientId == p.ID)
            masterClientId = players.Count > 0 ? players.Min(x => x.ID) : 0;
    }

    internal PhotonPlayer FindPlayer(int id)
    {
        return players.FirstOrDefault(p => p.ID == id);
    }

    /// <summary>The copy the lobby list hands out (with the properties listed for the lobby only).</summary>
    internal RoomInfo Snapshot()
    {
        var listed = new Hashtable();
        foreach (System.Collections.DictionaryEntry e in customPropertiesField)
            if (PhotonServer.ListedInLobby(this, e.Key)) listed[e.Key] = e.Value;
        var info = new RoomInfo(nameField, listed);
        info.CopyStateFrom(this);
        return info;
    }
}

/// <summary>Options of a room to create.</summary>
public class RoomOptions
{
    bool isVisibleField = true;
    bool isOpenField = true;

    public bool IsVisible { get { return isVisibleField; } set { isVisibleField = value; } }
    public bool isVisible { get { return isVisibleField; } set { isVisibleField = value; } }
    public bool IsOpen { get { return isOpenField; } set { isOpenField = value; } }
    public bool isOpen { get { return isOpenField; } set { isOpenField = value; } }
    public byte MaxPlayers;
    public byte maxPlayers { get { return MaxPlayers; } set { MaxPlayers = value; } }
    public int PlayerTtl;
    public int EmptyRoomTtl;
    public bool CleanupCacheOnLeave = true;
    public bool cleanupCacheOnLeave { get { return CleanupCacheOnLeave; } set { CleanupCacheOnLeave = value; } }
    public Hashtable CustomRoomProperties;
    public Hashtable customRoomProperties { get { return CustomRoomProperties; } set { CustomRoomProperties = value; } }
    public string[] CustomRoomPropertiesForLobby = new string[0];
    public string[] customRoomPropertiesForLobby { get { return CustomRoomPropertiesForLobby; } set { CustomRoomPropertiesForLobby = value; } }
    public string[] Plugins;
    public bool SuppressRoomEvents;
    public bool PublishUserId;
}

/// <summary>A lobby by name and type; every room of the in-process server is listed in each lobby.</summary>
public class TypedLobby
{
    public string Name;
    public LobbyType Type;
    public static readonly TypedLobby Default = new TypedLobby();

    public bool IsDefault { get { return Type == LobbyType.Default && string.IsNullOrEmpty(Name); } }

    public TypedLobby()
    {
        Name = string.Empty;
        Type = LobbyType.Default;
    }

    public TypedLobby(string name, LobbyType type)
    {
        Name = name;
        Type = type;
    }

    public override string ToString()
    {
        return string.Format("lobby '{0}'[{1}]", Name, Type);
    }
}
