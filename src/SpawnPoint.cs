using UnityEngine;

/// <summary>
/// A place where players appear. It is busy while a player in play stands within busyRadius of
/// it, so the modes spawn elsewhere when they can.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
    public float busyRadius = 1.5f;

    /// <summary>
    /// Computed when read, so players placed earlier in the same frame already count. Hidden
    /// players (dead, or waiting for their first respawn) do not stand anywhere.
    /// </summary>
    public bool isBusy
    {
        get
        {
            Player[] players = GamemodeManager.CurrentGamemode != null
                ? GamemodeManager.CurrentGamemode.GetPlayers()
                : FindObjectsOfType<Player>();

            if (players == null)
                return false;

            foreach (Player player in players)
            {
                if (player == null || !player.isVisible)
                    continue;

                if ((player.transform.position - transform.position).magnitude < busyRadius)
                    return true;
            }

            return false;
        }
    }
}
