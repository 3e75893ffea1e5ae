using System.Collections.Generic;
using System.Net.Http;
using LitJson;

/// <summary>
/// Reads a data table from the config server: url + "/Config/&lt;row class name&gt;.json".
/// </summary>
public class NetConfigManager
{
    public static string url = "http://localhost:8000";

    public static List<T> Load<T>()
    {
        using (HttpClient client = new HttpClient())
        {
            string text = client.GetStringAsync(url.TrimEnd('/') + "/Config/" + typeof(T).Name + ".json").GetAwaiter().GetResult();
            return JsonMapper.ToObject<List<T>>(text);
        }
    }
}
