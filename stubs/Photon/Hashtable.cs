// Stand-in for Photon PUN 1 (the ExitGames.Client.Photon types it brings). A game's server is not rebuilt:
// the "server" lives in this process and this client is its only player.
using System.Text;

namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Property table of rooms and players. A missing key reads as null, as in Photon.
    /// </summary>
    public class Hashtable : System.Collections.Hashtable
    {
        public Hashtable() { }
        public Hashtable(int capacity) : base(capacity) { }

        public override object Clone()
        {
            var copy = new Hashtable();
            foreach (System.Collections.DictionaryEntry e in this) copy[e.Key] = e.Value;
            return copy;
        }

        public override string ToString()
        {
            var sb = new StringBuilder("{");
            bool first = true;
            foreach (System.Collections.DictionaryEntry e in this)
            {
                if (!first) sb.Append(", ");
                first = false;
                sb.Append('(').Append(e.Key).Append(")=(").Append(e.Value ?? "null").Append(')');
            }
            return sb.Append('}').ToString();
        }
    }

    /// <summary>Transport protocol named in the server settings; nothing goes over a wire here.</summary>
    public enum ConnectionProtocol : byte
    {
        Udp = 0,
        Tcp = 1,
        WebSocket = 4,
        WebSocketSecure = 5
    }
}
