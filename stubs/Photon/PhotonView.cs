// Stand-in for Photon PUN 1: PhotonView, the network identity of a GameObject. A game's server is not
// rebuilt: the "server" lives in this process and this client is its only player. Views placed in a scene
// get ids on Awake (the smallest free id from 1); views made by PhotonNetwork.Instantiate get ids from 1001.
// RPCs reach the [PunRPC] methods of this client only.
using System.Collections.Generic;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
    static readonly Dictionary<int, PhotonView> registry = new Dictionary<int, PhotonView>();
    internal const int FirstInstantiatedId = 1001;
    static int nextInstantiatedId = FirstInstantiatedId;

    // Public so that a clone (Object.Instantiate) carries them, as Unity carries serialized fields.
    public int viewIdField;
    public int ownerIdField;
    public int creatorActorNr;
    public bool isRuntimeInstantiated;
    public object[] instantiationDataField;

    public ViewSynchronization synchronization = ViewSynchronization.Off;
    public List<Component> ObservedComponents = new List<Component>();

    public int viewID
    {
        get { return viewIdField; }
        set
        {
            Unregister(this);
            viewIdField = value;
            if (value != 0) registry[value] = this;
        }
    }

    /// <summary>Actor number of the owner; 0 for a scene object (owned by the master client).</summary>
    public int ownerId
    {
        get { return ownerIdField; }
        set { ownerIdField = value; }
    }

    public int CreatorActorNr { get { return creatorActorNr; } }

    /// <summary>Placed in the scene or made by InstantiateSceneObject.</summary>
    public bool isSceneView { get { return creatorActorNr == 0; } }

    /// <summary>The owning player; null for scene objects.</summary>
    public PhotonPlayer owner { get { return ownerIdField == 0 ? null : PhotonPlayer.Find(ownerIdField); } }

    /// <summary>True for views of this client, and for scene views while this client is master (or offline).</summary>
    public bool isMine
    {
        get
        {
            if (ownerIdField == 0) return PhotonNetwork.isMasterClient;
            return ownerIdField == PhotonNetwork.player.ID;
        }
    }

    public object[] instantiationData
    {
        get { return instantiationDataField; }
        set { instantiationDataField = value; }
    }

    void Awake()
    {
        if (viewIdField != 0 && !TakenByOther(viewIdField, this))
        {
            registry[viewIdField] = this;
            return;
        }
        // Placed in a scene, or a plain copy of another view: a scene id of its own.
        viewIdField = AllocateFree(1);
        ownerIdField = 0;
        creatorActorNr = 0;
        isRuntimeInstantiated = false;
        registry[viewIdField] = this;
    }

    void OnDestroy()
    {
        Unregister(this);
    }

    /// <summary>Calls the [PunRPC] methods named methodName on this GameObject's behaviours, for the targets that include this client.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (parameters == null) parameters = new object[0];
        if (!PhotonNetwork.connected)
        {
            Debug.LogError("PhotonView.RPC(" + methodName + ") needs a connection (or offline mode); nothing was sent.");
            return;
        }
        switch (target)
        {
            case PhotonTargets.All:
            case PhotonTargets.AllBuffered:
                PhotonRpc.Execute(this, methodName, parameters, new PhotonMessageInfo(PhotonNetwork.player, PhotonNetwork.time, this));
                break;
            case PhotonTargets.MasterClient:
                if (PhotonNetwork.isMasterClient)
                    PhotonRpc.Execute(this, methodName, parameters, new PhotonMessageInfo(PhotonNetwork.player, PhotonNetwork.time, this));
                break;
            case PhotonTargets.AllViaServer:
            case PhotonTargets.AllBufferedViaServer:
                {
                    object[] args = (object[])parameters.Clone();
                    var info = new PhotonMessageInfo(PhotonNetwork.player, PhotonNetwork.time, this);
                    PhotonHandler.Enqueue(() =>
                    {
                        if (this != null) PhotonRpc.Execute(this, methodName, args, info);
                    });
                }
                break;
            default:
                // Others / OthersBuffered: there is no other client.
                break;
        }
    }

    /// <summary>An RPC to one player: runs here when that player is this client, else reaches nobody.</summary>
    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        if (parameters == null) parameters = new object[0];
        if (!PhotonNetwork.connected)
        {
            Debug.LogError("PhotonView.RPC(" + methodName + ") needs a connection (or offline mode); nothing was sent.");
            return;
        }
        if (targetPlayer != null && targetPlayer.IsLocal)
            PhotonRpc.Execute(this, methodName, parameters, new PhotonMessageInfo(PhotonNetwork.player, PhotonNetwork.time, this));
    }

    /// <summary>The live view with that id, else null.</summary>
    public static PhotonView Find(int viewID)
    {
        PhotonView view;
        if (!registry.TryGetValue(viewID, out view)) return null;
        if (view == null)
        {
            registry.Remove(viewID);
            return null;
        }
        return view;
    }

    public static PhotonView Get(Component component)
    {
        return component == null ? null : component.GetComponent<PhotonView>();
    }

    public static PhotonView Get(GameObject gameObj)
    {
        return gameObj == null ? null : gameObj.GetComponent<PhotonView>();
    }

    public override string ToString()
    {
        return string.Format("View ({0}){1} on {2}{3}", ownerIdField, viewIdField, this != null ? gameObject.name : "GO==null",
            isSceneView ? " (scene)" : string.Empty);
    }

    // ---- registry ---------------------------------------------------------------------------------------

    static bool TakenByOther(int id, PhotonView view)
    {
        PhotonView other;
        return registry.TryGetValue(id, out other) && other != null && !ReferenceEquals(other, view);
    }

    static void Unregister(PhotonView view)
    {
        PhotonView known;
        if (view.viewIdField != 0 && registry.TryGetValue(view.viewIdField, out known) && ReferenceEquals(known, view))
            registry.Remove(view.viewIdField);
    }

    /// <summary>The smallest id from `from` up that no live view holds.</summary>
    static int AllocateFree(int from)
    {
        int id = from;
        while (TakenByOther(id, null)) id++;
        return id;
    }

    internal static int AllocateInstantiatedId()
    {
        int id = AllocateFree(nextInstantiatedId);
        nextInstantiatedId = id + 1;
        return id;
    }

    /// <summary>Gives a view made by PhotonNetwork.Instantiate its id, owner and data.</summary>
    internal void SetupInstantiated(int id, int ownerActor, int creatorActor, object[] data)
    {
        Unregister(this);
        viewIdField = id;
        ownerIdField = ownerActor;
        creatorActorNr = creatorActor;
        isRuntimeInstantiated = true;
        instantiationDataField = data;
        registry[id] = this;
    }

    /// <summary>Takes the view out of the registry at once (PhotonNetwork.Destroy), before the engine destroys it.</summary>
    internal void Forget()
    {
        Unregister(this);
    }

    internal static void ResetRegistry()
    {
        registry.Clear();
        nextInstantiatedId = FirstInstantiatedId;
    }
}

public static class GameObjectExtensions
{
    public static PhotonView GetPhotonView(this GameObject go)
    {
        return go == null ? null : go.GetComponent<PhotonView>();
    }
}
