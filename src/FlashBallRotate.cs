/*
 * Each frame snaps the object to a new random rotation, because Lerp with factor 1 returns the
 * target outright.
 */
using UnityEngine;

public class FlashBallRotate : MonoBehaviour
{
    float lastTime;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, new Vector3(Random.value * 360, Random.value * 360, Random.value * 360), 1);
    }
}
