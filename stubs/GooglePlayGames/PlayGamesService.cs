// Stand-in for the Google Play Games sign-in service that the game's GPGServices talks to (namespace GooglePlayGames).
// This is a plain stand-in written for this project: a sign-in service is not rebuilt. Sign-in succeeds (unless a
// test turns SignInSucceeds off), achievements are unlocked and incremented, the achievements and leaderboards
// screens are "shown" by a Debug.Log line, and saved games are byte blobs. What the service holds (unlocked
// achievements, steps, saved games) is written at each change to the file the host sets with Load, so it outlives
// the process as a cloud service does. Every callback runs at once, inside the call. All state is public and static
// for tests, and Reset clears it.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace GooglePlayGames
{
    public static class PlayGamesService
    {
        /// <summary>
        /// Whether the next sign-in succeeds (a test may turn it off to check the signed-out path).
        /// </summary>
        public static bool SignInSucceeds = true;

        public static bool IsAuthenticated { get; private set; }

        /// <summary>The file that keeps what the service holds; set by the host. Null: memory only.</summary>
        public static string filePath;

        /// <summary>
        /// Ids of the unlocked achievements.
        /// </summary>
        public static readonly HashSet<string> UnlockedAchievements = new HashSet<string>();

        /// <summary>
        /// Steps reached by each incremental achievement.
        /// </summary>
        public static readonly Dictionary<string, int> AchievementSteps = new Dictionary<string, int>();

        /// <summary>
        /// Saved games by name.
        /// </summary>
        public static readonly Dictionary<string, byte[]> SavedGames = new Dictionary<string, byte[]>();

        /// <summary>
        /// How many times each screen was shown.
        /// </summary>
        public static int AchievementsUIShownCount { get; private set; }
        public static int LeaderboardsUIShownCount { get; private set; }

        public static void Authenticate(Action<bool> callback)
        {
            IsAuthenticated = SignInSucceeds;
            Debug.Log(IsAuthenticated ? "Play Games: signed in." : "Play Games: sign-in failed.");
            if (callback != null)
            {
                callback(IsAuthenticated);
            }
        }

        public static bool IsAchievementUnlocked(string achievementId)
        {
            return UnlockedAchievements.Contains(achievementId);
        }

        /// <summary>
        /// Unlocks the achievement; fails (false) when signed out.
        /// </summary>
        public static void UnlockAchievement(string achievementId, Action<bool> callback)
        {
            bool success = IsAuthenticated && !string.IsNullOrEmpty(achievementId);
            if (success)
            {
                UnlockedAchievements.Add(achievementId);
                Store();
                Debug.Log("Play Games: achievement unlocked " + achievementId);
            }
            if (callback != null)
            {
                callback(success);
            }
        }

        /// <summary>
        /// Adds steps to an incremental achievement; fails (false) when signed out.
        /// </summary>
        public static void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
        {
            bool success = IsAuthenticated && !string.IsNullOrEmpty(achievementId) && steps > 0;
            if (success)
            {
                int reached;
                AchievementSteps.TryGetValue(achievementId, out reached);
                AchievementSteps[achievementId] = reached + steps;
                Store();
                Debug.Log("Play Games: achievement " + achievementId + " at " + (reached + steps) + " steps");
            }
            if (callback != null)
            {
                callback(success);
            }
        }

        public static void ShowAchievementsUI()
        {
            AchievementsUIShownCount++;
            Debug.Log("Play Games: achievements screen shown (" + UnlockedAchievements.Count + " unlocked).");
        }

        public static void ShowLeaderboardUI()
        {
            LeaderboardsUIShownCount++;
            Debug.Log("Play Games: leaderboards screen shown.");
        }

        /// <summary>
        /// Stores a copy of the blob under the name; fails (false) when signed out.
        /// </summary>
        public static void SaveGame(string name, byte[] data, Action<bool> callback)
        {
            bool success = IsAuthenticated && !string.IsNullOrEmpty(name) && data != null;
            if (success)
            {
                SavedGames[name] = (byte[])data.Clone();
                Store();
                Debug.Log("Play Games: saved game " + name + " (" + data.Length + " bytes)");
            }
            if (callback != null)
            {
                callback(success);
            }
        }

        /// <summary>
        /// Hands a copy of the blob saved under the name; fails (false, null) when signed out or nothing is saved.
        /// </summary>
        public static void ReadGame(string name, Action<bool, byte[]> callback)
        {
            byte[] data = null;
            bool success = IsAuthenticated && name != null && SavedGames.TryGetValue(name, out data);
            if (success)
            {
                data = (byte[])data.Clone();
                Debug.Log("Play Games: read saved game " + name + " (" + data.Length + " bytes)");
            }
            if (callback != null)
            {
                callback(success, data);
            }
        }

        /// <summary>
        /// Host side: a new start of the app, signed out, holding what the file keeps (nothing when there is none).
        /// </summary>
        public static void Load(string path)
        {
            Reset();
            filePath = path;
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3)
                {
                    continue;
                }
                if (p[0] == "u")
                {
                    UnlockedAchievements.Add(p[1]);
                }
                else if (p[0] == "i")
                {
                    AchievementSteps[p[1]] = int.Parse(p[2]);
                }
                else if (p[0] == "s")
                {
                    SavedGames[p[1]] = Convert.FromBase64String(p[2]);
                }
            }
        }

        private static void Store()
        {
            if (filePath == null)
            {
                return;
            }
            List<string> lines = new List<string>();
            foreach (string id in UnlockedAchievements)
            {
                lines.Add("u\t" + id + "\t");
            }
            foreach (KeyValuePair<string, int> steps in AchievementSteps)
            {
                lines.Add("i\t" + steps.Key + "\t" + steps.Value);
            }
            foreach (KeyValuePair<string, byte[]> game in SavedGames)
            {
                lines.Add("s\t" + game.Key + "\t" + Convert.ToBase64String(game.Value));
            }
            File.WriteAllLines(filePath, lines);
        }

        /// <summary>
        /// Signed out, nothing unlocked, shown or saved, no file (for tests).
        /// </summary>
        public static void Reset()
        {
            filePath = null;
            SignInSucceeds = true;
            IsAuthenticated = false;
            UnlockedAchievements.Clear();
            AchievementSteps.Clear();
            SavedGames.Clear();
            AchievementsUIShownCount = 0;
            LeaderboardsUIShownCount = 0;
        }
    }
}
