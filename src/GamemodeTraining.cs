using UnityEngine;

/// <summary>
/// Mode of the training room: no teams, and the player appears at the spawn point that the
/// current TrainingScreen has switched on.
/// </summary>
public class GamemodeTraining : GamemodeBase
{
    /// <summary>
    /// Used only when no training screen offers an active spawn point.
    /// </summary>
    public SpawnPoint[] spawnPoints;

    /// <summary>
    /// The tutorial runs at its own pace, so its round is made long enough never to end while
    /// someone trains.
    /// </summary>
    public float trainingRoundTime = 24 * 60 * 60f;

    void Start()
    {
        if (totalRoundTime < trainingRoundTime)
        {
            totalRoundTime = trainingRoundTime;
        }
    }

    public override GlobalData.Gamemode GetGamemodeType() { return GlobalData.Gamemode.TRAINING; }

    public override bool IsUsingTeams() { return false; }

    /// <summary>
    /// TrainingScreen.ShowScreen activates its playerSpawnPoint just before it creates the player,
    /// and HideScreen deactivates it; screens not shown are inactive. So the shown screen with an
    /// active spawn point is the current one.
    /// </summary>
    public override SpawnPoint GetSpawnPoint(GlobalData.Team team)
    {
        foreach (TrainingScreen screen in FindObjectsOfType<TrainingScreen>())
        {
            if (screen.playerSpawnPoint == null || !screen.playerSpawnPoint.gameObject.activeInHierarchy)
                continue;

            SpawnPoint sp = screen.playerSpawnPoint.GetComponent<SpawnPoint>();

            // A screen may point at a bare transform; it gets a SpawnPoint the first time.
            if (sp == null)
                sp = screen.playerSpawnPoint.gameObject.AddComponent<SpawnPoint>();

            return sp;
        }

        SpawnPoint fallback = null;

        if (spawnPoints != null)
        {
            foreach (SpawnPoint sp in spawnPoints)
            {
                if (sp == null)
                    continue;

                if (sp.gameObject.activeInHierarchy)
                    return sp;

                if (fallback == null)
                    fallback = sp;
            }
        }

        return fallback;
    }

    /// <summary>
    /// Bots in the training room match the trainee.
    /// </summary>
    public override int GetAILevel()
    {
        if (Player.LocalPlayer == null)
            return 0;

        return Player.LocalPlayer.level;
    }
}
