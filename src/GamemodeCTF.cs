/*
 * Picks spawn points and bot strength for a two-team mode and decides whether the local player's
 * team won. Spawning tries one random point of the team, then the first free one in array order,
 * and finally returns a random point even if it is busy.
 */
using System.Linq;
using UnityEngine;

public class GamemodeCTF : GamemodeBase
{
    public SpawnPoint[] spawnPointsTeamRed;
    public SpawnPoint[] spawnPointsTeamGreen;

    public override GlobalData.Gamemode GetGamemodeType() { return GlobalData.Gamemode.CAPTURE_THE_FLAG_; }

    public override bool IsUsingTeams() { return true; }

    /// <summary>
    /// Any team other than TEAM1 draws from the green array; Random.Range with int arguments
    /// excludes its upper bound, so the index stays inside the array.
    /// </summary>
    public override SpawnPoint GetSpawnPoint(GlobalData.Team team)
    {
        if (team == GlobalData.Team.TEAM1)
        {
            int rangeIndex = Random.Range(0, spawnPointsTeamRed.Length);
            if (!spawnPointsTeamRed[rangeIndex].isBusy)
                return spawnPointsTeamRed[rangeIndex];

            foreach (SpawnPoint sp in spawnPointsTeamRed)
                if (!sp.isBusy)
                    return sp;

            return spawnPointsTeamRed[Random.Range(0, spawnPointsTeamRed.Length)];
        }
        else
        {
            int rangeIndex = Random.Range(0, spawnPointsTeamGreen.Length);
            if (!spawnPointsTeamGreen[rangeIndex].isBusy)
                return spawnPointsTeamGreen[rangeIndex];

            foreach (SpawnPoint sp in spawnPointsTeamGreen)
                if (!sp.isBusy)
                    return sp;

            return spawnPointsTeamGreen[Random.Range(0, spawnPointsTeamGreen.Length)];
        }
    }

    /// <summary>
    /// A tie counts as a win for either team; a local player on neither team gets false.
    /// </summary>
    public override bool LocalPlayerIsWin()
    {
        if (Player.LocalPlayer.team == GlobalData.Team.TEAM1)
        {
            return GetTeamFragsCount(GlobalData.Team.TEAM1) >= GetTeamFragsCount(GlobalData.Team.TEAM2);
        }
        if (Player.LocalPlayer.team == GlobalData.Team.TEAM2)
        {
            return GetTeamFragsCount(GlobalData.Team.TEAM2) >= GetTeamFragsCount(GlobalData.Team.TEAM1);
        }

        return false;
    }

    /// <summary>
    /// Level is the gap between the two teams' level sums plus -1, 0 or 1, floored at 0: red 10 and
    /// green 7 give 2 to 4, equal teams give 0 or 1.
    /// </summary>
    public override int GetAILevel()
    {
        int teamRedTotalLevel = GetPlayers().Where(p => p != null && p.team == GlobalData.Team.TEAM1).Sum(p => p.level);
        int teamGreenTotalLevel = GetPlayers().Where(p => p != null && p.team == GlobalData.Team.TEAM2).Sum(p => p.level);

        int botTeamTotalLevel = Mathf.Abs(teamRedTotalLevel - teamGreenTotalLevel) + Random.Range(-1, 2);

        if (botTeamTotalLevel < 0)
            botTeamTotalLevel = 0;

        return botTeamTotalLevel;
    }
}
