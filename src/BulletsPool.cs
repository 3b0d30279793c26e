/*
 * Preallocates count inactive instances of one prefab under the PoolMaster's transform and hands
 * them out round-robin. Every spawn method moves a shared cursor forward, wrapping to 0 at the
 * pool size, so the oldest instance is reused even if it is still active. The chosen instance is
 * then positioned, configured and activated. The overloads set rotation from a direction or a
 * quaternion, fill Bullet fields, set a PickUp_01_FX color, or attach a Grenade's owner view. Init
 * has to run before any spawn because the list is created there.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletsPool : Pool
{
    public GameObject prefab;
    public int count;

    List<GameObject> pool;
    /// <summary>
    /// Index of the last instance handed out. Each spawn increments it before use, so with count 3
    /// the order is 1, 2, 0, 1, …
    /// </summary>
    int curObject;

    public override void Init()
    {

        // Init starts a fresh list each call, and the new instances are parented under
        // PoolMaster.instance, which must already exist.
        curObject = 0;
        pool = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            GameObject newProj = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity);
            newProj.SetActive(false);
            newProj.transform.SetParent(PoolMaster.instance.transform);
            pool.Add(newProj);
        }
    }

    public override GameObject SpawnBullet(Vector3 pos, Quaternion rot, float lifetime, float bulletSpeed, float damage, int viewID, int weapon)
    {
        curObject++;
        // With count 0 the list is empty and pool[0] is out of range, so a pool that is used needs
        // count of at least 1.
        if (curObject >= pool.Count) curObject = 0;
        pool[curObject].transform.position = pos;
        pool[curObject].transform.rotation = rot;
        // All Bullet fields are written while the object is still inactive, so any enable-time
        // logic sees the new values and not those from its previous use.
        pool[curObject].GetComponent<Bullet>().lifetime = lifetime;
        pool[curObject].GetComponent<Bullet>().speed = bulletSpeed;
        pool[curObject].GetComponent<Bullet>().damage = damage;
        // The weapon int is cast straight to WeaponsNames, and the owner view is looked up again
        // from viewID on every shot.
        pool[curObject].GetComponent<Bullet>().weapon = (GlobalData.WeaponsNames)weapon;
        pool[curObject].GetComponent<Bullet>().parentView = PhotonView.Find(viewID);
        pool[curObject].SetActive(true);
        return pool[curObject];
    }


    public override GameObject SpawnObject(Vector3 pos, Vector3 dir)
    {
        curObject++;
        if (curObject >= pool.Count) curObject = 0;
        pool[curObject].transform.position = pos;
        // LookAt on pos + dir points the object's forward axis along dir.
        pool[curObject].transform.LookAt(new Vector3(pos.x+dir.x,pos.y+dir.y,pos.z+dir.z));
        pool[curObject].SetActive(true);
        return pool[curObject];
    }

    public override GameObject SpawnObject(Vector3 pos, Quaternion rot)
    {
        curObject++;
        if (curObject >= pool.Count) curObject = 0;
        pool[curObject].transform.position = pos;
        pool[curObject].transform.rotation = rot;
        pool[curObject].SetActive(true);
        return pool[curObject];
    }

    public override GameObject SpawnObjectWithColor(Vector3 pos, Quaternion rot, Color color)
    {
        curObject++;
        if (curObject >= pool.Count) curObject = 0;
        pool[curObject].transform.position = pos;
        pool[curObject].transform.rotation = rot;
        // Expects a PickUp_01_FX component on the prefab; GetComponent returns null otherwise and
        // the SetColor call throws.
        pool[curObject].GetComponent<PickUp_01_FX>().SetColor(color);
        pool[curObject].SetActive(true);
        return pool[curObject];
    }

    public override GameObject SpawnObjectWithColor(Vector3 pos, Vector3 dir, Vector4 color)
    {
        // Returns null and leaves the cursor unchanged.
        return null;
    }

    public override GameObject SpawnObject(Vector3 pos, Quaternion rot, int viewID)
    {
        curObject++;
        if (curObject >= pool.Count) curObject = 0;
        // The owner view is set only when the pooled object has a Grenade, so the same overload
        // also spawns plain objects.
        if (pool[curObject].GetComponent<Grenade>())
        {
            pool[curObject].GetComponent<Grenade>().parentView = PhotonView.Find(viewID);
        }
        pool[curObject].transform.position = pos;
        pool[curObject].transform.rotation = rot;
        pool[curObject].SetActive(true);
        return pool[curObject];
    }

    public override void LateUpdate()
    {

    }
}
