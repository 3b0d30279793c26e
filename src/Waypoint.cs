/*
 * Route point data: an ID, whether to stop, and the wait time.
 */
using UnityEngine;
public class Waypoint : MonoBehaviour
{
    public int waypointID;
    public bool needToStop = false;
    public float waitTime = 0.0f;

    public float GetWaitTime()
    {
        return waitTime;
    }
}
