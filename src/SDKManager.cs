/*
 * Sends ad requests to the Android activity and reports level events to analytics, through one
 * global instance set in Awake. ShowVideoAd stores a success callback, a failure callback and the
 * scene key. RewardVideoFinish or RewardVideoFailed then hides the loading overlay, then runs and
 * clears one of those callbacks. With isAd false, videos succeed at once, and banner and page
 * requests are skipped.
 */
using UnityEngine;

public class SDKManager : MonoBehaviourBase {

    public static SDKManager instance { get; private set; }

    bool isBanner;
    public delegate void FCallback();
    FCallback video_failed;
    public delegate void SCallback();
    SCallback video_success;
    string current_scene;


    string APPSFLYER_DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";
    string APPSFLYER_APP_ID = "";
    string ANDROID_APP_ID = "com.example.firepixels";
    bool isAd = true;

    void Awake()
    {
        // Set in Awake so it exists before any Start runs; a later instance replaces it.
        instance = this;
    }

    void Start()
    {
       // Keeps this object across scene loads, so the stored callbacks and the banner flag survive
       // a scene change.
       DontDestroyOnLoad(this);
        AppsFlyer.setAppsFlyerKey(APPSFLYER_DEV_KEY);
        Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "google");

        AppsFlyer.setAppID(ANDROID_APP_ID);
        AppsFlyer.init(APPSFLYER_DEV_KEY);
    }

    

    public void ShowVideoAd(string scene,SCallback success = null,FCallback failed = null)
    {
        current_scene = scene;
        UIManager.instance.isClick = true;
        if (!isAd)
        {
            // Without ads the reward is granted at once, so success must not be null here, because
            // it is invoked without a check.
            success();
            return;
        }
        // Only one request is tracked: a second call made before the first reports back overwrites
        // both callbacks and the scene.
        video_success = success;
        UIManager.instance.ad_loading.SetActive(true);
        video_failed = failed;
        CSharpToJava("CreateRewardVideo", scene);
    }

    public void ShowBanner()
    {
        if (!isAd)
        {
            return;
        }
        // While a banner is up, repeated calls send nothing.
        if (!isBanner)
        {
            isBanner = true;
            CSharpToJava("CreateBanner",ADScene.banner);
        }
    }

    public void CloseBanner()
    {
        if (isBanner)
        {
            // The flag is reset, so the next ShowBanner requests a banner again.
            isBanner = false;
            CSharpToJava("CloseBanner");
        }
    }

    public void ShowPage()
    {
        if (!isAd)
        {
            return;
        }
        CSharpToJava("CreatePage", ADScene.page_next);
    }



    public void PageOpen()
    {
        // Stopping the game clock halts scaled-time updates while a page shows, and PageClose
        // restores normal speed.
        Time.timeScale = 0;
    }

    public void PageClose()
    {
        Time.timeScale = 1;
    }

    public void RewardVideoFinish()
    {
        UIManager.instance.ad_loading.SetActive(false);
        // With no stored callback, both the callback and the analytics event are skipped, but
        // current_scene is still cleared.
        if (video_success != null)
        {
            video_success();
            video_success = null;
            // Only these three scene keys send an event; every other key sends none, including all
            // the keys in ADScene.
            switch (current_scene)
            {
                case "maze_hint":
                    Umeng.Analytics.Event("RM002");
                    break;
                case "maze_revive":
                    Umeng.Analytics.Event("RM001");
                    break;
                case "maze_strength":
                    Umeng.Analytics.Event("RM004");
                    break;
                default:
                    break;
            }
        }
        current_scene = null;
    }

    public void RewardVideoFailed()
    {
        UIManager.instance.ad_loading.SetActive(false);
        // Drops the success callback, so a later finish report cannot grant the reward for this
        // failed request.
        video_success = null;
        if (video_failed != null)
        {
            video_failed();
            video_failed = null;
        }
    }

    public void LevelStartAnalytics(int level, int item)
    {
        // The name stays err when the level has no config entry. Six listed ids get fixed boss
        // names, and any other id uses its configured name; for example, 101014 with item 3 gives
        // BOSS2-3.
        string name = "err";
        if (WelneLor.LoadConfigData._Config_LevelManager.JudgeHasData(level))
        {
            switch(level)
            {
                case 101009:
                    name = "BOSS1-" + item;
                    break;
                case 101014:
                    name = "BOSS2-" + item;
                    break;
                case 101020:
                    name = "BOSS3-" + item;
                    break;
                case 101023:
                    name = "BOSS4-" + item;
                    break;
                case 101027:
                    name = "BOSS5-" + item;
                    break;
                case 101031:
                    name = "BOSS6-" + item;
                    break;
                default:
                    name = WelneLor.LoadConfigData._Config_LevelManager.GetData(level).name + "-" + item;
                    break;
            }
           
        }
        Umeng.GA.StartLevel(name);
    }

    public void LevelSuccessAnalytics(int level, int item)
    {
        string name = "err";
        if (WelneLor.LoadConfigData._Config_LevelManager.JudgeHasData(level))
        {
            switch (level)
            {
                case 101009:
                    name = "BOSS1-" + item;
                    break;
                case 101014:
                    name = "BOSS2-" + item;
                    break;
                case 101020:
                    name = "BOSS3-" + item;
                    break;
                case 101023:
                    name = "BOSS4-" + item;
                    break;
                case 101027:
                    name = "BOSS5-" + item;
                    break;
                case 101031:
                    name = "BOSS6-" + item;
                    break;
                default:
                    name = WelneLor.LoadConfigData._Config_LevelManager.GetData(level).name + "-" + item;
                    break;
            }

        }
        // A success also records the level number as the user's level.
        Umeng.GA.FinishLevel(name);
        SetUserLevelAnalytics(level);
    }

    public void LevelFailAnalytics(int level,int item)
    {
        string name = "err";
        if (WelneLor.LoadConfigData._Config_LevelManager.JudgeHasData(level))
        {
            switch (level)
            {
                case 101009:
                    name = "BOSS1-" + item;
                    break;
                case 101014:
                    name = "BOSS2-" + item;
                    break;
                case 101020:
                    name = "BOSS3-" + item;
                    break;
                case 101023:
                    name = "BOSS4-" + item;
                    break;
                case 101027:
                    name = "BOSS5-" + item;
                    break;
                case 101031:
                    name = "BOSS6-" + item;
                    break;
                default:
                    name = WelneLor.LoadConfigData._Config_LevelManager.GetData(level).name + "-" + item;
                    break;
            }

        }
        // The name is built as in LevelStartAnalytics, but unlike a success, a failure leaves the
        // user level unchanged.
        Umeng.GA.FailLevel(name);
    }

    public void SetUserLevelAnalytics(int level)
    {
        Umeng.GA.SetUserLevel(level);
    }

}
