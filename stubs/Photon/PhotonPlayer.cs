// Stand-in for Photon PUN 1: a player of a room. A game's server is not rebuilt: the "server" lives in this
// process and this client is its only player (a room added by a test through PhotonServer.AddRoom also
// holds the one player who "made" it).
using System;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class PhotonPlayer : IComparable<PhotonPlayer>
{
    readonly bool isLocalField;
    string nickName = string.Empty;

    internal PhotonPlayer(bool isLocal, int actorId, string nick)
    {
        isLocalField = isLocal;
        ID = actorId;
        nickName = nick ?? string.Empty;
        CustomProperties = new Hashtable();
    }

    /// <summary>The actor number in the room; -1 while the player is in no room.</summary>
    public int ID { get; internal set; }

    public bool IsLocal { get { return isLocalField; } }
    public bool isLocal { get { return isLocalField; } }

    public string NickName
    {
        get { return nickName; }
        set { nickName = value ?? string.Empty; }
    }

    public string name { get { return NickName; } set { NickName = value; } }

    public string UserId { get; internal set; }

    public Hashtable CustomProperties { get; internal set; }
    public Hashtable customProperties { get { return CustomProperties; } }

    public bool IsMasterClient
    {
        get
        {
            if (isLocalField) return PhotonNetwork.isMasterClient;
            Room room = PhotonNetwork.RoomOrLeaving;
            return room != null && room.masterClientId == ID;
        }
    }

    public bool isMasterClient { get { return IsMasterClient; } }

    /// <summary>
    /// Merges the given properties (a null value removes its key); OnPhotonPlayerPropertiesChanged with
    /// { player, changed properties } reaches the behaviours on a later frame.
    /// </summary>
    public bool SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        if (propertiesToSet == null) return false;
        if (expectedValues != null)
            foreach (System.Collections.DictionaryEntry e in expectedValues)
                if (!PhotonServer.ValuesMatch(CustomProperties[e.Key], e.Value)) return false;

        Hashtable changed = PhotonServer.Merge(CustomProperties, propertiesToSet);
        PhotonHandler.Enqueue(() => PhotonHandler.Broadcast("OnPhotonPlayerPropertiesChanged",
            b => b.OnPhotonPlayerPropertiesChanged(new object[] { this, changed })));
        return true;
    }

    /// <summary>The player with that actor number in the current room (or the local player), else null.</summary>
    public static PhotonPlayer Find(int ID)
    {
        if (PhotonNetwork.player.ID == ID && ID > 0) return PhotonNetwork.player;
        Room room = PhotonNetwork.RoomOrLeaving;
        return room != null ? room.FindPlayer(ID) : null;
    }

    public int CompareTo(PhotonPlayer other)
    {
        return other == null ? 1 : ID.CompareTo(other.ID);
    }

    public override string ToString()
    {
        return string.IsNullOrEmpty(nickName) ? string.Format("#{0:00}", ID) : string.Format("'{0}'", nickName);
    }
}
