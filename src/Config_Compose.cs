/*
 * Declares the compose row type (four part strings, c_name, award) and a manager that loads those
 * rows and indexes them by id. LoadData fills the list from the network or local loader, then
 * builds the dictionary that JudgeHasData and GetData read.
 */
using WelneLor;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AUTO Generate! DON'T Change any content.
/// </summary>
public class Config_Compose
{
    public int id;
    public string part_1;
    public string part_2;
    public string part_3;
    public string part_4;
    public int c_name;
    public int award;
}
public class Config_ComposeManager
{
    private Dictionary<int, Config_Compose> dict = new Dictionary<int, Config_Compose>();
    private List<Config_Compose> list = new List<Config_Compose>();

    public Config_ComposeManager()
    { }

    public void LoadData()
    {
        if (LocalConfigManager.isNet)
        {
            list = NetConfigManager.Load<Config_Compose>();
        }
        else
        {
            list = LocalConfigManager.Load<Config_Compose>();
        }
        for (int i = 0; i < list.Count; i++)
        {
            // Dictionary.Add throws on a repeated id, so ids must be unique, and LoadData must run
            // only once because nothing clears dict first.
            dict.Add(list[i].id, list[i]);
        }
    }

    public bool JudgeHasData(int id)
    {
        return dict.ContainsKey(id);
    }

    public Config_Compose GetData(int id)
    {
        if (dict.ContainsKey(id))
        {
            return dict[id];
        }
        return null;
    }

    public List<Config_Compose> GetList()
    {
        return list;
    }

    public Dictionary<int,Config_Compose> GetDict()
    {
        return dict;
    }
}
