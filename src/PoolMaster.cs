using UnityEngine;

/// <summary>
/// Single point for pooled spawns. Each Send method can mirror the spawn to the other clients by
/// RPC, then spawns the local copy.
/// </summary>
public class PoolMaster : Photon.PunBehaviour
{
    public static   PoolMaster instance;
    public PoolDictionary poolDict = new PoolDictionary();

    #region Unity functions
    void Awake()
    {
        // A second PoolMaster destroys itself before registering anything, so the first instance
        // keeps serving every spawn.
        if (instance == null)
            instance = this;
        else
        {
            DestroyImmediate(gameObject);
            return;
        }

        Pool[] list = GetComponentsInChildren<Pool>();

        for (int i = 0; i < list.Length; i++)
        {
            // Add throws on a duplicate bulletName, which ends Awake. Any later pools then stay
            // unregistered and uninitialized.
            poolDict.Add(list[i].bulletName, list[i]);
            list[i].Init();
        }
    }
    #endregion

    #region SpawnObjects
    /// <summary>
    /// Spawn a bullet.
    /// </summary>
    public GameObject       SendSpawnBullet(string name, Vector3 pos, Quaternion rot, float lifetime, float bulletSpeed, float damage, int viewID, bool rpc, int weapon)
    {
        if (rpc)
        {
            // The RPC goes to Others only, because the sender spawns its own copy below.
            // SendOutgoingCommands pushes the message at once rather than at the next send tick.
            photonView.RPC("OnSendSpawnBullet", PhotonTargets.Others, name, pos, rot, lifetime, bulletSpeed, damage, viewID, weapon);
            PhotonNetwork.SendOutgoingCommands();
        }

        Pool tmp;

        if (poolDict.TryGetValue(name, out tmp))
            return tmp.SpawnBullet(pos, rot, lifetime, bulletSpeed, damage, viewID, weapon);

        // An unknown name returns null here, but with rpc set the message has already gone to the
        // other clients.
        return null;
    }

    /// <summary>
    /// Spawn a bullet RPC callback.
    /// </summary>
    [PunRPC]
    void OnSendSpawnBullet(string name, Vector3 pos, Quaternion rot, float lifetime, float bulletSpeed, float damage, int viewID, int weapon)
    {
        Pool tmp;
                    
        if (poolDict.TryGetValue(name, out tmp))
            tmp.SpawnBullet(pos, rot, lifetime, bulletSpeed, damage, viewID, weapon);
    }



    /// <summary>
    /// Spawn an effect that needs a position and direction.
    /// </summary>
    public GameObject       SendSpawnObject(string name, Vector3 pos, Vector3 dir, bool rpc = false)
    {
        if (rpc)
        {
            // Both receivers are named OnSendSpawnObject. Only the argument types, Vector3 dir
            // against Quaternion rot, set them apart.
            photonView.RPC("OnSendSpawnObject", PhotonTargets.Others, name, pos, dir);
            PhotonNetwork.SendOutgoingCommands();
        }

        Pool tmp;

        if (poolDict.TryGetValue(name, out tmp))
            return tmp.SpawnObject(pos, dir);

        return null;
    }

    /// <summary>
    /// Spawn an effect that needs a position and direction.
    /// </summary>
    [PunRPC]
    void OnSendSpawnObject(string name, Vector3 pos, Vector3 dir)
    {
        Pool tmp;

        if (poolDict.TryGetValue(name, out tmp))
            tmp.SpawnObject(pos, dir);
    }



    /// <summary>
    /// Spawn an effect that needs a position and rotation.
    /// </summary>
    public GameObject       SendSpawnObject(string name, Vector3 pos, Quaternion rot, bool rpc = false)
    {
        if (rpc)
        {
            photonView.RPC("OnSendSpawnObject", PhotonTargets.Others, name, pos, rot);
            PhotonNetwork.SendOutgoingCommands();
        }

        Pool tmp;

        if (poolDict.TryGetValue(name, out tmp))
            return tmp.SpawnObject(pos, rot);

        return null;
    }

