/*
 * Declares the item row type and a manager that loads item rows and indexes them by id. LoadData
 * chooses NetConfigManager or LocalConfigManager by the isNet flag, keeps that list in loader
 * order and copies each row into the dictionary.
 */
using WelneLor;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AUTO Generate! DON'T Change any content.
/// </summary>
public class Config_Item
{
    public int id;
    public string item_name_zh;
    public string item_name_cn;
    public string model;
    public int type;
    public string parts;
    public string barrier_count;
    public float barrier_speed;
    public int coin_award;
    public int coin_level;
    public int coin_random;
}
public class Config_ItemManager
{
    private Dictionary<int, Config_Item> dict = new Dictionary<int, Config_Item>();
    private List<Config_Item> list = new List<Config_Item>();

    public Config_ItemManager()
    { }

    public void LoadData()
    {
        if (LocalConfigManager.isNet)
        {
            list = NetConfigManager.Load<Config_Item>();
        }
        else
        {
            list = LocalConfigManager.Load<Config_Item>();
        }
        for (int i = 0; i < list.Count; i++)
        {
            // A repeated id makes Dictionary.Add throw, which stops the load part way.
            dict.Add(list[i].id, list[i]);
        }
    }

    public bool JudgeHasData(int id)
    {
        return dict.ContainsKey(id);
    }

    public Config_Item GetData(int id)
    {
        if (dict.ContainsKey(id))
        {
            return dict[id];
        }
        // Unknown ids yield null rather than throwing, so callers must check the result.
        return null;
    }

    public List<Config_Item> GetList()
    {
        return list;
    }

    public Dictionary<int,Config_Item> GetDict()
    {
        return dict;
    }
}
