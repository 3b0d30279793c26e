// Stand-in for Photon PUN 1: Photon.MonoBehaviour (with its photonView) and Photon.PunBehaviour (the
// callbacks). A game's server is not rebuilt: the "server" lives in this process and this client is its only
// player. The callbacks are called directly (they are virtual) on every active PunBehaviour, on a later
// frame than the call that caused them.
using System;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        [NonSerialized] PhotonView pvCache;

        /// <summary>The PhotonView on this GameObject (null when there is none).</summary>
        public PhotonView photonView
        {
            get
            {
                if (pvCache == null || pvCache.gameObject != gameObject) pvCache = GetComponent<PhotonView>();
                return pvCache;
            }
        }
    }

    public class PunBehaviour : Photon.MonoBehaviour
    {
        public virtual void OnConnectedToPhoton() { }
        public virtual void OnConnectedToMaster() { }
        public virtual void OnDisconnectedFromPhoton() { }
        public virtual void OnJoinedLobby() { }
        public virtual void OnLeftLobby() { }
        public virtual void OnReceivedRoomListUpdate() { }
        public virtual void OnCreatedRoom() { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnLeftRoom() { }
        public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
        public virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient) { }
        public virtual void OnPhotonInstantiate(PhotonMessageInfo info) { }
        public virtual void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged) { }
        public virtual void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps) { }
    }
}
