/*
 * Runs the boot screen: it shows a splash, loads the config tables once into static caches used by
 * the collection, shop and language code, and loads scene 1 in the background while a progress bar
 * and a cycling "Loading" text advance. Start begins the LoadScene coroutine and then calls Init.
 * The coroutine waits for isInit before it hides the splash, lets scene 1 activate and destroys
 * this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using WelneLor;

public class GameGate : MonoBehaviour
{
    private AsyncOperation async = null;
    private Text progressText;
    public static bool isConfigInit = false;
    private Scrollbar progressBar;
    public static bool isInit { get; private set; }

    AndroidTools at;
    /// <summary>
    /// Caps the frame rate at 60 and shows the splash before Start runs. ShowSplash is paired with
    /// the HideSplash call at the end of LoadScene.
    /// </summary>
    private void Awake()
    {
        Application.targetFrameRate = 60;
        at = new AndroidTools();
        at.ShowSplash("title_logo.png");
    }

    // Use this for initialization
    void Start()
    {
        // Both lookups expect children at these exact paths. If a child is missing, Find returns
        // null and the GetComponent call throws a NullReferenceException.
        progressBar = transform.Find("ProgressBar").GetComponent<Scrollbar>();
        progressText = transform.Find("ProgressBar/ProgressText").GetComponent<Text>();

        // Keeps this object across the scene load. LoadScene destroys it itself once activation is
        // allowed.
        DontDestroyOnLoad(transform.gameObject);
        // Started by name, so the string must match the method name LoadScene.
        StartCoroutine("LoadScene");

        Init();
    }
    /// <summary>
    /// Static, so it can be called without this object. The AudioManager prefab is instantiated on
    /// every call. The tables and caches are built only the first time, guarded by isConfigInit.
    /// PlayerInfo.InitPlayerInfo and the isInit flag run on every call.
    /// </summary>
    public static void Init()
    {
        Instantiate(Resources.Load("Prefabs/AudioManager"));

        if (!isConfigInit)
        {
            // Loads every table. All the loops below read the lists it fills.
            WelneLor.LoadConfigData.Init();
            // Sorts each item into one of three groups by type and stores its sprite under a key
            // built from a per-group counter. The counter is incremented before use, so from a
            // count of 0 the first room item gets "room1" and the second "room2". Any type other
            // than ROOM or OUTSIEDE falls into the office group. Keys depend on table order.
            for (int i = 0; i < WelneLor.LoadConfigData._Config_ItemManager.GetList().Count; i++)
            {
                Config_Item item = WelneLor.LoadConfigData._Config_ItemManager.GetList()[i];
                if (item.type == (int)CollectionType.ROOM)
                {
                    SpriteData sd = new SpriteData();
                    sd.id = item.id;
                    // If no sprite exists at this path, Resources.Load gives null and null is
                    // stored as the sprite.
                    sd.sprite = Resources.Load("UI/Collections/items/" + item.model, typeof(Sprite)) as Sprite;
                    CollectionPanel.room++;
                    CollectionPanel.sprite_dict.Add("room" + CollectionPanel.room,sd);
                    
                }else if (item.type == (int)CollectionType.OUTSIEDE)
                {
                    SpriteData sd = new SpriteData();
                    sd.id = item.id;
                    sd.sprite = Resources.Load("UI/Collections/items/" + item.model, typeof(Sprite)) as Sprite;
                    CollectionPanel.outside++;
                    CollectionPanel.sprite_dict.Add("outside" + CollectionPanel.outside, sd);
                }
                else
                {
                    SpriteData sd = new SpriteData();
                    sd.id = item.id;
                    sd.sprite = Resources.Load("UI/Collections/items/" + item.model, typeof(Sprite)) as Sprite;
                    CollectionPanel.office++;
                    CollectionPanel.sprite_dict.Add("office" + CollectionPanel.office, sd);
                }
            }

            // Caches each distinct part sprite once, keyed by the part string. The ContainsKey
            // checks stop parts shared by several compose rows from making Dictionary.Add throw.
            for (int i = 0; i < WelneLor.LoadConfigData._Config_ComposeManager.GetList().Count; i++)
            {
                string part_1 = WelneLor.LoadConfigData._Config_ComposeManager.GetList()[i].part_1;
                string part_2 = WelneLor.LoadConfigData._Config_ComposeManager.GetList()[i].part_2;
                string part_3 = WelneLor.LoadConfigData._Config_ComposeManager.GetList()[i].part_3;
                string part_4 = WelneLor.LoadConfigData._Config_ComposeManager.GetList()[i].part_4;
                if (!CollectionPanel.collection_sprite_dict.ContainsKey(part_1))
                {
                    Sprite sprite_1 = Resources.Load("UI/Collections/items/" + part_1, typeof(Sprite)) as Sprite;
                    CollectionPanel.collection_sprite_dict.Add(part_1, sprite_1);
                }
                if (!CollectionPanel.collection_sprite_dict.ContainsKey(part_2))
                {
                    Sprite sprite_2 = Resources.Load("UI/Collections/items/" + part_2, typeof(Sprite)) as Sprite;
                    CollectionPanel.collection_sprite_dict.Add(part_2, sprite_2);
                }
                if (!CollectionPanel.collection_sprite_dict.ContainsKey(part_3))
                {
                    Sprite sprite_3 = Resources.Load("UI/Collections/items/" + part_3, typeof(Sprite)) as Sprite;
                    CollectionPanel.collection_sprite_dict.Add(part_3, sprite_3);
                }
                if (!CollectionPanel.collection_sprite_dict.ContainsKey(part_4))
                {
                    Sprite sprite_4 = Resources.Load("UI/Collections/items/" + part_4, typeof(Sprite)) as Sprite;
                    CollectionPanel.collection_sprite_dict.Add(part_4, sprite_4);
                }

            }

            // Fills GameLanguage.words with keys from 1 in row order, so key n holds the text of
            // the n-th words row, not of the row whose id is n. Any other PlayerInfo.language
            // value leaves words untouched.
            if (PlayerInfo.language == Language.en)
            {
                for (int j = 0; j < WelneLor.LoadConfigData._Config_WordsManager.GetList().Count; j++)
                {
                    GameLanguage.words.Add(j + 1, WelneLor.LoadConfigData._Config_WordsManager.GetList()[j].en);
                }
            }
            else if (PlayerInfo.language == Language.ch)
            {
                for (int j = 0; j < WelneLor.LoadConfigData._Config_WordsManager.GetList().Count; j++)
                {
                    GameLanguage.words.Add(j + 1, WelneLor.LoadConfigData._Config_WordsManager.GetList()[j].ch);
                }
            }

            // Splits the shop rows, in order, into pages of up to four. Each pass takes a row, and
            // as soon as the rows run out it adds the page and stops. For example, 10 rows give
            // pages of 4, 4 and 2. Eight rows give two full pages and no empty third one, because
            // the loop condition fails before a new page starts. Zero rows give no pages.
            int _config_shop_count = WelneLor.LoadConfigData._Config_ShopManager.GetList().Count;
            int j_ = 0;
            while (j_ < _config_shop_count)
            {
                ShopData sd = new ShopData();
                sd.sd_list = new List<Config_Shop>();
                sd.sd_list.Add(WelneLor.LoadConfigData._Config_ShopManager.GetList()[j_]);
                j_++;
                if (j_ >= _config_shop_count)
                {
                    ShopPanel.shop_data_list.Add(sd);
                    break;
                }
                sd.sd_list.Add(WelneLor.LoadConfigData._Config_ShopManager.GetList()[j_]);
                j_++;
                if (j_ >= _config_shop_count)
                {
                    ShopPanel.shop_data_list.Add(sd);
                    break;
                }
                sd.sd_list.Add(WelneLor.LoadConfigData._Config_ShopManager.GetList()[j_]);
                j_++;
                if (j_ >= _config_shop_count)
                {
                    ShopPanel.shop_data_list.Add(sd);
                    break;
                }
                sd.sd_list.Add(WelneLor.LoadConfigData._Config_ShopManager.GetList()[j_]);
                j_++;
                ShopPanel.shop_data_list.Add(sd);
            }

            // Loads each distinct icon and cost_icon sprite from UI/Shop once. Rows sharing a name
            // reuse the first entry.
            for (int i = 0; i < _config_shop_count; i++)
            {
                Config_Shop item = WelneLor.LoadConfigData._Config_ShopManager.GetList()[i];
                if (!ShopPanel.icon_dict.ContainsKey(item.icon))
                {
                    ShopPanel.icon_dict.Add(item.icon, Resources.Load("UI/Shop/" + item.icon, typeof(Sprite)) as Sprite);
                }
                if (!ShopPanel.icon_dict.ContainsKey(item.cost_icon))
                {
                    ShopPanel.icon_dict.Add(item.cost_icon, Resources.Load("UI/Shop/" + item.cost_icon, typeof(Sprite)) as Sprite);
                }
            }
            // Set only after every cache is filled, so a later Init call skips all of the above.
            isConfigInit = true;
        }

        // Runs on every call. isInit is raised after it, so LoadScene also waits for the player
        // data.
        PlayerInfo.InitPlayerInfo();
        isInit = true;
    }
    /// <summary>
    /// Drives the bar in two phases. While the reported load progress is under 0.8, the bar follows
    /// the real value. Then a virtual value counts from 80 to 100, one step per pass with a wait of
    /// one frame plus 0.01 s, so the last fifth takes 20 such waits. Scene 1 is held back until
    /// Init has finished.
    /// </summary>
    IEnumerator LoadScene()
    {
        int count = 0;
        int virtualProgress = 80;
        int realProgress = 0;
        async = SceneManager.LoadSceneAsync(1);
        // With activation off, the loaded scene does not replace this one until the flag is set
        // true below, which lets the bar finish first.
        async.allowSceneActivation = false;
        while (async.progress < 0.8f)
        {
            realProgress = (int)(async.progress * 100);
            count = SetLoadingPercentage(realProgress, count);
        }
        while (virtualProgress < 100)
        {
            virtualProgress++;
            count = SetLoadingPercentage(virtualProgress, count);
            yield return new WaitForEndOfFrame();
            yield return new WaitForSeconds(0.01f);
        }
        yield return new WaitForSeconds(0.08f);
        // Polls once per frame plus 0.02 s until Init has set isInit.
        while (!isInit)
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForSeconds(0.02f);
        }
        at.HideSplash();

        // Lets scene 1 activate. Destroying this object next ends the coroutine, whose work is
        // done.
        async.allowSceneActivation = true;
        Destroy(transform.gameObject);
    }
    /// <summary>
    /// Sets the bar to progress/100 and cycles the dots with a call counter. Counter values 0 to 15
    /// show one dot, 16 to 31 show two, and 32 to 46 show three. At 47 it shows three and resets to
    /// 0, so one cycle is 48 calls. It returns the new counter, which the caller must pass back in.
    /// Values above 100 change nothing.
    /// </summary>
    private int SetLoadingPercentage(int virtualProgress, int count)
    {
        if (virtualProgress <= 100)
        {
            if (count < 16)
            {
                progressText.text = "Loading.";
                count++;
            }
            else if (count < 32)
            {
                progressText.text = "Loading..";
                count++;
            }
            else if (count < 47)
            {
                progressText.text = "Loading...";
                count++;
            }
            else
            {
                progressText.text = "Loading...";
                count = 0;
            }
            // Scrollbar.size runs from 0 to 1, so a progress of 80 gives 0.8.
            progressBar.size = virtualProgress / 100f;
        }
        return count;
    }
}
