/*
 * Declares the words row type, an English and a Chinese string per id, and a manager that loads
 * those rows. GameGate.Init reads GetList by position, not by id, to fill GameLanguage.words with
 * keys 1, 2, 3 and so on.
 */
using WelneLor;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AUTO Generate! DON'T Change any content.
/// </summary>
public class Config_Words
{
    public int id;
    public string en;
    public string ch;
}
public class Config_WordsManager
{
    private Dictionary<int, Config_Words> dict = new Dictionary<int, Config_Words>();
    private List<Config_Words> list = new List<Config_Words>();

    public Config_WordsManager()
    { }

    public void LoadData()
    {
        if (LocalConfigManager.isNet)
        {
            list = NetConfigManager.Load<Config_Words>();
        }
        else
        {
            list = LocalConfigManager.Load<Config_Words>();
        }
        for (int i = 0; i < list.Count; i++)
        {
            // Dictionary.Add throws on a repeated id.
            dict.Add(list[i].id, list[i]);
        }
    }

    public bool JudgeHasData(int id)
    {
        return dict.ContainsKey(id);
    }

    public Config_Words GetData(int id)
    {
        if (dict.ContainsKey(id))
        {
            return dict[id];
        }
        // A missing id gives null.
        return null;
    }

    public List<Config_Words> GetList()
    {
        return list;
    }

    public Dictionary<int,Config_Words> GetDict()
    {
        return dict;
    }
}
