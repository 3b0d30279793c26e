using GooglePlayGames;
using UnityEngine;

/// <summary>
/// The game's access to the Google Play Games service: signs in on start and then loads the saved game, reports
/// achievements (queued in AchievementsBuffer until signed in), shows the achievements and leaderboards screens and
/// uploads the saved game. One instance lives for the whole session; the menu scene places it (the load needs the
/// menu's Customizer); if none was placed, the first use of instance makes it.
/// </summary>
public class GPGServices : MonoBehaviour
{
    /// <summary>
    /// The name of the saved game in the cloud.
    /// </summary>
    public const string SAVED_GAME_NAME = "SAVED_DATA";

    private static GPGServices current;

    public static GPGServices instance
    {
        get
        {
            if (current == null)
            {
                new GameObject("GPGServices").AddComponent<GPGServices>();
            }
            return current;
        }
    }

    public static bool IsSignedIn
    {
        get { return PlayGamesService.IsAuthenticated; }
    }

    private void Awake()
    {
        if (current == null || current == this)
        {
            current = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(this);
        }
    }

    private void Start()
    {
        if (SignIn())
        {
            LoadData();
        }
    }

    /// <summary>
    /// Signs in unless signed in already; then hands over the queued achievements.
    /// </summary>
    public static bool SignIn()
    {
        if (!IsSignedIn)
        {
            PlayGamesService.Authenticate(success =>
            {
                if (!success)
                {
                    Debug.Log("GPGServices: sign-in failed.");
                }
            });
        }

        if (IsSignedIn)
        {
            AchievementsBuffer.Flush();
        }
        return IsSignedIn;
    }

    public static void ShowAchievementsUI()
    {
        if (SignIn())
        {
            PlayGamesService.ShowAchievementsUI();
        }
    }

    public static void ShowLeaderboardsUI()
    {
        if (SignIn())
        {
            PlayGamesService.ShowLeaderboardUI();
        }
    }

    /// <summary>
    /// Whether the achievement is unlocked; false while signed out (nothing is known then).
    /// </summary>
    public static bool IsAchieventUnlocked(string id)
    {
        return IsSignedIn && PlayGamesService.IsAchievementUnlocked(id);
    }

    /// <summary>
    /// Unlocks the achievement now, or queues it until sign-in.
    /// </summary>
    public static void UnlockAchievement(string id)
    {
        if (!IsSignedIn)
        {
            AchievementsBuffer.AddAchievement(id, true);
            return;
        }

        PlayGamesService.UnlockAchievement(id, success =>
        {
            if (!success)
            {
                Debug.Log("GPGServices: achievement " + id + " was not unlocked.");
            }
        });
    }

    /// <summary>
    /// Adds steps to an incremental achievement now, or queues them until sign-in.
    /// </summary>
    public static void IncrementAchievement(string id, int steps)
    {
        if (!IsSignedIn)
        {
            AchievementsBuffer.AddIncrement(id, steps);
            return;
        }

        PlayGamesService.IncrementAchievement(id, steps, success =>
        {
            if (!success)
            {
                Debug.Log("GPGServices: achievement " + id + " was not incremented.");
            }
        });
    }

    /// <summary>
    /// Uploads the player's data (SavingData) as the saved game.
    /// </summary>
    public void SaveData()
    {
        if (!SignIn())
        {
            Debug.Log("GPGServices: not signed in, the game was not saved.");
            return;
        }

        // A snapshot taken now: SavingData.Instance holds the values of its first use.
        byte[] data = new SavingData().ToByteArray();
        PlayGamesService.SaveGame(SAVED_GAME_NAME, data, success =>
        {
            Debug.Log(success ? "GPGServices: game saved." : "GPGServices: the game was not saved.");
        });
    }

    /// <summary>
    /// Reads the saved game and applies it when it holds more play time than this device.
    /// </summary>
    private void LoadData()
    {
        PlayGamesService.ReadGame(SAVED_GAME_NAME, (success, data) =>
        {
            if (!success)
            {
                return;
            }

            SavingData saved = SavingData.FromByteArray(data);
            if (saved.totalTime > IOTime.TotalTime)
            {
                saved.ApplyThisData();
                IOTime.TotalTime = saved.totalTime;
                Debug.Log("GPGServices: saved game loaded.");
            }
        });
    }
}
