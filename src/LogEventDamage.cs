using System.Globalization;
using UnityEngine;

/// <summary>
/// Logs one hit: the damage sent, the damage that counted (capped by the victim's health, reduced
/// for self hits), the weapon and both players. Built for its effect.
/// </summary>
public class LogEventDamage
{
    public LogEventDamage(float damage, float realDamage, GlobalData.WeaponsNames weapon, Player attacker, Player victim)
    {
        Debug.Log("[DAMAGE] " + (attacker != null ? attacker.playerName : "UNKNOWN") + " hit "
            + (victim != null ? victim.playerName : "UNKNOWN") + " with " + weapon
            + ": " + damage.ToString("0.###", CultureInfo.InvariantCulture) + " sent, " + realDamage.ToString("0.###", CultureInfo.InvariantCulture) + " taken");
    }
}
