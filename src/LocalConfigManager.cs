using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Reads a data table from Resources/Config/&lt;row class name&gt;, a JSON array of rows.
/// </summary>
public class LocalConfigManager
{
    /// <summary>
    /// When set, the tables come from the config server through NetConfigManager.
    /// </summary>
    public static bool isNet = false;

    public static List<T> Load<T>()
    {
        TextAsset text = Resources.Load("Config/" + typeof(T).Name) as TextAsset;
        return JsonMapper.ToObject<List<T>>(text.text);
    }
}
