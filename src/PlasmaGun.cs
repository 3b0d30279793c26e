using UnityEngine;

/// <summary>
/// Weapon subtype that declares no members and behaves exactly as Weapon.
/// </summary>
public class PlasmaGun : Weapon
{
}
