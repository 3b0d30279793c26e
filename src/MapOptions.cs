using UnityEngine;

/// <summary>
/// Per-map singleton for map-wide actions.
/// </summary>
public class MapOptions : MonoBehaviour
{
    public static MapOptions instance;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else
            DestroyImmediate(this);
    }

    /// <summary>
    /// Removes an object on every client. A networked object goes through Photon, which lets only
    /// its owner or the master client do it; a plain object is destroyed locally.
    /// </summary>
    public void DestroyObjectOnline(GameObject obj)
    {
        if (obj == null)
            return;

        PhotonView view = obj.GetComponent<PhotonView>();

        if (view == null)
        {
            Destroy(obj);
            return;
        }

        if (view.isMine || PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.Destroy(obj);
        }
    }
}
