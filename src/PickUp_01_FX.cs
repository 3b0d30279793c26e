using UnityEngine;

/// <summary>
/// Burst played where something is picked up, tinted with the pickup's colour. It is a pool item:
/// it turns itself off disableTime seconds after each activation.
/// </summary>
public class PickUp_01_FX : MonoBehaviour
{
    public float disableTime = 1f;

    void OnEnable()
    {
        // Clears a pending Disable from an earlier activation before scheduling a new one.
        CancelInvoke();
        Invoke("Disable", disableTime);
    }

    /// <summary>
    /// Tints every renderer of the burst. Accessing material creates a per-renderer instance, so
    /// other bursts keep their colours.
    /// </summary>
    public void SetColor(Color color)
    {
        foreach (Renderer rend in GetComponentsInChildren<Renderer>(true))
        {
            rend.material.SetColor("_Color", color);
        }
    }

    void Disable()
    {
        gameObject.SetActive(false);
    }
}
