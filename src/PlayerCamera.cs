using UnityEngine;

/// <summary>
/// Game camera: follows the local player from a fixed offset and applies GlobalData.cameraShake,
/// which weapons and hits set, letting it fade out.
/// </summary>
public class PlayerCamera : MonoBehaviour
{
    static PlayerCamera instance;

    /// <summary>
    /// Static, so a player added before the camera wakes is still followed.
    /// </summary>
    static Transform player;

    public Vector3 offset = new Vector3(0f, 16f, -8f);
    public float followSpeed = 8f;

    /// <summary>
    /// How far the shake may push the camera, and how fast it fades (per second).
    /// </summary>
    public float maxShake = 3f;
    public float shakeDamping = 8f;

    Vector3 followPosition;

    void Awake()
    {
        instance = this;
        followPosition = transform.position;
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    public static void AddPlayer(Transform playerTransform)
    {
        player = playerTransform;
        GlobalData.cameraShake = Vector3.zero;

        // A new player is looked at at once, not panned to.
        if (instance != null && player != null)
            instance.followPosition = player.position + instance.offset;
    }

    public static void ClearPlayer()
    {
        player = null;
        GlobalData.cameraShake = Vector3.zero;
    }

    void LateUpdate()
    {
        if (player != null)
        {
            followPosition = Vector3.Lerp(followPosition, player.position + offset, Mathf.Clamp01(followSpeed * Time.deltaTime));
        }
        else if (GlobalData.cameraShake == Vector3.zero)
        {
            // Nobody to follow and nothing to shake: the camera is left where it is.
            followPosition = transform.position;
            return;
        }

        Vector3 shake = Vector3.ClampMagnitude(GlobalData.cameraShake, maxShake);
        transform.position = followPosition + shake;

        // Exponential fade, frame rate independent; it stops while the game is paused.
        GlobalData.cameraShake *= Mathf.Exp(-shakeDamping * Time.deltaTime);

        if (GlobalData.cameraShake.sqrMagnitude < 0.0001f)
            GlobalData.cameraShake = Vector3.zero;
    }
}
