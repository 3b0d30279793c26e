using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Shared utilities: component lookups, Photon view helpers, the scoreboard sort, and the money
/// and premium time kept in ObscuredPrefs.
/// </summary>
public static class Helper
{
    const string MONEY_KEY = "PLAYER_MONEY";
    const string PREMIUM_START_KEY = "PREMIUM_START_TIME";
    const string PREMIUM_EXPIRY_KEY = "PREMIUM_EXPIRY_TIME";
    const double SECONDS_PER_DAY = 24 * 60 * 60;

    #region Components

    /// <summary>
    /// Returns the cached component, looking it up on the object only while the cache is empty
    /// (or its component was destroyed).
    /// </summary>
    public static T GetCachedComponent<T>(GameObject gameObject, ref T cache) where T : Component
    {
        if (cache == null)
        {
            cache = gameObject.GetComponent<T>();
        }

        return cache;
    }

    /// <summary>
    /// The first component of the object that implements T, or null.
    /// </summary>
    public static T IsImplementsInterface<T>(this GameObject gameObject) where T : class
    {
        if (gameObject == null)
            return null;

        foreach (Component component in gameObject.GetComponents<Component>())
        {
            T found = component as T;
            if (found != null)
                return found;
        }

        return null;
    }

    #endregion

    #region Photon

    /// <summary>
    /// Component T on the object of the view with this id; null when no such view exists (0 is
    /// never a view). Asking for PhotonView returns that very view.
    /// </summary>
    public static T FindUsingPhotonID<T>(this int viewID) where T : Component
    {
        if (viewID == 0)
            return null;

        PhotonView view = PhotonView.Find(viewID);

        if (view == null)
            return null;

        if (typeof(T) == typeof(PhotonView))
            return view as T;

        return view.GetComponent<T>();
    }

    /// <summary>
    /// Reads a view id written with SendNext (0 meaning "no view") and returns that view.
    /// </summary>
    public static PhotonView SyncPhotonView(PhotonStream stream)
    {
        int viewID = (int)stream.ReceiveNext();

        if (viewID == 0)
            return null;

        return PhotonView.Find(viewID);
    }

    /// <summary>
    /// Sets a custom property on the player owning the view. Scene views have no owner and are
    /// skipped.
    /// </summary>
    public static void SetCustomProperty<T>(PhotonView view, string key, T value)
    {
        if (view == null || view.owner == null)
            return;

        ExitGames.Client.Photon.Hashtable properties = new ExitGames.Client.Photon.Hashtable();
        properties.Add(key, value);

        view.owner.SetCustomProperties(properties);
    }

    #endregion

    #region UI

    /// <summary>
    /// Orders the scoreboard rows by frags, most first, fewer deaths first on a tie. Each grid is
    /// sorted on its own, and its rows start at sibling index gridSortIndex, after the grid's
    /// fixed children.
    /// </summary>
    public static void SortGridChilds(Dictionary<int, PlayerStats> playerDict, int gridSortIndex)
    {
        IEnumerable<PlayerStats> rows = playerDict.Values
            .Where(row => row != null && row.player != null)
            .OrderByDescending(row => row.player.FragsCount)
            .ThenBy(row => row.player.DeathsCount);

        foreach (IGrouping<Transform, PlayerStats> grid in rows.GroupBy(row => row.transform.parent))
        {
            int index = gridSortIndex;

            foreach (PlayerStats row in grid)
            {
                row.transform.SetSiblingIndex(index);
                index++;
            }
        }
    }

    #endregion

    #region Money

    public static int GetPlayerMoney()
    {
        return ObscuredPrefs.GetInt(MONEY_KEY, 0);
    }

    /// <summary>
    /// Stores the balance as it is (a restored save); it is not counted as received or spent.
    /// </summary>
    public static void SetPlayerMoney(int money)
    {
        ObscuredPrefs.SetInt(MONEY_KEY, money);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// Adds money, or spends it when negative. Both directions are also counted in the player's
    /// statistics.
    /// </summary>
    public static void AddMoney(int money)
    {
        if (money == 0)
            return;

        SetPlayerMoney(GetPlayerMoney() + money);

        if (money > 0)
            SavingData.PlayerStatData.AddReceivedMoney(money);
        else
            SavingData.PlayerStatData.AddSpentMoney(-money);

        SavingData.PlayerStatData.SaveData();
    }

    #endregion

    #region Premium

    static double NowInSeconds()
    {
        return TimeSpan.FromTicks(DateTime.Now.Ticks).TotalSeconds;
    }

    /// <summary>
    /// Seconds of premium left, 0 when there is none. A clock set back before the start of the
    /// period does not count as premium.
    /// </summary>
    public static double GetPremiumTime()
    {
        double start = ObscuredPrefs.GetDouble(PREMIUM_START_KEY, 0);
        double expiry = ObscuredPrefs.GetDouble(PREMIUM_EXPIRY_KEY, 0);
        double now = NowInSeconds();

        if (start <= 0 || expiry <= start)
            return 0;

        if (now < start || now >= expiry)
            return 0;

        return expiry - now;
    }

    /// <summary>
    /// Starts a premium period of the given days, or extends the running one by them. Zero days
    /// (an item without premium) changes nothing.
    /// </summary>
    public static void StartPremiumTime(double days)
    {
        if (days <= 0)
            return;

        double now = NowInSeconds();
        double left = GetPremiumTime();

        double start;
        double expiry;

        if (left > 0)
        {
            start = ObscuredPrefs.GetDouble(PREMIUM_START_KEY, now);
            expiry = now + left + days * SECONDS_PER_DAY;
        }
        else
        {
            start = now;
            expiry = now + days * SECONDS_PER_DAY;
        }

        ObscuredPrefs.SetDouble(PREMIUM_START_KEY, start);
        ObscuredPrefs.SetDouble(PREMIUM_EXPIRY_KEY, expiry);
        ObscuredPrefs.Save();
    }

    #endregion

    public static int GetAICount()
    {
        return AIMaster.aiCount;
    }
}
