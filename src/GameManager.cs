/*
 * Runs one level of a shooting game. Start finds three cube trays plus a fourth ground, and
 * GetPartsObject builds the cube lists from the level's item config, then lays out barriers and
 * coin slots. StartGame raises the current tray and enables play, and each ChangeCube call colors
 * the next cubes of the active list. When that list is used up, PassPart is called; it advances
 * part from 1 to 4 and moves the player, and in part 4 collected coins (CoinCount) drive the last
 * PassPart, which schedules GameSuccess. GameSuccess saves progress and plays the ending chain
 * through ShowFinishObject, CallEndPanel, ShowEndPanel and the coin count-up. These methods share
 * part, index, temp_list and game_state, so they rely on being called in that order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WelneLor;
using DG.Tweening;
using LitJson;
using UniRx;
using System;

public class GameManager : MonoBehaviour 
{
	public static GameManager instance
    {
        get;
        private set;
    }

    /// <summary>
    /// Total cubes in all three trays, set once in GetPartsObject; ChangeCube divides by it for
    /// level progress.
    /// </summary>
    public int cube_count
    {
        get;
        private set;
    }

    private int coin_count;

    /// <summary>
    /// Position of the next uncolored cube in temp_list; PassPart resets it to 0 when it switches
    /// lists.
    /// </summary>
    private int index;

    private int part_count;
    private int item_count;

    /// <summary>
    /// Current stage: 1 to 3 are the cube trays and 4 is the coin stage; within this class only
    /// PassPart advances it.
    /// </summary>
    public int part = 1;

    /// <summary>
    /// Cubes of trays 1, 2 and 3, filled by GetPartsObject layer by layer, which is the order
    /// ChangeCube colors them.
    /// </summary>
    private List<GameObject> Objs1List = new List<GameObject>();
    private List<GameObject> Objs2List = new List<GameObject>();
    private List<GameObject> Objs3List = new List<GameObject>();

    private Transform tray_1;
    private Transform tray_2;
    private Transform tray_3;

    private Transform parts_1;
    private Transform parts_2;
    private Transform parts_3;
    private Transform parts_4;

    /// <summary>
    /// X positions for ground2, ground3 and ground4; PassPart reads entry part - 2 after
    /// incrementing part.
    /// </summary>
    private List<float> player_pos = new List<float>();

    /// <summary>
    /// Item config id of the item being played, taken from the level's item list.
    /// </summary>
    private int current_item;
    /// <summary>
    /// The item's position in the level, captured at load; the end panel uses it after GameSuccess
    /// has already advanced PlayerInfo.current_item.
    /// </summary>
    private int current_item_index;

    private GameState game_state;

    public AndroidTools android_tools;

    private string model_name;

    /// <summary>
    /// Lets StartGame send the level-start analytics event only on the first call, until something
    /// sets it back to true.
    /// </summary>
    public bool isStart = true;

    public Transform bullets;
    private Material full_material;

    public Transform dollar_trans;
    public float dollar;

    /// <summary>
    /// 当前立方体数量
    /// </summary>
    public float current_cube_count;

    /// <summary>
    /// Tray number (1 to 3) whose barriers hold the dollar, set by CreateBarrier; PassPart awards
    /// the dollar when that part is passed.
    /// </summary>
    public int dollar_parent;
    /// <summary>
    /// Label for the end panel, built in GetPartsObject.
    /// </summary>
    private string temp_level;

    /// <summary>
    /// The cube list ChangeCube is working through: Objs1List after loading, then Objs2List and
    /// Objs3List as PassPart advances.
    /// </summary>
    private List<GameObject> temp_list;



    void Awake()
    {
        android_tools = new AndroidTools();
        // Awake runs before any Start, so GameGate is set up before the scene objects are built;
        // the isInit check keeps it to a single Init.
        if (!GameGate.isInit)
        {
            GameGate.Init();
        }
    }
    // Use this for initialization
    void Start () 
	{
        dollar = 0;

        // These child paths must exist in the hierarchy: a missing tray makes Find return null and
        // the Parts lookups below throw.
        tray_1 = transform.Find("GameSceneObj/ground1/Tray");
        tray_2 = transform.Find("GameSceneObj/ground2/Tray");
        tray_3 = transform.Find("GameSceneObj/ground3/Tray");

        parts_1 = tray_1.Find("Parts");
        parts_2 = tray_2.Find("Parts");
        parts_3 = tray_3.Find("Parts");
        parts_4 = transform.Find("GameSceneObj/ground4/Tray/Parts");

        // instance is assigned in Start, not Awake, so other scripts cannot use
        // GameManager.instance before this runs.
        instance = this;

        GetPartsObject();

        full_material = Resources.Load("Materials/full_material") as Material;

        // Order matters: index 0 is ground2, 1 is ground3 and 2 is ground4, matching
        // player_pos[part - 2] in PassPart.
        player_pos.Add(transform.Find("GameSceneObj/ground2/PlayerPos").position.x);
        player_pos.Add(transform.Find("GameSceneObj/ground3/PlayerPos").position.x);
        player_pos.Add(transform.Find("GameSceneObj/ground4/PlayerPos").position.x);

        bullets = transform.Find("bullets");
    }

    public GameState GetGameState()
    {
        return game_state;
    }

    public void SetGameState(GameState state)
    {
        game_state = state;
    }

    /// <summary>
    /// 游戏开始
    /// </summary>
    public void StartGame()
    {
        if (isStart)
        {
            isStart = false;
            // The item number is sent 1-based, so item index 0 is reported as 1.
            SDKManager.instance.LevelStartAnalytics(PlayerInfo.current_level, PlayerInfo.current_item + 1);
        }      
        bullets.gameObject.SetActive(true);
        // Each tray case raises its Parts to world y 0 over 0.2 s, then turns it to 210 degrees
        // yaw over 0.6 s, and only then sets gaming, so ChangeCube ignores hits during the 0.8 s
        // animation. Part 4 only retargets the player and leaves game_state unchanged.
        switch (part)
        {
            case 1:
                PlayerManager.instance.SetTargetPos(parts_1);
                parts_1.DOMoveY(0, 0.2f).OnComplete(() =>
                {
                    parts_1.DORotate(new Vector3(0, 210, 0), 0.6f).OnComplete(()=>
                    {
                        game_state = GameState.gaming;
                    });
                });
                break;
            case 2:
                PlayerManager.instance.SetTargetPos(parts_2);
                parts_2.DOMoveY(0, 0.2f).OnComplete(() =>
                {
                    parts_2.DORotate(new Vector3(0, 210, 0), 0.6f).OnComplete(() =>
                    {
                        game_state = GameState.gaming;
                    });
                });
                break;
            case 3:
                PlayerManager.instance.SetTargetPos(parts_3);
                parts_3.DOMoveY(0, 0.2f).OnComplete(() =>
                {
                    parts_3.DORotate(new Vector3(0, 210, 0), 0.6f).OnComplete(() =>
                    {
                        game_state = GameState.gaming;
                    });
                });
                break;
            case 4:
                PlayerManager.instance.SetTargetPos(parts_4);
                break;
            default:
                Debug.LogError("开始游戏时，发生错误！");
                break;
        }
    }

    /// <summary>
    /// Adds a random dollar amount and flies the dollar object to the on-screen counter. The 0.5 s
    /// scale and the 0.7 s move run together; when the scale ends, DOKill stops the move, the
    /// counter text pulses and updates, and the object is destroyed.
    /// </summary>
    private void GetDollarOnPassPart()
    {
        MediaManager.instance.PlayAudio("get");
        MediaManager.instance.ShowParticle("effect/coin_huangse", dollar_trans.position);
        // Rounds to two decimals by formatting and reparsing, e.g. 0.0734 becomes "0.07" and then
        // 0.07.
        dollar += float.Parse(UnityEngine.Random.Range(0.03f, 0.1f).ToString("f2"));
        dollar_trans.DOScale(new Vector3(0.5f,0.5f,0.5f), 0.5f).OnComplete(() =>
        {
            dollar_trans.DOKill(false);
            UIManager.instance.game_dollar_text.transform.DOScale(new Vector2(1.3f, 1.3f), 0.1f).OnComplete(() =>
             {
                 UIManager.instance.game_dollar_text.text = "$" + instance.dollar;
                 UIManager.instance.game_dollar_text.transform.DOScale(new Vector2(1, 1), 0.1f);
             });
            Destroy(dollar_trans.gameObject);
        });
        dollar_trans.DOMove(PointVec2ToVec3(UIManager.instance.game_dollar_text.transform.position, 20), 0.7f);
    }

    /// <summary>
    /// Maps a screen pixel position to the world point z units in front of the main camera, e.g.
    /// (540, 960) on a 1080x1920 screen becomes viewport (0.5, 0.5).
    /// </summary>
    public Vector3 PointVec2ToVec3(Vector2 vec2,float z)
    {
        var point = new Vector3(vec2.x / Screen.width, vec2.y / Screen.height, z);
        //坐标转换
        return Camera.main.ViewportToWorldPoint(point);
    }

    /// <summary>
    /// 通过关卡
    /// </summary>
    public void PassPart()
    {
        // dollar_trans is null when no dollar was placed, so the award only happens on the tray
        // that holds the dollar.
        if (part == dollar_parent && dollar_trans != null)
        {
            GetDollarOnPassPart();
        }
        PlayerManager.instance.LaserOver();
        bullets.gameObject.SetActive(false);
        // Every live bullet is handed to PlayerManager so none carries over into the next part.
        foreach (Transform child in bullets)
        {
            PlayerManager.instance.OnBulletDestroy(child.gameObject, false);
        }
        MediaManager.instance.PlayFinishAudio();
        game_state = GameState.part_finished;
        // Trace: part 1 becomes 2, switches to Objs2List, shows the finish effect over tray 1 and
        // moves the player to player_pos[0]. Part 2 becomes 3 with Objs3List and player_pos[1].
        // Part 3 becomes 4 with player_pos[2] and no new cube list, since part 4 is the coin
        // stage. Part 4 ends the level.
        if (part < 3)
        {
            part++;
            if (part == 2)
            {
                MediaManager.instance.ShowParticle("effect/part_finish_effect", parts_1.position + new Vector3(0, 3, 0));
                temp_list = Objs2List;
            }
            else if (part == 3)
            {               
                MediaManager.instance.ShowParticle("effect/part_finish_effect", parts_2.position + new Vector3(0, 3, 0));
                temp_list = Objs3List;
            }
            // Restarts coloring at the first cube of the new list.
            index = 0;
            PlayerManager.instance.MovePlayer(player_pos[part - 2]);
        }
        else if(part == 3)
        {
            part++;
            PlayerManager.instance.MovePlayer(player_pos[part - 2]);
        }
        else
        {
            MediaManager.instance.ShowParticle("effect/part_finish_effect", parts_3.position + new Vector3(0, 3, 0));
            game_state = GameState.finished;
            PlayerManager.instance.LaserOver();
            // Invoke finds the method by its name string, so renaming GameSuccess breaks this call
            // without a compile error.
            Invoke("GameSuccess", 1.2f);
        }
    }
    
    /// <summary>
    /// 获取所有小方块
    /// </summary>
    public void GetPartsObject()
    {
        // Reads the level's comma-separated item list, takes the entry at PlayerInfo.current_item,
        // and builds one tray per "id:count" pair in that item's parts string. The first three
        // pairs go to parts_1, parts_2 and parts_3; any further pair reuses parts_3 as parent, and
        // its cubes are not added to a list.
        Transform parent = parts_1;
        string[] items = LoadConfigData._Config_LevelManager.GetData(PlayerInfo.current_level).items.Split(',');
        current_item = int.Parse(items[PlayerInfo.current_item]);
        current_item_index = PlayerInfo.current_item;
        // Example: level 101003 with item index 1 gives "3-2".
        temp_level = PlayerInfo.current_level - 101000 + "-" + (current_item_index + 1);
        Config_Item item = LoadConfigData._Config_ItemManager.GetData(current_item);
        string[] parts_arr = item.parts.Split(',');//获取每一关有多少种模型
        item_count = items.Length;
        // Same item as current_item; it names the prefab folder ShowFinishObject loads.
        model_name = LoadConfigData._Config_ItemManager.GetData(int.Parse(items[PlayerInfo.current_item])).model;
        
        
        part_count = parts_arr.Length;
        for (int i = 0; i < part_count; i++)  //有几种模型就循环几次
        {
            if (i == 1)
            {
                parent = parts_2;
            }
            else if (i == 2)
            {
                parent = parts_3;
            }
            parent.gameObject.SetActive(true);
            string[] split_arr = parts_arr[i].Split(':');  //0：模型id，1：模型个数

            // A pair such as "5:3" loads the text asset parts/103005 and stacks its layer 3 times.
            string part_name = (103000 + int.Parse(split_arr[0])).ToString();  //模型名称
            int count = int.Parse(split_arr[1]);   //个数
            TextAsset txt = Resources.Load("parts/" + part_name) as TextAsset;
            string decipher_txt = DataEncryption.Decipher(txt.text);
            // After DataEncryption.Decipher the text is split as "width,height:x,y;x,y;..."; the
            // first field sizes the tray and the second lists one layer's cubes.
            string[] cube_arr = decipher_txt.Split(':');
            string[] cube_arr1 = cube_arr[1].Split(';');   //每个小方块的坐标
            string[] part_size = cube_arr[0].Split(',');  //模型的大小
            // Centers cubes on x: width 10 gives part_width 4.5, so x 0 maps to -4.5 and x 9 to
            // 4.5.
            float part_width = float.Parse(part_size[0]) * 0.5f - 0.5f;
            float part_height = float.Parse(part_size[1]) + 0.5f;
            // Centers layers on z: count 3 gives z_value 1, so layers j = 0, 1, 2 sit at z -1, 0
            // and 1.
            float z_value = count * 0.5f - 0.5f;  //每层在z轴位置
            for (int j = 0; j < count; j++) //个数
            {
                // Stops one short of the array length, so the last ';'-separated entry never
                // becomes a cube.
                for (int k = 0; k < cube_arr1.Length - 1; k++) //小方块的数量
                {
                    string[] cube_arr2 = cube_arr1[k].Split(',');  //每个小方块的坐标数据

                    GameObject obj = Instantiate(Resources.Load("Objs/NullCube")) as GameObject; //小方块
                    obj.transform.SetParent(parent);

                    float xxx = float.Parse(cube_arr2[0]) - part_width;
                    float yyy = float.Parse(cube_arr2[1]) + 0.77f;
                    float zzz = j - z_value;
                    obj.transform.localPosition = new Vector3(xxx, yyy, zzz);
                    switch (i)
                    {
                        case 0:
                            Objs1List.Add(obj);
                            break;
                        case 1:
                            Objs2List.Add(obj);
                            break;
                        case 2:
                            Objs3List.Add(obj);
                            break;
                        default:
                            break;
                    }
                }
                // A zero duration moves the tray straight to world y = -(height + 0.5), where it
                // stays until StartGame tweens it to y 0.
                parent.DOMoveY(-part_height, 0);
            }
        }
        // Play starts on tray 1, while cube_count spans all three trays, so the progress bar
        // covers the whole level.
        temp_list = Objs1List;
        cube_count = Objs1List.Count + Objs2List.Count + Objs3List.Count;

        // CreateBarrier reads its barrier and coin settings from the same item config.
        CreateBarrier(item);
    }

    public void ChangeCube()
    {
        // Hits outside the gaming state are dropped, including during the tray animation, pause
        // and the ending.
        if (game_state != GameState.gaming)
            return;
        // Part 4 has no cubes, so hits there change nothing.
        if(part < 4)
        {
            // Example: attack_value 3 and cube_count 200 move progress by 0.015 per hit.
            current_cube_count += PlayerInfo.attack_value;
            UIManager.instance.ShowLevelProcess(current_cube_count / cube_count);
            for (int i = 0; i < PlayerInfo.attack_value; i++)
            {
                // Attack beyond the remaining cubes colors nothing, but it is still counted in
                // current_cube_count.
                if (index < temp_list.Count)
                {
                    temp_list[index].GetComponent<MeshRenderer>().material = full_material;
                    // Reading .material gives the cube its own material instance, so the white
                    // fade affects only that cube.
                    temp_list[index].GetComponent<MeshRenderer>().material.DOColor(new Color(1, 1, 1, 1), 1f);
                    MediaManager.instance.ShowShootParticle(temp_list[index].transform.position);
                    index++;
                }
            }
            
            // An empty list also passes at once, because index 0 already equals its count.
            if (index >= temp_list.Count)
            {
                PassPart();
            }
        }
    }

    /// <summary>
    /// 游戏成功
    /// </summary>
    public void GameSuccess()
    {
        UIManager.instance.isClick = false;
        
        // Analytics and saving use the finished item, before PlayerInfo.current_item is advanced
        // below.
        SDKManager.instance.LevelSuccessAnalytics(PlayerInfo.current_level, PlayerInfo.current_item + 1);
        PlayerInfo.SaveData("100201", PlayerInfo.current_level + string.Empty);
        // Coins collected during the level are added to the player's total here.
        PlayerInfo.ChangeCurrentCoin(coin_count);
        game_state = GameState.finished;
        // The camera moves and rotates over 1 s; the trays fly to it only after the rotation
        // completes.
        Camera.main.transform.DOLocalMoveX(parts_3.position.x * 0.5f, 1);
        Camera.main.transform.DOLocalMoveY(50, 1);
        Camera.main.transform.DOLocalRotate(new Vector3(0, 0, 0), 1).OnComplete(() =>
            {
                // Each tray is parented to a trail effect, shrunk to 0.1 and carried with the
                // effect to local (0, 0.5, 9) in front of the camera; destroying the effect
                // afterwards takes the tray with it.
                Transform effect_1 = MediaManager.instance.ShowParticle("effect/obj_trail_effect", parts_1.position);
                parts_1.SetParent(effect_1);
                parts_1.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                effect_1.SetParent(Camera.main.transform);
                effect_1.DOLocalMove(new Vector3(0, 0.5f, 9), 1).OnComplete(() =>
                {
                    // Destroy is deferred to the end of the frame, so parts_1 can still be read on
                    // the next line.
                    Destroy(effect_1.gameObject);
                    effect_1 = MediaManager.instance.ShowParticle("effect/obj_finish_effect_1", parts_1.position);
                    effect_1.SetParent(Camera.main.transform);
                    effect_1.localPosition = new Vector3(0, 0, 9);
                    // After this 1 s scale tween the finished model is shown and the second finish
                    // effect replaces the first.
                    effect_1.DOScaleX(1, 1).OnComplete(() => 
                    {
                        ShowFinishObject();
                        Destroy(effect_1.gameObject);
                        effect_1 = MediaManager.instance.ShowParticle("effect/obj_finish_effect_2", parts_1.position);
                        effect_1.SetParent(Camera.main.transform);
                        effect_1.localPosition = new Vector3(0, 0, 9);
                    });
                });
                // Trays 2 and 3 only fly and vanish; the rest of the sequence hangs off tray 1's
                // chain.
                Transform effect_2 = MediaManager.instance.ShowParticle("effect/obj_trail_effect", parts_2.position);
                parts_2.SetParent(effect_2);
                parts_2.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                effect_2.SetParent(Camera.main.transform);
                effect_2.DOLocalMove(new Vector3(0, 0.5f, 9), 1).OnComplete(() =>
                {
                    Destroy(effect_2.gameObject);
                });

                Transform effect_3 = MediaManager.instance.ShowParticle("effect/obj_trail_effect", parts_3.position);
                parts_3.SetParent(effect_3);
                parts_3.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                effect_3.SetParent(Camera.main.transform);
                effect_3.DOLocalMove(new Vector3(0, 0.5f, 9), 1).OnComplete(() =>
                {
                    Destroy(effect_3.gameObject);
                });
            });
        // Progression runs at once, not after the animations. Example with 5 levels: finishing the
        // last item of level 101005 sets current_item to 0 and the level to 101006, and since 6 >
        // 5 it wraps to 101001.
        PlayerInfo.current_item++;
        if (item_count <= PlayerInfo.current_item) //一个场景已经过完
        {
            PlayerInfo.current_item = 0;
            PlayerInfo.current_level++;
            if (PlayerInfo.current_level - 101000 > LoadConfigData._Config_LevelManager.GetList().Count)
            {
                PlayerInfo.current_level = 101001;
            }
        }
        PlayerInfo.SaveLevelData();
    }

    public void ShowFinishObject()
    {
        // Loads item/<model_name>/prefab under the camera at local z 10, grows it from 0.1 to 1.4
        // in 0.6 s and spins it two turns in 1 s. It then hands CallEndPanel to UIManager as the
        // finish callback.
        GameObject go = Instantiate(Resources.Load("item/" + model_name + "/prefab"), Camera.main.transform) as GameObject;
        go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 10);
        go.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        go.transform.DOScale(new Vector3(1.4f, 1.4f, 1.4f), 0.6f).OnComplete(()=>
        {
            MediaManager.instance.PlayAudio("finish");
            go.transform.DORotate(new Vector3(0, -720, 0), 1f).OnComplete(()=>
            {
                UIManager.instance.ShowFinishAnim(CallEndPanel);
            });
        });
        
    }

    public void CallEndPanel()
    {
        // Waits 2 s before showing the panel; like every Invoke here, it looks the method up by
        // its name.
        Invoke("ShowEndPanel",2);
    }

    public void ShowEndPanel()
    {
        // current_item_index is the value captured at load, not the already advanced
        // PlayerInfo.current_item.
        UIManager.instance.ShowEndPanel(current_item_index, temp_level);
        Invoke("EndPanelAnimation", 0.6f);
    }

    

    /// <summary>
    /// Coin value shown so far by the end-panel count-up; compared with coin_count.
    /// </summary>
    public int temp_coin;
    
    /// <summary>
    /// 结束界面金币动画
    /// </summary>
    public void EndPanelAnimation()
    {
        // Each call raises the shown value by one and schedules a UI update 0.03 s later. Nothing
        // happens once temp_coin reaches coin_count, and this method schedules no repeat itself.
        if(coin_count > temp_coin)
        {
            temp_coin += 1;
            Invoke("CallUIManager", 0.03f);
        }
    }

    private void CallUIManager()
    {
        UIManager.instance.ShowEndPanelAnimation(temp_coin);
    }

    /// <summary>
    /// 游戏失败
    /// </summary>
    public void GameFail()
    {
        // pause makes ChangeCube ignore hits; bullets are disabled and each is passed to
        // OnBulletDestroy.
        game_state = GameState.pause;
        PlayerManager.instance.LaserOver();
        bullets.gameObject.SetActive(false);
        foreach (Transform child in bullets)
        {
            PlayerManager.instance.OnBulletDestroy(child.gameObject, false);
        }
    }

    /// <summary>
    /// 再来一次
    /// </summary>
    public void Revive()
    {
        // Clears leftover bullets before it reactivates the player and the bullet container, then
        // returns to the gaming state.
        foreach (Transform child in bullets)
        {
            PlayerManager.instance.OnBulletDestroy(child.gameObject, false);
        }
        PlayerManager.instance.gameObject.SetActive(true);
        bullets.gameObject.SetActive(true);
        game_state = GameState.gaming;
    }

    public void CoinCount(int count)
    {

        // Coins always add to the level total; in part 4 each call also counts toward the 15 that
        // trigger PassPart and end the level.
        coin_count += count;
        UIManager.instance.ShowGameCoin(coin_count);
        if (part == 4)
        {
            award_coin_count++;
            if (award_coin_count >= 15)
            {
                PassPart();
            }
        }

    }

    public void OpenDollar()
    {
        PlayerInfo.OpenDollar();
        UIManager.instance.OpenDollar();
    }

    /// <summary>
    /// Coins counted during part 4; at 15 the coin stage is passed.
    /// </summary>
    private int award_coin_count;


    private void CreateBarrier(Config_Item item)
    {
        // When PlayerInfo.isShootTeach is false this places no barriers or coins, so dollar_trans
        // and dollar_parent are not set here.
        if (!PlayerInfo.isShootTeach)
        {
            return;
        }
        List<Transform> barriers = new List<Transform>();
        // One entry per ground: "1" selects Workbench_1 and a single barrier; anything else
        // selects Workbench_2 with a barrier plus a holes prefab. Entries past the third reuse
        // ground3.
        string[] barriers_arr = item.barrier_count.Split(',');
        Transform temp = transform.Find("GameSceneObj/ground1");
        for (int i = 0; i < barriers_arr.Length; i++)
        {
            if (i == 1)
            {
                temp = transform.Find("GameSceneObj/ground2");
            }
            else if(i == 2)
            {
                temp = transform.Find("GameSceneObj/ground3");
            }
            if (barriers_arr[i].Equals("1"))
            {
                temp.Find("Workbench_1").gameObject.SetActive(true);
                temp.Find("Workbench_2").gameObject.SetActive(false);
                // This local index shadows the field, which stays untouched; Range(1, 9) picks 1
                // to 8.
                int index = UnityEngine.Random.Range(1, 9);
                GameObject barrier = Instantiate(Resources.Load("Prefabs/barriers/" + (104100 + index)) as GameObject, temp.Find("Barrier"));
                barrier.GetComponent<Barrier>().SetSpeed(item.barrier_speed);
                // Any child slots named c1 to c4 that exist become coin positions.
                for (int j = 1; j < 5; j++)
                {
                    Transform b = barrier.transform.Find("c" + j);
                    if (b != null)
                    {
                        barriers.Add(b);
                    }
                }
            }
            else
            {
                temp.Find("Workbench_1").gameObject.SetActive(false);
                temp.Find("Workbench_2").gameObject.SetActive(true);
                // This branch picks barriers 1 to 7 and, below, holes 1 to 4.
                int index = UnityEngine.Random.Range(1, 8);
                GameObject barrier = Instantiate(Resources.Load("Prefabs/barriers/" + (104100 + index)) as GameObject, temp.Find("Barrier"));
                barrier.GetComponent<Barrier>().SetSpeed(item.barrier_speed);
                for (int j = 1; j < 5; j++)
                {
                    Transform b = barrier.transform.Find("c" + j);
                    if (b != null)
                    {
                        barriers.Add(b);
                    }
                }
                index = UnityEngine.Random.Range(1, 5);
                GameObject holes = Instantiate(Resources.Load("Prefabs/barriers/" + (104200 + index)) as GameObject, temp.Find("Barrier"));
                // The holes turn the opposite way at one of the other speeds in {1, 1.2, 1.4,
                // 1.6}, e.g. barrier speed 1.2 gives -1, -1.4 or -1.6. Exact float comparison is
                // used, and any unmatched speed falls to the last list.
                if (item.barrier_speed == 1)
                {
                    float[] temp_speed = new float[] { 1.2F, 1.4F, 1.6F };
                    holes.GetComponent<Barrier>().SetSpeed(-temp_speed[UnityEngine.Random.Range(0, 3)]);
                }
                else if (item.barrier_speed == 1.2F)
                {
                    float[] temp_speed = new float[] { 1F, 1.4F, 1.6F };
                    holes.GetComponent<Barrier>().SetSpeed(-temp_speed[UnityEngine.Random.Range(0, 3)]);
                }
                else if (item.barrier_speed == 1.4F)
                {
                    float[] temp_speed = new float[] { 1F, 1.2F, 1.6F };
                    holes.GetComponent<Barrier>().SetSpeed(-temp_speed[UnityEngine.Random.Range(0, 3)]);
                }
                else
                {
                    float[] temp_speed = new float[] { 1F, 1.2F, 1.4F };
                    holes.GetComponent<Barrier>().SetSpeed(-temp_speed[UnityEngine.Random.Range(0, 3)]);
                }
                for (int j = 1; j < 5; j++)
                {
                    Transform b = holes.transform.Find("c" + j);
                    if (b != null)
                    {
                        barriers.Add(b);
                    }
                }
            }
        }
        string temp_string = null;
        // When any of these holds, every placement is a coin and no dollar is placed.
        bool isnewdollar = (PlayerInfo.dollar > 8.65f || !PlayerInfo.isDollar ||PlayerInfo.GetMaxThanCurrent());
        if (barriers.Count > 0)
        {
            // Otherwise at most one dollar is placed. Before index coin_random - 2 each placement
            // is a coin with 20% chance and the dollar otherwise; at index coin_random - 2 the
            // dollar is forced if not yet placed; after the dollar all are coins. Example with
            // coin_random 5: the dollar lands at placement 0 to 3.
            for (int i = 0; i < item.coin_random; i++)
            {
                int index = UnityEngine.Random.Range(0, barriers.Count);
                int cindex = UnityEngine.Random.Range(0, 100);
                if (isnewdollar||(i < item.coin_random-2 && cindex < 20))
                {
                    Instantiate(Resources.Load("item/coin/coin"), barriers[index]);
                }
                else
                {
                    if (item.coin_random-2 == i)
                    {
                        isnewdollar = true;
                        GameObject dollar = Instantiate(Resources.Load("Prefabs/dollar") as GameObject, barriers[index]);
                        dollar_trans = dollar.transform;
                        // The name three levels up is the ground the slot belongs to.
                        temp_string = barriers[index].parent.parent.parent.name;
                    }
                    else
                    {
                        isnewdollar = true;
                        GameObject dollar = Instantiate(Resources.Load("Prefabs/dollar") as GameObject, barriers[index]);
                        dollar_trans = dollar.transform;
                        temp_string = barriers[index].parent.parent.parent.name;
                    }
                }
                // Each slot is removed once used, so no slot gets two items; coin_random must not
                // exceed the slot count, because barriers[index] is read from the shrinking list.
                barriers.Remove(barriers[index]);
            }
            // If no dollar was placed, temp_string stays null and dollar_parent keeps its previous
            // value.
            switch (temp_string)
            {
                case "ground1":
                    dollar_parent = 1;
                    break;
                case "ground2":
                    dollar_parent = 2;
                    break;
                case "ground3":
                    dollar_parent = 3;
                    break;
                default:
                    break;
            }
        }
    }
}
