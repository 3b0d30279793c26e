using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects achievement unlocks and steps from the game and hands them to GPGServices. While the player is not
/// signed in they wait here (steps of the same achievement add up); GPGServices flushes them after sign-in.
/// </summary>
public static class AchievementsBuffer
{
    private static readonly List<string> pendingUnlocks = new List<string>();
    private static readonly List<string> pendingStepIds = new List<string>();
    private static readonly Dictionary<string, int> pendingSteps = new Dictionary<string, int>();

    /// <summary>
    /// How many unlocks and incremented achievements wait for sign-in.
    /// </summary>
    public static int PendingCount
    {
        get { return pendingUnlocks.Count + pendingStepIds.Count; }
    }

    /// <summary>
    /// Queues the unlock of an achievement (unlock false reports nothing).
    /// </summary>
    public static void AddAchievement(string id, bool unlock)
    {
        if (!unlock || string.IsNullOrEmpty(id))
        {
            return;
        }

        if (!pendingUnlocks.Contains(id))
        {
            pendingUnlocks.Add(id);
        }
        Flush();
    }

    /// <summary>
    /// Queues steps of an incremental achievement.
    /// </summary>
    public static void AddIncrement(string id, int steps)
    {
        if (steps <= 0 || string.IsNullOrEmpty(id))
        {
            return;
        }

        int pending;
        if (pendingSteps.TryGetValue(id, out pending))
        {
            pendingSteps[id] = pending + steps;
        }
        else
        {
            pendingSteps.Add(id, steps);
            pendingStepIds.Add(id);
        }
        Flush();
    }

    /// <summary>
    /// Hands everything queued to GPGServices, once signed in; until then it stays queued.
    /// </summary>
    public static void Flush()
    {
        if (!GPGServices.IsSignedIn || PendingCount == 0)
        {
            return;
        }

        List<string> unlocks = new List<string>(pendingUnlocks);
        List<string> stepIds = new List<string>(pendingStepIds);
        Dictionary<string, int> steps = new Dictionary<string, int>(pendingSteps);
        Clear();

        foreach (string id in unlocks)
        {
            GPGServices.UnlockAchievement(id);
        }

        foreach (string id in stepIds)
        {
            GPGServices.IncrementAchievement(id, steps[id]);
        }
    }

    /// <summary>
    /// Drops everything queued.
    /// </summary>
    public static void Clear()
    {
        pendingUnlocks.Clear();
        pendingStepIds.Clear();
        pendingSteps.Clear();
    }
}
