/*
 * Captures the player's persistent profile (money, name, experience, level reward, premium times,
 * selected and unlocked cosmetics, ad setting and statistics) from PlayerPrefs, ObscuredPrefs and
 * the Customizer when constructed, and ApplyThisData writes that snapshot back. A lazily created
 * singleton serves the current snapshot, and ApplyThisData clears it so the next Instance access
 * reads storage again. The snapshot can be serialized to and from a byte array, and ResetData
 * wipes storage and writes a zeroed profile.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;

[Serializable]
public class SavingData
{
    public double totalTime;
    private int money;
    private string name;
    public float playerExp;
    private float playerLastExp;
    private int lastLevelReward;
    private double premiumStartDate;
    private double premiumExpDate;
    private int selectedBody;
    private int selectedHead;
    private bool adsDisabled;
    private bool[] heads;
    private bool[] bodies;
    private PlayerStatData playerStatData;

    /// <summary>
    /// Created on first access to Instance and set back to null after applying, so a snapshot is
    /// not reused after its data has been written.
    /// </summary>
    private static SavingData instance;

    public static SavingData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SavingData();
            }
            return instance;
        }
    }
    /// <summary>
    /// Shortcut to the singleton's statistics; reading it builds the singleton if none exists.
    /// </summary>
    public static PlayerStatData PlayerStatData
    {
        get
        {
            return Instance.playerStatData;
        }
    }

    /// <summary>
    /// Each value is read with a default for a missing key, e.g. the name falls back to "PLAYER"
    /// and the numbers to 0.
    /// </summary>
    public SavingData()
    {
        totalTime = IOTime.TotalTime;
        money = (int)Helper.GetPlayerMoney();
        name = PlayerPrefs.GetString("PLAYER_NAME", "PLAYER");
        playerExp = ObscuredPrefs.GetFloat("PLAYER_EXP", 0.0F);
        playerLastExp = ObscuredPrefs.GetFloat("PLAYER_LAST_EXP", 0.0F);
        lastLevelReward = ObscuredPrefs.GetInt("LAST_REWARD", 0);
        premiumStartDate = ObscuredPrefs.GetDouble("PREMIUM_START_TIME", 0);
        premiumExpDate = ObscuredPrefs.GetDouble("PREMIUM_EXPIRY_TIME", 0);
        selectedBody = ObscuredPrefs.GetInt("SELECTED_BODY", 0);
        selectedHead = ObscuredPrefs.GetInt("SELECTED_HEAD", 0);
        adsDisabled = ObscuredPrefs.GetBool("NO_ADS", false);
        // Without a Customizer the cosmetic arrays are empty, and ApplyThisData treats empty
        // arrays as nothing to restore.
        if (Customizer.instance)
        {
            heads = Customizer.instance.GetHeadsStatus();
            bodies = Customizer.instance.GetBodiesStatus();
        }
        else
        {
            heads = new bool[0];
            bodies = new bool[0];
        }
        playerStatData = new PlayerStatData(PlayerStatData.LoadData());
    }

    public void ApplyThisData()
    {
        Helper.SetPlayerMoney(money);
        PlayerPrefs.SetString("PLAYER_NAME", name);
        ObscuredPrefs.SetFloat("PLAYER_EXP", playerExp);
        ObscuredPrefs.SetFloat("PLAYER_LAST_EXP", playerLastExp);
        ObscuredPrefs.SetInt("LAST_REWARD", lastLevelReward);
        ObscuredPrefs.SetDouble("PREMIUM_START_TIME", premiumStartDate);
        ObscuredPrefs.SetDouble("PREMIUM_EXPIRY_TIME", premiumExpDate);
        ObscuredPrefs.SetInt("SELECTED_BODY", selectedBody);
        ObscuredPrefs.SetInt("SELECTED_HEAD", selectedHead);
        ObscuredPrefs.SetBool("NO_ADS", adsDisabled);
        // The else belongs to the inner check: when a Customizer exists but the snapshot's arrays
        // are empty, its current status is read back instead of being overwritten with empty
        // arrays.
        if (Customizer.instance)
            if (heads.Length > 0 && bodies.Length > 0)
            {
                Customizer.instance.SetHeadsStatus(heads);
                Customizer.instance.SetBodiesStatus(bodies);
            }
            else
            {
                heads = Customizer.instance.GetHeadsStatus();
                bodies = Customizer.instance.GetBodiesStatus();
            }
        // Wraps the statistics in a new object that shares their dictionaries, then stores them
        // under their own key.
        playerStatData = new PlayerStatData(playerStatData);
        playerStatData.SaveData();
        PlayerPrefs.Save();
        ObscuredPrefs.Save();
        // Drops the singleton so the next Instance read rebuilds it from the values just written.
        instance = null;
    }

    /// <summary>
    /// Storage is wiped before the new snapshot is built, so the constructor reads defaults and
    /// loads empty statistics; the assignments that follow then set each field to zero whatever the
    /// constructor read.
    /// </summary>
    public static void ResetData()
    {
        ObscuredPrefs.DeleteAll();
        PlayerPrefs.DeleteAll();
        SavingData newSD = new SavingData();
        newSD.money = 0;
        newSD.playerExp = 0;
        newSD.playerLastExp = 0;
        newSD.lastLevelReward = 0;
        newSD.premiumStartDate = 0;
        newSD.premiumExpDate = 0;
        newSD.selectedBody = 0;
        newSD.selectedHead = 0;
        newSD.adsDisabled = false;
        if (Customizer.instance)
            Customizer.instance.ResetItemsData();
        newSD.playerStatData = new PlayerStatData();
        newSD.ApplyThisData();
        // After the local write, the data is also passed to GPGServices.instance.SaveData, which
        // needs that instance to exist.
        GPGServices.instance.SaveData();
        instance = null;
    }

    /// <summary>
    /// Serializes the whole snapshot, including the nested statistics, as one byte array;
    /// FromByteArray does the reverse.
    /// </summary>
    public byte[] ToByteArray()
    {
        return BinarySerializer.SerializeData(this);
    }

    public static SavingData FromByteArray(byte[] byteArray)
    {
        return BinarySerializer.DeserealizeData<SavingData>(byteArray);
    }
}
