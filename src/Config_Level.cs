/*
 * Declares the level row type and a manager that loads level rows and looks them up by id. The
 * list holds rows in loader order. The dictionary is filled from it in LoadData and serves
 * JudgeHasData and GetData, so both find nothing before LoadData runs.
 */
using WelneLor;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AUTO Generate! DON'T Change any content.
/// </summary>
public class Config_Level
{
    public int id;
    public string name;
    public string items;
    public int count;
    public int group;
    public int isBoss;
}
public class Config_LevelManager
{
    private Dictionary<int, Config_Level> dict = new Dictionary<int, Config_Level>();
    private List<Config_Level> list = new List<Config_Level>();

    public Config_LevelManager()
    { }

    public void LoadData()
    {
        if (LocalConfigManager.isNet)
        {
            list = NetConfigManager.Load<Config_Level>();
        }
        else
        {
            list = LocalConfigManager.Load<Config_Level>();
        }
        for (int i = 0; i < list.Count; i++)
        {
            // Ids must be unique, because Dictionary.Add throws on a duplicate.
            dict.Add(list[i].id, list[i]);
        }
    }

    public bool JudgeHasData(int id)
    {
        return dict.ContainsKey(id);
    }

    public Config_Level GetData(int id)
    {
        if (dict.ContainsKey(id))
        {
            return dict[id];
        }
        return null;
    }

    public List<Config_Level> GetList()
    {
        return list;
    }

    public Dictionary<int,Config_Level> GetDict()
    {
        return dict;
    }
}
