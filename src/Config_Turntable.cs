/*
 * Declares the turntable row type, each pairing an item_id with a count and a weight, and a
 * manager that loads these rows from the network or local source and indexes them by id for
 * lookup.
 */
using WelneLor;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AUTO Generate! DON'T Change any content.
/// </summary>
public class Config_Turntable
{
    public int id;
    public int item_id;
    public int count;
    public int weight;
}
public class Config_TurntableManager
{
    private Dictionary<int, Config_Turntable> dict = new Dictionary<int, Config_Turntable>();
    private List<Config_Turntable> list = new List<Config_Turntable>();

    public Config_TurntableManager()
    { }

    public void LoadData()
    {
        // The source follows the static LocalConfigManager.isNet flag, read once per load.
        if (LocalConfigManager.isNet)
        {
            list = NetConfigManager.Load<Config_Turntable>();
        }
        else
        {
            list = LocalConfigManager.Load<Config_Turntable>();
        }
        for (int i = 0; i < list.Count; i++)
        {
            // A duplicate id makes Dictionary.Add throw.
            dict.Add(list[i].id, list[i]);
        }
    }

    public bool JudgeHasData(int id)
    {
        return dict.ContainsKey(id);
    }

    public Config_Turntable GetData(int id)
    {
        if (dict.ContainsKey(id))
        {
            return dict[id];
        }
        // An unknown id gives null.
        return null;
    }

    public List<Config_Turntable> GetList()
    {
        return list;
    }

    public Dictionary<int,Config_Turntable> GetDict()
    {
        return dict;
    }
}
