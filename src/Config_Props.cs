/*
 * Declares the props row type, with float rates, an int attack, a float laser and an int cost per
 * id, and a manager that loads those rows and indexes them by id.
 */
using WelneLor;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AUTO Generate! DON'T Change any content.
/// </summary>
public class Config_Props
{
    public int id;
    public float fire_rate;
    public float fly_rate;
    public int attack;
    public float laser;
    public int cost;
}
public class Config_PropsManager
{
    private Dictionary<int, Config_Props> dict = new Dictionary<int, Config_Props>();
    private List<Config_Props> list = new List<Config_Props>();

    public Config_PropsManager()
    { }

    public void LoadData()
    {
        if (LocalConfigManager.isNet)
        {
            list = NetConfigManager.Load<Config_Props>();
        }
        else
        {
            list = LocalConfigManager.Load<Config_Props>();
        }
        for (int i = 0; i < list.Count; i++)
        {
            // Dictionary.Add throws on a repeated id. A second LoadData call would hit every id
            // again, since dict is not cleared.
            dict.Add(list[i].id, list[i]);
        }
    }

    public bool JudgeHasData(int id)
    {
        return dict.ContainsKey(id);
    }

    public Config_Props GetData(int id)
    {
        if (dict.ContainsKey(id))
        {
            return dict[id];
        }
        return null;
    }

    public List<Config_Props> GetList()
    {
        // Hands out the live list, not a copy.
        return list;
    }

    public Dictionary<int,Config_Props> GetDict()
    {
        return dict;
    }
}
