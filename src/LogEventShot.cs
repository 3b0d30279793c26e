using UnityEngine;

/// <summary>
/// Logs one shot: who fired which weapon. Built for its effect.
/// </summary>
public class LogEventShot
{
    public LogEventShot(Player shooter, GlobalData.WeaponsNames weapon)
    {
        Debug.Log("[SHOT] " + (shooter != null ? shooter.playerName : "UNKNOWN") + " fired " + weapon);
    }
}
