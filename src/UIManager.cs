/*
 * Keeps the game screen's panels and counters: Awake finds each child it needs by path from the UI
 * object and publishes the instance, and Start fills the counters and works out where coins fly
 * to. Other game code reaches it through that instance, writing counters and bars directly and
 * switching panels with ShowNextPanel from UIBase. The get-item panel is set up lazily on first
 * use, and restarting reloads scene 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

/// <summary>
/// The game screen's UI: the game panel with its counters and bars, the end and failed panels, and
/// the pop-up panels it opens.
/// </summary>
public class UIManager : UIBase
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently woken UIManager.
    /// </summary>
    public static UIManager instance { get; private set; }

    public Text game_dollar_text;
    public Transform coin_trans;
    public Vector3 coin_pos;
    public GameObject ad_loading;

    private Transform game_panel;
    private Transform end_panel;
    private Transform failed_panel;
    private Text coin_text;
    private Text game_coin_text;
    private Scrollbar level_process;
    private Scrollbar power_progress;
    private GameObject start_tip;
    private GameObject shoot_teach;
    private Transform finish_anim;
    private Text end_level_text;
    private Text end_coin_text;
    private GetItemPanel get_item_panel;
    private bool isGetItemInit;

    void Awake()
    {
        instance = this;
        game_panel = transform.Find("GamePanel");
        end_panel = transform.Find("EndPanel");
        failed_panel = transform.Find("FailedPanel");
        // UIBase's current_panel starts as the game panel, the one shown first.
        current_panel = game_panel;
        coin_trans = game_panel.Find("coin");
        coin_text = coin_trans.Find("Text").GetComponent<Text>();
        game_coin_text = game_panel.Find("game_coin/Text").GetComponent<Text>();
        game_dollar_text = game_panel.Find("dollar/Text").GetComponent<Text>();
        level_process = game_panel.Find("level_process").GetComponent<Scrollbar>();
        power_progress = game_panel.Find("power_progress").GetComponent<Scrollbar>();
        start_tip = game_panel.Find("start_tip").gameObject;
        shoot_teach = game_panel.Find("shoot_teach").gameObject;
        finish_anim = game_panel.Find("finish_anim");
        end_level_text = end_panel.Find("level").GetComponent<Text>();
        end_coin_text = end_panel.Find("coin/Text").GetComponent<Text>();
        get_item_panel = transform.Find("GetItemPanel").GetComponent<GetItemPanel>();
        // The ad_loading panel is found even though it is built inactive, since transform.Find
        // also searches inactive children.
        ad_loading = transform.Find("ad_loading").gameObject;
    }

    void Start()
    {
        // The dollar display starts at "$0" whatever dollar amount is saved.
        game_dollar_text.text = "$0";
        ShowCoin();
        ShowGameCoin(0);
        // Needs GameManager.instance to be set already; coin_pos is worked out only here and
        // whenever ResetWorldPos is called again.
        ResetWorldPos();
    }

    public void ShowCoin()
    {
        coin_text.text = PlayerInfo.current_coin + string.Empty;
    }

    public void ShowGameCoin(int count)
    {
        game_coin_text.text = count + string.Empty;
    }

    public void ShowLevelProcess(float process)
    {
        // The bars take their size as a fraction from 0 to 1.
        level_process.size = process;
    }

    public void SetPowerProgress(float power)
    {
        power_progress.size = power;
    }

    public void StartGame()
    {
        start_tip.SetActive(false);
    }

    /// <summary>
    /// A full power meter starts the laser.
    /// </summary>
    public float PowerMax()
    {
        // Starting the laser comes first; the 1 returned is the full bar value.
        PlayerManager.instance.LaserStart();
        return 1;
    }

    public void LaserOver()
    {
        SetPowerProgress(0);
    }

    public void ShowShootTeach2()
    {
        shoot_teach.SetActive(true);
    }

    public void FinishShootTeach()
    {
        shoot_teach.SetActive(false);
        PlayerInfo.isShootTeach = true;
        // Saving "1" under 100206 makes PlayerInfo read isShootTeach as true on later starts.
        PlayerInfo.SaveData("100206", "1");
    }

    /// <summary>
    /// Coins fly to the world point under the coin counter.
    /// </summary>
    public void ResetWorldPos()
    {
        coin_pos = GameManager.instance.PointVec2ToVec3(coin_trans.position, 20);
    }

    public void ShowFinishAnim(Callback callback)
    {
        finish_anim.gameObject.SetActive(true);
        finish_anim.localScale = Vector2.zero;
        // Grows from zero to full size over 0.5 seconds, then hides itself and calls back; the
        // callback runs only when the tween completes.
        finish_anim.DOScale(new Vector3(1, 1, 1), 0.5f).OnComplete(() =>
        {
            finish_anim.gameObject.SetActive(false);
            callback();
        });
    }

    public void ShowEndPanel(int item, string level)
    {
        end_level_text.text = level;
        // Shows "0" until ShowEndPanelAnimation writes the earned coins.
        end_coin_text.text = "0";
        ShowNextPanel(end_panel);
    }

    public void ShowEndPanelAnimation(int coin)
    {
        end_coin_text.text = coin + string.Empty;
        GameManager.instance.EndPanelAnimation();
    }

    public void ShowFailedPanel()
    {
        ShowNextPanel(failed_panel);
        // Reports the level and current_item plus one.
        SDKManager.instance.LevelFailAnalytics(PlayerInfo.current_level, PlayerInfo.current_item + 1);
    }

    public void ShowGetItemPanel(int id, Sprite sprite, int count, bool isSuipian, bool isDouble)
    {
        get_item_panel.gameObject.SetActive(true);
        // Init runs only the first time the panel is shown; later awards reuse it.
        if (!isGetItemInit)
        {
            isGetItemInit = true;
            get_item_panel.Init();
        }
        get_item_panel.ShowAward(id, sprite, count, isSuipian, isDouble);
    }

    public void OpenDollar()
    {
        transform.Find("GameGetDollar").gameObject.SetActive(true);
    }

    public void ResetGame()
    {
        // Reloading scene index 1 rebuilds the Game scene from scratch.
        SceneManager.LoadScene(1);
    }
}
