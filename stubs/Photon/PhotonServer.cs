// Stand-in for Photon PUN 1: the server side. A game's server is not rebuilt: this in-process "server" is
// just the set of rooms, and this client is its only player. Tests may add a room "made by another player"
// (PhotonServer.AddRoom), let another player join this client's room (JoinOtherPlayer) and start over (Reset).
using System;
using System.Collections.Generic;
using System.Linq;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonServer
{
    internal static readonly List<Room> rooms = new List<Room>();

    /// <summary>
    /// Test hook: a room on the server as if another player had made it (that player is in it and is its
    /// master client). All its custom properties are listed in the lobby (so JoinRandomRoom can match them).
    /// maxPlayers 0 means no limit. Returns the room; throws if the name is in use.
    /// </summary>
    public static Room AddRoom(string name, Hashtable customProperties, bool isOpen, int maxPlayers)
    {
        if (string.IsNullOrEmpty(name)) throw new ArgumentException("A room needs a name.", "name");
        if (Find(name) != null) throw new InvalidOperationException("A room named '" + name + "' exists already.");

        var options = new RoomOptions { IsOpen = isOpen, CustomRoomProperties = customProperties };
        var room = new Room(name, options);
        room.MaxPlayers = maxPlayers;
        room.PropertiesListedInLobby = customProperties == null
            ? new string[0]
            : customProperties.Keys.OfType<string>().ToArray();
        room.AddPlayer(new PhotonPlayer(false, room.NextActorNr(), string.Empty));
        rooms.Add(room);
        if (PhotonNetwork.insideLobby)
            PhotonHandler.Enqueue(() => PhotonHandler.Broadcast("OnReceivedRoomListUpdate", b => b.OnReceivedRoomListUpdate()));
        return room;
    }

    /// <summary>
    /// Test hook: another player joins the room this client is in; OnPhotonPlayerConnected follows on a later
    /// frame, as from the network. Returns that player.
    /// </summary>
    public static PhotonPlayer JoinOtherPlayer(string nick)
    {
        Room room = PhotonNetwork.room;
        if (room == null) throw new InvalidOperationException("This client is in no room.");
        var other = new PhotonPlayer(false, room.NextActorNr(), nick ?? string.Empty);
        room.AddPlayer(other);
        PhotonHandler.Enqueue(() => PhotonHandler.Broadcast("OnPhotonPlayerConnected", b => b.OnPhotonPlayerConnected(other)));
        return other;
    }

    /// <summary>
    /// Test hook: forgets every room, the connection, the local player (new, in no room, no name), the
    /// view registry, the queued callbacks and the settings — as at the start of the program.
    /// </summary>
    public static void Reset()
    {
        rooms.Clear();
        PhotonHandler.ResetQueue();
        PhotonView.ResetRegistry();
        PhotonNetwork.ResetState();
    }

    internal static Room Find(string name)
    {
        return rooms.FirstOrDefault(r => r.Name == name);
    }

    internal static Room Create(string name, RoomOptions options)
    {
        var room = new Room(name, options);
        rooms.Add(room);
        return room;
    }

    /// <summary>Drops a room nobody is in any more.</summary>
    internal static void RemoveIfEmpty(Room room)
    {
        if (room.players.Count == 0)
        {
            rooms.Remove(room);
            room.removedFromList = true;
        }
    }

    /// <summary>
    /// An open, visible room with space whose lobby-listed properties hold every expected value (as Photon,
    /// random matchmaking sees only the properties a room lists for the lobby).
    /// </summary>
    internal static Room FindRandom(Hashtable expected, int expectedMaxPlayers)
    {
        foreach (Room room in rooms)
        {
            if (!room.IsOpen || !room.IsVisible) continue;
            if (IsFull(room)) continue;
            if (expectedMaxPlayers > 0 && room.MaxPlayers != expectedMaxPlayers) continue;
            bool fits = true;
            if (expected != null)
                foreach (System.Collections.DictionaryEntry e in expected)
                    if (!ListedInLobby(room, e.Key) || !room.CustomProperties.ContainsKey(e.Key)
                        || !ValuesMatch(room.CustomProperties[e.Key], e.Value))
                    {
                        fits = false;
                        break;
                    }
            if (fits) return room;
        }
        return null;
    }

    /// <summary>Whether the lobby (and so random matchmaking) sees this room property.</summary>
    internal static bool ListedInLobby(Room room, object key)
    {
        string name = key as string;
        return name != null && room.PropertiesListedInLobby != null && room.PropertiesListedInLobby.Contains(name);
    }

    internal static bool IsFull(Room room)
    {
        return room.MaxPlayers > 0 && room.PlayerCount >= room.MaxPlayers;
    }

    /// <summary>
    /// Equal values; whole numbers and enums compare by number, as both would travel as numbers.
    /// </summary>
    internal static bool ValuesMatch(object a, object b)
    {
        if (Equals(a, b)) return true;
        if (a == null || b == null) return false;
        if (IsWhole(a) && IsWhole(b)) return Convert.ToInt64(a) == Convert.ToInt64(b);
        return false;
    }

    static bool IsWhole(object v)
    {
        if (v is Enum) return true;
        switch (Type.GetTypeCode(v.GetType()))
        {
            case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16:
            case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64:
                return true;
            default:
                return false;
        }
    }

    /// <summary>Merges props into target (null removes the key) and returns a copy of what was set.</summary>
    internal static Hashtable Merge(Hashtable target, Hashtable props)
    {
        var changed = new Hashtable();
        foreach (System.Collections.DictionaryEntry e in props)
        {
            if (e.Value == null) target.Remove(e.Key);
            else target[e.Key] = e.Value;
            changed[e.Key] = e.Value;
        }
        return changed;
    }
}
