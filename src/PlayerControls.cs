/*
 * Reads local input for a human player. Arrow keys cycle weapons and grenades, and the properties
 * expose grenade, shoot, move and aim input from the keyboard or the cross-platform virtual axes
 * and buttons. Axis and button names are public fields, so each instance can set its own.
 */
using UnityEngine;

using UnityStandardAssets.CrossPlatformInput;

public class PlayerControls : PlayerBase
{
    public string grenadeBtnName = "grenade";
    public string weaponTapBtnName = "shootTap";
    public string moveXAxisName = "Horizontal";
    public string moveZAxisName = "Vertical";
    public string rotXAxisName = "RotX";
    public string rotZAxisName = "RotZ";
    public string pressTimeAxis = "PressTime";
    public string pressShootStick = "RotPressStick";

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            // Up and Down step through weapons by +1 and -1, and Right and Left step through
            // grenades; GetKeyUp fires once per key release.
            PlayerWeapons.ChangeWeapon(1);
        }

        if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            PlayerWeapons.ChangeWeapon(-1);
        }

        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            PlayerWeapons.ChangeGrenade(1);
        }

        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            PlayerWeapons.ChangeGrenade(-1);
        }
    }

    public bool GrenadeInput
    {
        get
        {
            return CrossPlatformInputManager.GetButtonUp(grenadeBtnName);
        }
    }

    public bool WeaponShoot
    {
        get
        {
            // Shooting counts while the press-time axis is above 0.3, or on the frame a tap button
            // is released.
            return CrossPlatformInputManager.GetAxis(pressTimeAxis) > 0.3f || CrossPlatformInputManager.GetButtonUp(weaponTapBtnName);
        }
    }

    public Vector2 MovementInput
    {
        get
        {
            // WASD is combined into one vector and normalized, so W+D gives about (0.707, 0.707).
            // Opposite keys cancel to zero, and input then falls through to the virtual axes.
            Vector2 keyMov = (new Vector2(Input.GetKey(KeyCode.D) ? 1 : 0, Input.GetKey(KeyCode.W) ? 1 : 0) - new Vector2(Input.GetKey(KeyCode.A) ? 1 : 0, Input.GetKey(KeyCode.S) ? 1 : 0)).normalized;
            if (keyMov.magnitude > 0)
                return keyMov;

            return new Vector2(CrossPlatformInputManager.GetAxis(moveXAxisName), CrossPlatformInputManager.GetAxis(moveZAxisName));
        }
    }

    public Vector2 RotationInput
    {
        get
        {
            return new Vector2(CrossPlatformInputManager.GetAxis(rotXAxisName), CrossPlatformInputManager.GetAxis(rotZAxisName));
        }
    }

    public float PressTime
    {
        get
        {
            return CrossPlatformInputManager.GetAxis(pressTimeAxis);
        }
    }
}
