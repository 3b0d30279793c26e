using UnityEngine;

/// <summary>
/// Logs one kill: killer, victim and weapon. Built for its effect.
/// </summary>
public class LogEventKill
{
    public LogEventKill(Player killer, Player victim, GlobalData.WeaponsNames weapon)
    {
        Debug.Log("[KILL] " + (killer != null ? killer.playerName : "UNKNOWN") + " killed "
            + (victim != null ? victim.playerName : "UNKNOWN") + " with " + weapon);
    }
}
