using System.Collections.Generic;

/// <summary>
/// Wins and losses of the local player in one game mode.
/// </summary>
[System.Serializable]
public class GamemodeStatData
{
    public enum GamemodeStatEvents
    {
        WINNINGS,
        LOSSES,
        WINRATE
    }

    private GlobalData.Gamemode gamemode;
    private Dictionary<GamemodeStatEvents, int> eventsDict;

    public GamemodeStatData(GlobalData.Gamemode gamemode)
    {
        this.gamemode = gamemode;
        eventsDict = new Dictionary<GamemodeStatEvents, int>();
    }

    /// <summary>
    /// Share of the rounds played that were won, 0 to 1; 0 before any round.
    /// </summary>
    float winrate
    {
        get
        {
            int wins = GetCount(GamemodeStatEvents.WINNINGS);
            int played = wins + GetCount(GamemodeStatEvents.LOSSES);

            if (played == 0)
            {
                return 0;
            }

            return (float)wins / (float)played;
        }
    }

    /// <summary>
    /// WINRATE is computed from the counts, so it cannot be added.
    /// </summary>
    public void AddGamemodeEvent(GamemodeStatEvents gamemodeEvent)
    {
        if (gamemodeEvent == GamemodeStatEvents.WINRATE)
        {
            return;
        }

        if (!eventsDict.ContainsKey(gamemodeEvent))
        {
            eventsDict.Add(gamemodeEvent, 0);
        }
        eventsDict[gamemodeEvent]++;
    }

    public float GetGamemodeData(GamemodeStatEvents gamemodeEvent)
    {
        if (gamemodeEvent == GamemodeStatEvents.WINRATE)
        {
            return winrate;
        }

        return GetCount(gamemodeEvent);
    }

    int GetCount(GamemodeStatEvents gamemodeEvent)
    {
        int count;
        eventsDict.TryGetValue(gamemodeEvent, out count);
        return count;
    }
}
