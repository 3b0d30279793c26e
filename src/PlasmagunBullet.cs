using UnityEngine;

/// <summary>
/// Each frame resets the local rotation, then adds the signed angle toward the main camera to the X
/// angle, turning the sprite about one axis to face the camera.
/// </summary>
public class PlasmagunBullet : MonoBehaviour
{

    void Update()
    {
        GetComponent<Transform>().localEulerAngles = new Vector3(0, -90, 0);
        Vector3 relative = -GetComponent<Transform>().InverseTransformPoint(Camera.main.transform.position);
        float angle = Vector2.Angle(new Vector2(relative.z, relative.y), new Vector2(0, 1)) * Mathf.Sign(relative.z);
        GetComponent<Transform>().eulerAngles = new Vector3(GetComponent<Transform>().eulerAngles.x + 90 + angle, GetComponent<Transform>().eulerAngles.y, GetComponent<Transform>().eulerAngles.z);
    }
}
