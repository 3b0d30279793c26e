/*
 * Every LateUpdate pins the world yaw to angle, keeping pitch and roll.
 */
using UnityEngine;

[DefaultExecutionOrder(50)]
public class FlagOrientation : MonoBehaviour
{
    public float angle = -180;
    void LateUpdate()
    {
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, angle, transform.eulerAngles.z);
    }
}
