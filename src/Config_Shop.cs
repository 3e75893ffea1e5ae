/*
 * Declares the shop row type and a manager that loads shop rows and indexes them by id.
 * GameGate.Init reads GetList in order to build four-row shop pages and to load each row's icon
 * and cost_icon sprites, so list order decides the page layout.
 */
using WelneLor;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AUTO Generate! DON'T Change any content.
/// </summary>
public class Config_Shop
{
    public int id;
    public int item_id;
    public int cost_type;
    public string icon;
    public string cost_icon;
    public int cost_count;
    public int skill_content;
    public int is_clip;
    public int is_one;
    public int is_role;
}
public class Config_ShopManager
{
    private Dictionary<int, Config_Shop> dict = new Dictionary<int, Config_Shop>();
    private List<Config_Shop> list = new List<Config_Shop>();

    public Config_ShopManager()
    { }

    public void LoadData()
    {
        if (LocalConfigManager.isNet)
        {
            list = NetConfigManager.Load<Config_Shop>();
        }
        else
        {
            list = LocalConfigManager.Load<Config_Shop>();
        }
        for (int i = 0; i < list.Count; i++)
        {
            // Ids must be unique. Dictionary.Add throws on a duplicate, which would stop the load.
            dict.Add(list[i].id, list[i]);
        }
    }

    public bool JudgeHasData(int id)
    {
        return dict.ContainsKey(id);
    }

    public Config_Shop GetData(int id)
    {
        if (dict.ContainsKey(id))
        {
            return dict[id];
        }
        // A missing id gives null.
        return null;
    }

    public List<Config_Shop> GetList()
    {
        return list;
    }

    public Dictionary<int,Config_Shop> GetDict()
    {
        return dict;
    }
}
