/*
 * Turns the saved experience into a rank, a level index and progress toward the next level, and
 * pays level rewards. Experience is read from ObscuredPrefs under PLAYER_EXP and PLAYER_LAST_EXP.
 * Level, rank and progress are cached until the stored experience differs from the value last
 * read. GetReward pays money for every level reached since LAST_REWARD, then saves the current
 * experience as the last one, so the "last" values describe what the player had when last
 * rewarded.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class Rank
{
    /// <summary>
    /// Experience threshold for this rank. The level loops stop at the first unmet threshold, so
    /// ranks must be in ascending order. reward is the money paid once when the rank is reached.
    /// </summary>
    public ObscuredFloat exp;
    public GlobalData.Ranks rank;
    public Sprite epaulet;
    public int reward;
}

public class RanksMaster : MonoBehaviour
{

    /// <summary>
    /// Singleton set in Awake.
    /// </summary>
    public static RanksMaster instance;

    public Rank[] ranks;

    public float PlayerExp
    {
        get
        {
            // Read from ObscuredPrefs on every call. Storing it in playerExp gives CacheIsActual
            // the value to compare against.
            playerExp = ObscuredPrefs.GetFloat("PLAYER_EXP", 0);
            return playerExp;
        }
    }

    public float PlayerLastExp
    {
        get
        {
            playerLastExp = ObscuredPrefs.GetFloat("PLAYER_LAST_EXP", 0);
            return playerLastExp;
        }
    }

    public int PlayerLevel
    {
        get
        {
            // -1 marks a cache that has not been computed.
            if (CacheIsActual && (int)playerLevelCached != -1)
            {
                return playerLevelCached;
            }

            // Finds the index of the last rank whose threshold is reached, stopping at the first
            // unmet one. With thresholds 0, 100 and 300, 150 exp gives level 1. Below every
            // threshold, or with no ranks, the result is 0.
            int reachedLvl = 0;

            for (int i = 0; i < ranks.Length; i++)
            {
                if (PlayerExp >= ranks[i].exp)
                {
                    reachedLvl = i;
                }

                else
                {
                    break;
                }
            }

            playerLevelCached = reachedLvl;
            return playerLevelCached;
        }
    }

    public int PlayerLastLevel
    {
        get
        {
            if (CacheIsActual && (int)playerLastLevel != -1)
            {
                return playerLastLevel;
            }

            int reachedLvl = 0;

            for (int i = 0; i < ranks.Length; i++)
            {
                if (PlayerLastExp >= ranks[i].exp)
                {
                    reachedLvl = i;
                }

                else
                {
                    break;
                }
            }

            playerLastLevel = reachedLvl;
            return playerLastLevel;
        }
    }

    public Rank PlayerRank
    {
        get
        {
            if (CacheIsActual && playerRankCached != null)
            {
                return playerRankCached;
            }

            // Requires at least one rank. Below ranks[0], the first rank is still returned.
            Rank rank = ranks[0];

            foreach (Rank r in ranks)
            {
                if (PlayerExp >= r.exp)
                {
                    rank = r;
                }

                else
                {
                    break;
                }
            }

            playerRankCached = rank;
            return playerRankCached;
        }
    }

    public float LevelProgress
    {
        get
        {
            if (CacheIsActual && (float)levelProgressCached >= 0)
            {
                return levelProgressCached;
            }

            // The top rank shows full progress.
            if (PlayerLevel >= ranks.Length - 1)
            {
                levelProgressCached = 1f;
                return levelProgressCached;
            }

            float progress = 0f;

            // Fraction of the way to the next threshold: 150 exp between 100 and 300 gives 50 /
            // 200 = 0.25. Clamp01 keeps exp below ranks[0] at 0.
            progress = Mathf.Clamp01((PlayerExp - ranks[PlayerLevel].exp) / (ranks[PlayerLevel + 1].exp - ranks[PlayerLevel].exp));

            levelProgressCached = progress;
            return levelProgressCached;
        }
    }

    public float LevelLastProgress
    {
        get
        {
            if (CacheIsActual && (float)levelLastProgres >= 0)
            {
                return levelLastProgres;
            }

            if (PlayerLastLevel >= ranks.Length - 1)
            {
                levelLastProgres = 1f;
                return levelLastProgres;
            }

            float progress = 0f;

            progress = Mathf.Clamp01((PlayerLastExp - ranks[PlayerLastLevel].exp) / (ranks[PlayerLastLevel + 1].exp - ranks[PlayerLastLevel].exp));

            levelLastProgres = progress;
            return levelLastProgres;
        }
    }

    ObscuredFloat playerExp;

    ObscuredFloat playerLastExp;

    ObscuredFloat levelProgressCached = -1f;

    ObscuredFloat levelLastProgres = -1f;

    ObscuredInt playerLevelCached = -1;

    ObscuredInt playerLastLevel = -1;

    Rank playerRankCached = null;

    /// <summary>
    /// Caches stay valid while the stored exp equals the value last read through PlayerExp. Once it
    /// changes, or the key is missing, every cache is cleared, including the last-level ones, and
    /// each is recomputed on demand.
    /// </summary>
    bool CacheIsActual
    {
        get
        {
            if (ObscuredPrefs.HasKey("PLAYER_EXP"))
            {
                if ((float)playerExp == ObscuredPrefs.GetFloat("PLAYER_EXP"))
                {
                    return true;
                }
            }

            levelProgressCached = -1f;
            levelLastProgres = -1f;
            playerLevelCached = -1;
            playerLastLevel = -1;
            playerRankCached = null;
            return false;
        }
    }

    public float GetReachedLevelExp(float expValue)
    {
        // Returns the highest threshold reached, or 0 if none is; with the thresholds above, 150
        // gives 100.
        float exp = 0;
        for (int i = 0; i < ranks.Length; i++)
        {
            // An exact threshold counts as reached, as in PlayerLevel.
            if (ranks[i].exp <= expValue)
            {
                exp = ranks[i].exp;
            }
        }

        return exp;
    }

    public float GetNextLevelExp(float expValue)
    {
        float exp = 0;
        int reachedLvl = 0;

        for (int i = 0; i < ranks.Length; i++)
        {
            if (ranks[i].exp <= expValue)
            {
                reachedLvl = i;
            }
        }

        // Returns the next threshold, or the top one at max level: 150 gives 300, and 500 also
        // gives 300. Below every threshold the level counts as 0, so ranks[1] is returned.
        if (reachedLvl < ranks.Length - 1)
        {
            exp = ranks[reachedLvl + 1].exp;
        }

        else
        {
            exp = ranks[reachedLvl].exp;
        }

        return exp;
    }

    public void GetReward()
    {
        // LAST_REWARD holds the last level already paid for, and every level after it up to the
        // current one is paid. LAST_REWARD 1 with level 3 pays ranks[2] and ranks[3]. A lower
        // current level pays nothing but still lowers LAST_REWARD.
        if (PlayerLevel != ObscuredPrefs.GetInt("LAST_REWARD", 0))
		{
			for(int i = ObscuredPrefs.GetInt("LAST_REWARD", 0) + 1; i <= PlayerLevel; i++)
			{
				Click4OfferEventTracker.SendEvent("Level"+i);
				Helper.AddMoney (ranks [i].reward);
			}

            ObscuredPrefs.SetInt("LAST_REWARD", PlayerLevel);

			CyneVik.Utils.GameAnalytics.OnCustomEvent("Level Reached", 
				CyneVik.Utils.GameAnalytics.Data("Level", PlayerLevel, "Reward", ranks[PlayerLevel].reward));

            // The first achievement unlocks whenever this block runs; the others need levels 10,
            // 15 and 25.
            if (!GPGServices.IsAchieventUnlocked("ACHIEVEMENT_ID_PLACEHOLDER_1"))
            {
                GPGServices.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER_1");
            }

            if (PlayerLevel >= 10 && !GPGServices.IsAchieventUnlocked("ACHIEVEMENT_ID_PLACEHOLDER_2"))
            {
                GPGServices.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER_2");
            }

            if (PlayerLevel >= 15 && !GPGServices.IsAchieventUnlocked("ACHIEVEMENT_ID_PLACEHOLDER_3"))
            {
                GPGServices.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER_3");
            }

            if (PlayerLevel >= 25 && !GPGServices.IsAchieventUnlocked("ACHIEVEMENT_ID_PLACEHOLDER_4"))
            {
                GPGServices.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER_4");
            }
        }

        // Takes playerExp as it was last read, so the "last" values point at what this payout
        // covered; the last level and progress are counted again from it.
        playerLastExp = playerExp;
        ObscuredPrefs.SetFloat("PLAYER_LAST_EXP", playerLastExp);
        playerLastLevel = -1;
        levelLastProgres = -1f;
    }
    
    void Awake()
    {
        // A second instance immediately destroys its whole GameObject, leaving the first instance
        // in place.
        if(instance == null)
        {
            instance = this;
        }

        else
        {
            DestroyImmediate(gameObject);
        }
    }
}
