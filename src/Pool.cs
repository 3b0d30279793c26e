using UnityEngine;

/// <summary>
/// Base of the pools PoolMaster collects from its children. bulletName is the lookup key, so it
/// must be unique under one PoolMaster.
/// </summary>
public abstract class Pool : Photon.PunBehaviour
{
    public string bulletName;

    /// <summary>
    /// Called once by PoolMaster.Awake, right after the pool is registered.
    /// </summary>
    public abstract void    Init();
    public abstract void    LateUpdate();

    #region SpawnObjects
    /// <summary>
    /// Spawn a bullet.
    /// </summary>
    public abstract GameObject      SpawnBullet(Vector3 pos, Quaternion rot, float lifetime, float bulletSpeed, float damage, int viewID, int weapon);

    /// <summary>
    /// Spawn an effect that needs a position and direction.
    /// </summary>
    public abstract GameObject      SpawnObject(Vector3 pos, Vector3 dir);

    /// <summary>
    /// Spawn an effect that needs a position and rotation.
    /// </summary>
    public abstract GameObject      SpawnObject(Vector3 pos, Quaternion rot);

    /// <summary>
    /// Spawn an effect that needs a position, rotation and view id.
    /// </summary>
    public abstract GameObject      SpawnObject(Vector3 pos, Quaternion rot, int viewID);



    /// <summary>
    /// Spawn an effect that needs a position and rotation.
    /// </summary>
    public abstract GameObject SpawnObjectWithColor(Vector3 pos, Quaternion rot, Color color);

    /// <summary>
    /// Spawn an effect that needs a position and direction.
    /// </summary>
    public abstract GameObject SpawnObjectWithColor(Vector3 pos, Vector3 dir, Vector4 color);
    #endregion
}