    /// <summary>
    /// Spawn an effect that needs a position and rotation.
    /// </summary>
    [PunRPC]
    void OnSendSpawnObject(string name, Vector3 pos, Quaternion rot)
    {
        Pool tmp;

        if (poolDict.TryGetValue(name, out tmp))
            tmp.SpawnObject(pos, rot);
    }



    /// <summary>
    /// Spawn an effect that needs a position and rotation.
    /// </summary>
    public GameObject       SendSpawnGrenade(string name, Vector3 pos, Quaternion rot, int id, bool rpc = true)
    {
        // Unlike the object overloads, grenades mirror to other clients by default. id reaches the
        // pool as its view id.
        if (rpc)
        {
            photonView.RPC("OnSendSpawnGrenade", PhotonTargets.Others, name, pos, rot, id);
            PhotonNetwork.SendOutgoingCommands();
        }

        Pool tmp;

        if (poolDict.TryGetValue(name, out tmp))
            return tmp.SpawnObject(pos, rot, id);

        return null;
    }

    /// <summary>
    /// Spawn an effect that needs a position and rotation.
    /// </summary>
    [PunRPC]
    void OnSendSpawnGrenade(string name, Vector3 pos, Quaternion rot, int id)
    {
        Pool tmp;

        if (poolDict.TryGetValue(name, out tmp))
            tmp.SpawnObject(pos, rot, id);
    }
    #endregion

    #region SpawnObjectsWithColor
    /// <summary>
    /// Spawn an effect that needs a position and rotation.
    /// </summary>
    public GameObject SendSpawnFXWithColor(string name, Vector3 pos, Quaternion rot, Color col, bool rpc)
    {
        if (rpc)
        {
            // The colour travels as two Vector2s, (r, g) and (b, a), since Color is not among
            // PUN's built-in serializable types.
            photonView.RPC("OnSendSpawnFXWithColor", PhotonTargets.Others, name, pos, rot, new Vector2(col.r, col.g), new Vector2(col.b, col.a));
            PhotonNetwork.SendOutgoingCommands();
        }

        Pool tmp;

        if (poolDict.TryGetValue(name, out tmp))
            return tmp.SpawnObjectWithColor(pos, rot, col);

        return null;
    }

    /// <summary>
    /// UNSAFE CALLBACK. Only use for particle color purposes. Spawn an effect that needs a position and rotation and also 
    /// received its color from the other machines.
    /// </summary>
    [PunRPC]
    public void OnSendSpawnFXWithColor(string name, Vector3 pos, Quaternion rot, Vector2 col1, Vector2 col2)
    {
        // For example, (1, 0.2) and (0.2, 1) rebuild Color(1, 0.2, 0.2, 1).
        Color col = new Color(col1.x, col1.y, col2.x, col2.y);

        Pool tmp;

        if (poolDict.TryGetValue(name, out tmp))
            tmp.SpawnObjectWithColor(pos, rot, col);
    }


    /// <summary>
    /// Spawn an effect that needs a position and direction.
    /// </summary>
    public GameObject SendSpawnFXWithColor(string name, Vector3 pos, Vector3 dir, Color col, bool rpc)
    {
        if (rpc)
        {
            photonView.RPC("OnSendSpawnFXWithColor", PhotonTargets.Others, name, pos, dir, new Vector2(col.r, col.g), new Vector2(col.b, col.a));
            PhotonNetwork.SendOutgoingCommands();
        }

        Pool tmp;

        // col converts implicitly to the Vector4 this pool overload takes.
        if (poolDict.TryGetValue(name, out tmp))
            return tmp.SpawnObjectWithColor(pos, dir, col);

        return null;
    }

    /// <summary>
    /// UNSAFE CALLBACK. Only use for particle color purposes. Spawn an effect that needs a position and direction and also 
    /// received its color from the other machines.
    /// </summary>
    [PunRPC]
    public void OnSendSpawnFXWithColor(string name, Vector3 pos, Vector3 dir, Vector2 col1, Vector2 col2)
    {
        Color col = new Color(col1.x, col1.y, col2.x, col2.y);

        Pool tmp;

        if (poolDict.TryGetValue(name, out tmp))
            tmp.SpawnObjectWithColor(pos, dir, col);
    }
    #endregion
}
