/*
 * Holds one static manager per config table and loads all ten in a fixed order. The managers are
 * built by static field initializers, and Init fills them. Init must run once, before any lookup,
 * which GameGate.Init ensures with its isConfigInit flag.
 */
using UnityEngine;

namespace WelneLor
{
    public class LoadConfigData
    {
        public static Config_LevelManager _Config_LevelManager = new Config_LevelManager();
        public static Config_ItemManager _Config_ItemManager = new Config_ItemManager();
        public static Config_PartManager _Config_PartManager = new Config_PartManager();
        public static Config_ComposeManager _Config_ComposeManager = new Config_ComposeManager();
        public static Config_PlayerInfoManager _Config_PlayerInfoManager = new Config_PlayerInfoManager();
        public static Config_PropertyManager _Config_PropertyManager = new Config_PropertyManager();
        public static Config_TurntableManager _Config_TurntableManager = new Config_TurntableManager();
        public static Config_PropsManager _Config_PropsManager = new Config_PropsManager();
        public static Config_WordsManager _Config_WordsManager = new Config_WordsManager();
        public static Config_ShopManager _Config_ShopManager = new Config_ShopManager();

        /// <summary>
        /// Each LoadData adds rows to a dictionary it never clears, so a second Init would throw on
        /// the first repeated id. An exception in one table stops Init and leaves the later tables
        /// empty.
        /// </summary>
        public static void Init()
        {
            _Config_LevelManager.LoadData();
            _Config_ItemManager.LoadData();
            _Config_PartManager.LoadData();
            _Config_ComposeManager.LoadData();
            _Config_PlayerInfoManager.LoadData();
            _Config_PropertyManager.LoadData();
            _Config_TurntableManager.LoadData();
            _Config_PropsManager.LoadData();
            _Config_WordsManager.LoadData();
            _Config_ShopManager.LoadData();
        }
    }
}
