/*
 * Declares the player info row type, which holds a default_value string and an info string per id,
 * and a manager that loads those rows and indexes them by id. Lookups read only the dictionary
 * that LoadData builds, so they find nothing until it has run.
 */
using WelneLor;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AUTO Generate! DON'T Change any content.
/// </summary>
public class Config_PlayerInfo
{
    public int id;
    public string default_value;
    public string info;
}
public class Config_PlayerInfoManager
{
    private Dictionary<int, Config_PlayerInfo> dict = new Dictionary<int, Config_PlayerInfo>();
    private List<Config_PlayerInfo> list = new List<Config_PlayerInfo>();

    public Config_PlayerInfoManager()
    { }

    public void LoadData()
    {
        if (LocalConfigManager.isNet)
        {
            list = NetConfigManager.Load<Config_PlayerInfo>();
        }
        else
        {
            list = LocalConfigManager.Load<Config_PlayerInfo>();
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

    public Config_PlayerInfo GetData(int id)
    {
        if (dict.ContainsKey(id))
        {
            return dict[id];
        }
        // A missing id gives null.
        return null;
    }

    public List<Config_PlayerInfo> GetList()
    {
        return list;
    }

    public Dictionary<int,Config_PlayerInfo> GetDict()
    {
        return dict;
    }
}
