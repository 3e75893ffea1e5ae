/*
 * Declares the part row type (id, name, num) and a manager that loads part rows from the network
 * or local source and indexes them by id for lookup.
 */
using WelneLor;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AUTO Generate! DON'T Change any content.
/// </summary>
public class Config_Part
{
    public int id;
    public string name;
    public int num;
}
public class Config_PartManager
{
    private Dictionary<int, Config_Part> dict = new Dictionary<int, Config_Part>();
    private List<Config_Part> list = new List<Config_Part>();

    public Config_PartManager()
    { }

    public void LoadData()
    {
        if (LocalConfigManager.isNet)
        {
            list = NetConfigManager.Load<Config_Part>();
        }
        else
        {
            list = LocalConfigManager.Load<Config_Part>();
        }
        for (int i = 0; i < list.Count; i++)
        {
            // Dictionary.Add throws on a repeated id, so the table must not repeat ids.
            dict.Add(list[i].id, list[i]);
        }
    }

    public bool JudgeHasData(int id)
    {
        return dict.ContainsKey(id);
    }

    public Config_Part GetData(int id)
    {
        if (dict.ContainsKey(id))
        {
            return dict[id];
        }
        return null;
    }

    public List<Config_Part> GetList()
    {
        // Returns the manager's own list, so changes made by a caller are seen by every later
        // reader.
        return list;
    }

    public Dictionary<int,Config_Part> GetDict()
    {
        return dict;
    }
}
