using System.Globalization;
using UnityEngine;

/// <summary>
/// Logs how long a weapon's trigger was held while it was in hand. Built for its effect when the
/// weapon is put away; a weapon never fired logs nothing.
/// </summary>
public class LogEventShootingTime
{
    public LogEventShootingTime(GlobalData.WeaponsNames weapon, float shootingTime)
    {
        if (shootingTime <= 0)
            return;

        Debug.Log("[SHOOTING TIME] " + weapon + ": " + shootingTime.ToString("0.00", CultureInfo.InvariantCulture) + " s");
    }
}
