using UnityEngine;

/// <summary>
/// Anything bullets, rockets and spikes can hurt. ownerID is the shooter's view id, killerWeapon
/// a GlobalData.WeaponsNames value.
/// </summary>
public interface IDamageble
{
    void SendApplyDamage(float damage, int ownerID, Vector3 pos, Vector3 norm, int killerWeapon);
}
