/*
 * Declares the property row type, a name and an icon per id, and a manager that loads those rows
 * and indexes them by id.
 */
using WelneLor;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AUTO Generate! DON'T Change any content.
/// </summary>
public class Config_Property
{
    public int id;
    public string prop_name;
    public string prop_icon;
}
public class Config_PropertyManager
{
    private Dictionary<int, Config_Property> dict = new Dictionary<int, Config_Property>();
    private List<Config_Property> list = new List<Config_Property>();

    public Config_PropertyManager()
    { }

    public void LoadData()
    {
        // The static isNet flag picks the source. Either loader returns a list that replaces the
        // empty one built at construction.
        if (LocalConfigManager.isNet)
        {
            list = NetConfigManager.Load<Config_Property>();
        }
        else
        {
            list = LocalConfigManager.Load<Config_Property>();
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

    public Config_Property GetData(int id)
    {
        if (dict.ContainsKey(id))
        {
            return dict[id];
        }
        // A missing id gives null.
        return null;
    }

    public List<Config_Property> GetList()
    {
        return list;
    }

    public Dictionary<int,Config_Property> GetDict()
    {
        return dict;
    }
}
