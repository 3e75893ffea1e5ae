/*
 * Loads the save into static fields once, in InitPlayerInfo, and writes each change straight back
 * through SaveData, which flushes PlayerPrefs on every write. Values are stored as strings under
 * config ids and parsed on load; item counts are keyed by property id, except coins (10101), which
 * use the coin balance. SetProps copies the Config_Props row for current_bullet into the attack
 * stats, and it runs on load and on each bullet change.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using WelneLor;

/// <summary>
/// The player's save. Each value is kept in PlayerPrefs under its id in the PlayerInfo table, whose
/// default_value is used until the value is first saved; item counts are kept under their
/// property ids.
/// </summary>
public static class PlayerInfo
{
    public static Language language = Language.en;

    public static int current_level;
    public static int current_item;
    public static int current_coin;
    public static int current_bullet;
    public static bool isShootTeach;
    public static float dollar;
    public static bool isDollar;
    /// <summary>
    /// Unix seconds of the first start, kept for later runs.
    /// </summary>
    public static int create_time;

    /// <summary>
    /// Count per Config_Property id.
    /// </summary>
    public static Dictionary<int, int> item_list = new Dictionary<int, int>();

    /// <summary>
    /// These four stats are copied from the current bullet's Config_Props row and change only
    /// through SetProps.
    /// </summary>
    public static float fire_rate_value;
    public static float fly_rate_value;
    public static int attack_value;
    public static float laser_value;

    private static string Load(string key)
    {
        // The key must be a numeric PlayerInfo table id: the default is looked up with
        // int.Parse(key) before GetString runs, even when a saved value exists.
        return PlayerPrefs.GetString(key, LoadConfigData._Config_PlayerInfoManager.GetData(int.Parse(key)).default_value);
    }

    public static void InitPlayerInfo()
    {
        current_level = int.Parse(Load("100202"));
        current_item = int.Parse(Load("100203"));
        current_coin = int.Parse(Load("100204"));
        current_bullet = int.Parse(Load("100205"));
        isShootTeach = Load("100206") == "1";
        // Read with the invariant culture, the same one SetDollar writes with.
        dollar = float.Parse(Load("100207"), CultureInfo.InvariantCulture);
        isDollar = Load("100208") == "1";
        create_time = int.Parse(Load("100209"));
        // The countdowns run from the first start.
        if (create_time == 0)
        {
            create_time = (int)TimeTools.GetCurrentTimestamp(false);
            SaveData("100209", create_time + string.Empty);
        }
        item_list = new Dictionary<int, int>();
        foreach (Config_Property property in LoadConfigData._Config_PropertyManager.GetList())
        {
            // Only ids in the Property table are reloaded, each defaulting to "0"; a fresh
            // dictionary drops any other id that SaveItem may have saved.
            item_list[property.id] = int.Parse(PlayerPrefs.GetString(property.id + string.Empty, "0"));
        }
        SetProps();
    }

    private static void SetProps()
    {
        // current_bullet must be a Config_Props id, for example one of the bullet prefab numbers.
        Config_Props props = LoadConfigData._Config_PropsManager.GetData(current_bullet);
        fire_rate_value = props.fire_rate;
        fly_rate_value = props.fly_rate;
        attack_value = props.attack;
        laser_value = props.laser;
    }

    public static void SaveData(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    public static void SaveLevelData()
    {
        SaveData("100202", current_level + string.Empty);
        SaveData("100203", current_item + string.Empty);
    }

    public static void ChangeCurrentCoin(int count)
    {
        // A negative count spends coins; the new balance is saved right away.
        current_coin += count;
        SaveData("100204", current_coin + string.Empty);
    }

    /// <summary>
    /// The coin property 10101 is the coin balance.
    /// </summary>
    public static int GetItemCount(int id)
    {
        if (id == 10101)
        {
            return current_coin;
        }
        return item_list.ContainsKey(id) ? item_list[id] : 0;
    }

    public static void SaveItem(int id, int count)
    {
        if (id == 10101)
        {
            ChangeCurrentCoin(count);
            return;
        }
        // Adds to the stored count, so an id holding 2 that receives 3 becomes 5, which is saved
        // under that id.
        item_list[id] = GetItemCount(id) + count;
        SaveData(id + string.Empty, item_list[id] + string.Empty);
    }

    public static void SaveCurrentBullet(int id)
    {
        current_bullet = id;
        SaveData("100205", id + string.Empty);
        SetProps();
    }

    public static void SetDollar(float count)
    {
        // Adds count to the balance rather than replacing it.
        dollar += count;
        SaveData("100207", dollar.ToString(CultureInfo.InvariantCulture));
    }

    public static void OpenDollar()
    {
        isDollar = true;
        SaveData("100208", "1");
    }

    /// <summary>
    /// True when the last level passed, saved under 100201, is above the current one.
    /// </summary>
    public static bool GetMaxThanCurrent()
    {
        // Reads 100201 afresh on every call.
        return int.Parse(Load("100201")) > current_level;
    }
}
