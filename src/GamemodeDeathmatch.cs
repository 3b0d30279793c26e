/*
 * Gives every player a spawn point from one shared pool and sets bot strength from the average
 * human level; the team argument is ignored.
 */
using System.Linq;
using UnityEngine;

public class GamemodeDeathmatch : GamemodeBase
{
    public SpawnPoint[] spawnPoints;

    public override GlobalData.Gamemode GetGamemodeType() { return GlobalData.Gamemode.DEATHMATCH_; }

    public override bool IsUsingTeams() { return false; }

    public override SpawnPoint GetSpawnPoint(GlobalData.Team team)
    {
        // Tries one random point, then the first free one in array order, and if all are busy
        // returns a random point that may be busy.
        int rangeIndex = Random.Range(0, spawnPoints.Length);
        if (!spawnPoints[rangeIndex].isBusy)
            return spawnPoints[rangeIndex];

        foreach (SpawnPoint sp in spawnPoints)
            if (!sp.isBusy)
                return sp;

        return spawnPoints[Random.Range(0, spawnPoints.Length)];
    }

    public override int GetAILevel()
    {
        // Humans are the non-null players that carry a PlayerHuman component.
        var humans = GetPlayers().Where(p => p != null && p.GetComponent<PlayerHuman>()).ToList();

        int totalHumansLevel = humans.Sum(p => p.level);
        // Truncated average human level plus -1, 0 or 1; with no humans the average is 0.
        // Levels 3, 4 and 6 give 13 / 3 = 4, so 3 to 5.
        int botTeamTotalLevel = totalHumansLevel / Mathf.Max(humans.Count, 1) + Random.Range(-1, 2);

        if (botTeamTotalLevel < 0)
            botTeamTotalLevel = 0;

        return botTeamTotalLevel;
    }
}
