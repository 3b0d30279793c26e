/*
 * Gives every player component, through this partial PunBehaviour base, shortcuts to its sibling
 * components on the same GameObject. Each property passes its own backing field by reference to
 * Helper.GetCachedComponent and returns the result. Subclasses such as movement, weapons and
 * appearance therefore get both Photon callbacks and these accessors.
 */
using UnityEngine;

public partial class PlayerBase : Photon.PunBehaviour {
    private Player player;
    public Player Player {
        get {
            return Helper.GetCachedComponent(gameObject, ref player);
        }
    }

    private PlayerAppearance playerAppearance;
    public PlayerAppearance PlayerAppearance {
        get {
            return Helper.GetCachedComponent(gameObject, ref playerAppearance);
        }
    }

    private PlayerData playerData;
    public PlayerData PlayerData {
        get {
            return Helper.GetCachedComponent(gameObject, ref playerData);
        }
    }

    private PlayerControls playerControls;
    public PlayerControls PlayerControls {
        get {
            return Helper.GetCachedComponent(gameObject, ref playerControls);
        }
    }

    private PlayerMovement playerMovement;
    public PlayerMovement PlayerMovement {
        get {
            return Helper.GetCachedComponent(gameObject, ref playerMovement);
        }
    }

    private PlayerWeapons playerWeapons;
    public PlayerWeapons PlayerWeapons {
        get {
            return Helper.GetCachedComponent(gameObject, ref playerWeapons);
        }
    }
}
