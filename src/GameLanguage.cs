/*
 * Looks up text by integer key in a static table, returning "????" for a missing key.
 */
using System.Collections.Generic;
using LitJson;

public class GameLanguage{

    public static Dictionary<int, string> words = new Dictionary<int, string>();

    public static string GetWords(int key)
    {

        if (words.ContainsKey(key))
        {
            return words[key];
        }
        return "????";
    }
}
