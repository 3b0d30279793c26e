using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// On-screen stick. Dragging away from the press point sets two CrossPlatformInput axes to the
/// offset divided by radius, at most 1 in length. The movement stick drives "Horizontal" and
/// "Vertical"; the aiming stick drives "RotX" and "RotZ" and also reports how long it is held
/// ("PressTime", which fires the weapon past 0.3 s) and a short tap ("shootTap").
/// </summary>
public class IOStick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public string horizontalAxisName = "Horizontal";
    public string verticalAxisName = "Vertical";

    /// <summary>
    /// Optional: axis holding the seconds the stick has been held, 0 when released.
    /// </summary>
    public string pressTimeAxisName = "";

    /// <summary>
    /// Optional: button released when the stick is let go within tapTime without being dragged
    /// past the dead zone.
    /// </summary>
    public string tapButtonName = "";
    public float tapTime = 0.3f;

    /// <summary>
    /// Drag distance, in screen pixels, that gives a full axis value.
    /// </summary>
    public float radius = 100f;

    /// <summary>
    /// Drags shorter than this share of radius leave the axes at 0.
    /// </summary>
    public float deadZone = 0.1f;

    /// <summary>
    /// Optional knob image that follows the finger within radius.
    /// </summary>
    public Transform knob;

    bool pressed;
    bool dragged;
    Vector2 pressPosition;
    float pressStartTime;
    Vector3 knobStartPosition;

    void Awake()
    {
        if (knob != null)
            knobStartPosition = knob.position;
    }

    void OnDisable()
    {
        // A stick hidden while held must not leave the player walking or shooting.
        ClearAxis();
    }

    void Update()
    {
        if (pressed && !string.IsNullOrEmpty(pressTimeAxisName))
        {
            CrossPlatformInputManager.SetAxis(pressTimeAxisName, Time.unscaledTime - pressStartTime);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        pressed = true;
        dragged = false;
        pressPosition = eventData.position;
        pressStartTime = Time.unscaledTime;

        SetAxes(Vector2.zero);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!pressed)
            return;

        Vector2 value = Vector2.ClampMagnitude((eventData.position - pressPosition) / radius, 1f);

        if (value.magnitude < deadZone)
        {
            value = Vector2.zero;
        }
        else
        {
            dragged = true;
        }

        SetAxes(value);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!pressed)
            return;

        bool tap = !dragged && Time.unscaledTime - pressStartTime <= tapTime;

        ClearAxis();

        if (tap && !string.IsNullOrEmpty(tapButtonName))
        {
            CrossPlatformInputManager.SetButtonDown(tapButtonName);
            CrossPlatformInputManager.SetButtonUp(tapButtonName);
        }
    }

    /// <summary>
    /// Releases the stick: axes and hold time back to 0, knob back home.
    /// </summary>
    public void ClearAxis()
    {
        pressed = false;
        dragged = false;

        CrossPlatformInputManager.SetAxisZero(horizontalAxisName);
        CrossPlatformInputManager.SetAxisZero(verticalAxisName);

        if (!string.IsNullOrEmpty(pressTimeAxisName))
            CrossPlatformInputManager.SetAxisZero(pressTimeAxisName);

        if (knob != null)
            knob.position = knobStartPosition;
    }

    void SetAxes(Vector2 value)
    {
        CrossPlatformInputManager.SetAxis(horizontalAxisName, value.x);
        CrossPlatformInputManager.SetAxis(verticalAxisName, value.y);

        if (knob != null)
            knob.position = knobStartPosition + (Vector3)(value * radius);
    }
}
