/*
 * Keeps a fixed ring of pre-made flash objects. Init instantiates count inactive copies under the
 * PoolMaster, and SpawnObject(pos, dir) reuses the next one in turn, moving and activating it even
 * if it is still showing. Only that overload spawns anything; the others return null.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlashsPool : Pool
{
    public GameObject prefab;
    public int count;
    List<GameObject> pool;
    int curObject;

    public override void Init()
    {
        curObject = 0;
        pool = new List<GameObject>();

        for (int i = 0; i < count; i++)
        {
            GameObject obj = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity);
            obj.SetActive(false);
            obj.transform.SetParent(PoolMaster.instance.transform);
            pool.Add(obj);
        }
    }

    public override GameObject SpawnObject(Vector3 pos, Vector3 dir)
    {
        // The index advances before use, so with count 3 the spawns go 1, 2, 0, 1. Init must have
        // run with a count of at least 1.
        curObject++;
        if (curObject >= pool.Count)
            curObject = 0;

        // dir is not used.
        pool[curObject].transform.position = pos;
        pool[curObject].SetActive(true);

        return pool[curObject];
    }

    public override GameObject SpawnObject(Vector3 pos, Quaternion rot)
    {
        return null;
    }

    public override GameObject SpawnObject(Vector3 pos, Quaternion rot, int viewID)
    {
        return null;
    }

    public override void LateUpdate()
    {
    }

    public override GameObject SpawnBullet(Vector3 pos, Quaternion rot, float lifetime, float bulletSpeed, float damage, int viewID, int weapon)
    {
        return null;
    }

    public override GameObject SpawnObjectWithColor(Vector3 pos, Quaternion rot, Color color)
    {
        return null;
    }

    public override GameObject SpawnObjectWithColor(Vector3 pos, Vector3 dir, Vector4 color)
    {
        return null;
    }
}
