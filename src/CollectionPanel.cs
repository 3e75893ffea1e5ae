using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collection counters and sprite caches, filled once at start-up.
/// </summary>
public class CollectionPanel
{
    public static int room;
    public static int outside;
    public static int office;
    /// <summary>
    /// Item sprites by kind and number, for example "room1".
    /// </summary>
    public static Dictionary<string, SpriteData> sprite_dict = new Dictionary<string, SpriteData>();
    /// <summary>
    /// Part sprites by file name.
    /// </summary>
    public static Dictionary<string, Sprite> collection_sprite_dict = new Dictionary<string, Sprite>();
}
