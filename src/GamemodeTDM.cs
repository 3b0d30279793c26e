/*
 * Chooses team spawn points and bot strength for a team deathmatch and reports whether the local
 * player's side won. A spawn request tries a random point of the team, then scans for the first
 * free one, and if none is free returns a random, possibly occupied, point.
 */
using System.Linq;
using UnityEngine;

public class GamemodeTDM : GamemodeBase
{
    public SpawnPoint[] spawnPointsTeamRed;
    public SpawnPoint[] spawnPointsTeamGreen;

    public override GlobalData.Gamemode GetGamemodeType() { return GlobalData.Gamemode.TEAM_DEATHMATCH_; }

    public override bool IsUsingTeams() { return true; }

    /// <summary>
    /// TEAM1 uses the red array and every other team value uses the green one; the int overload of
    /// Random.Range never returns its upper bound.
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
    /// Equal frag counts count as a win for both sides; players on no team get false.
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
    /// Bot level is the absolute difference of the team level sums plus -1, 0 or 1, never below 0:
    /// red 6 and green 11 give 4 to 6.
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
