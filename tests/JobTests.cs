/*
 * Drives whole player jobs end to end: each test opens a scene with World.Start or World.Game,
 * advances frames or scripted commands through World.Play, and then checks scene nodes through
 * World.Look and Player.Node, saved keys through World.Saved, static game state, and the call
 * lists that the native, ad and analytics layers collect. Timings in the asserts come from the
 * simulated seconds passed to wait and hold.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using Stubs;
using UnityEngine;
using WelneLor;
using Xunit;

/// <summary>
/// One test a job, through the player's scenes and commands.
/// </summary>
public class JobTests
{
    [Fact]
    public void StartUpLoadsTheDataAndOpensTheGame()
    {
        // After Start and one frame, the gate's progress text still begins with Loading., so
        // loading spans more than one frame. Two simulated seconds then finish it and switch to
        // the Game level.
        World.Start();
        Engine.Frame();
        Assert.StartsWith("active text=Loading.", World.Look("GameGate/ProgressBar/ProgressText"));
        World.Play("wait 2");

        Assert.Equal("Game", Application.loadedLevelName);
        // Once loading ends, the gate node is gone and the splash has been shown and then hidden,
        // in that order. The tables and the lookups built from them hold the counts asserted
        // below.
        Assert.Null(Player.Node("GameGate"));
        Assert.Equal(new[] { "ShowSplash(title_logo.png)", "HideSplash()" }, AndroidJavaObject.calls);
        Assert.Equal(3, LoadConfigData._Config_LevelManager.GetList().Count);
        Assert.Equal(49, LoadConfigData._Config_WordsManager.GetList().Count);
        Assert.Equal(new[] { 2, 1, 1 }, new[] { CollectionPanel.room, CollectionPanel.outside, CollectionPanel.office });
        Assert.Equal(102004, CollectionPanel.sprite_dict["room2"].id);
        Assert.Equal(7, CollectionPanel.collection_sprite_dict.Count);
        Assert.Equal(7, ShopPanel.icon_dict.Count);
        Assert.Equal("Shop", GameLanguage.GetWords(14));
        Assert.Equal(10103, PlayerInfo.current_bullet);
        Assert.Equal(0.3f, PlayerInfo.fly_rate_value);
        // Key 100209 is written during start-up, although nothing in this test sets it.
        Assert.NotEqual("", World.Saved("100209"));
        Assert.NotNull(MediaManager.instance);
        Assert.Equal("active text=0", World.Look("UI/GamePanel/coin/Text"));
    }

    [Fact]
    public void TablesComeFromTheConfigServer()
    {
        // Binding port 0 lets the OS pick a free port. The probe is stopped at once so
        // HttpListener can take that port on loopback.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        int served = 0;
        using (HttpListener server = new HttpListener())
        {
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            // The background loop serves each request from the Resources folder beside the test
            // binaries. It maps the URL path to a file name and counts the request in served.
            Task.Run(() =>
            {
                while (server.IsListening)
                {
                    HttpListenerContext c;
                    // GetContext throws once the listener stops at the end of the using block, and
                    // that ends this loop.
                    try { c = server.GetContext(); } catch (Exception) { return; }
                    byte[] body = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", c.Request.Url.AbsolutePath.TrimStart('/')));
                    served++;
                    c.Response.OutputStream.Write(body, 0, body.Length);
                    c.Response.Close();
                }
            });
            // isNet and url are set after Start but before the simulated wait, so the load that
            // runs during those two seconds fetches its tables from this server.
            World.Start();
            LocalConfigManager.isNet = true;
            NetConfigManager.url = "http://127.0.0.1:" + port;
            World.Play("wait 2");
        }

        // Ten requests reached the server, and the shop table loaded from it has five rows.
        Assert.Equal(10, served);
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Equal(5, LoadConfigData._Config_ShopManager.GetList().Count);
    }

    [Fact]
    public void ALevelFillsTheTraysCollectsCoinsAndEnds()
    {
        World.Game();
        World.ToCoinStage();
        Assert.Equal(4, GameManager.instance.part);
        Assert.Equal(90, Player.Node("Game/Player").position.x);
        // Fourteen coins keep the state at gaming. The fifteenth, followed by twelve seconds, lets
        // the level finish and EndPanel show.
        World.Coins(14);
        Assert.Equal(GameState.gaming, GameManager.instance.GetGameState());
        World.Coins(1);
        World.Play("wait 12");

        // Skip(1) drops the first analytics call, which is the start-up call checked in
        // AdsAndAnalyticsBridgeAnswersTheNativeLayer. What remains is the level start, the finish
        // and the user level 101001.
        Assert.Equal(new[] { "StartLevel 1-1", "FinishLevel 1-1", "SetUserLevel 101001" }, Umeng.Analytics.calls.Skip(1));
        // 100201 ends as 101001 and 100202 as 101002. 100204 ends as 15, the sum of the two Coins
        // calls.
        Assert.Equal("101001", World.Saved("100201"));
        Assert.Equal("101002", World.Saved("100202"));
        Assert.Equal("15", World.Saved("100204"));
        Assert.Equal("active text=1-1", World.Look("UI/EndPanel/level"));
        Assert.Equal("active text=15", World.Look("UI/EndPanel/coin/Text"));
    }

    [Fact]
    public void ShootingTutorialEndsAfterTenShotsAndBarriersFollow()
    {
        World.Game();
        // The tap that follows a second of waiting brings up the shooting hint. Holding for 1.5
        // seconds closes it and saves 100206 as 1, while ground1 still has no Barrier node.
        World.Play("tap", "wait 1", "tap");
        Assert.Equal("active", World.Look("UI/GamePanel/shoot_teach"));
        World.Play("hold 1.5");
        Assert.Equal("inactive", World.Look("UI/GamePanel/shoot_teach"));
        Assert.Equal("1", World.Saved("100206"));
        Assert.Null(Player.Node("Game/GameSceneObj/ground1/Barrier"));

        // After ResetGame, with 100206 now saved, ground1 holds exactly one barrier.
        World.Play("send UI ResetGame", "wait 0.5");
        Assert.Single(Player.Node("Game/GameSceneObj/ground1/Barrier").Cast<Transform>());
    }

    [Fact]
    public void BarriersTurnPickupsCountAndABarrierFails()
    {
        // Presetting 100206 as 1 gives a level that already has barriers: two on ground2 and one
        // on ground1, plus four colliders tagged coin.
        World.Game("100206=1");
        Transform[] ground2 = Player.Node("Game/GameSceneObj/ground2/Barrier").Cast<Transform>().ToArray();
        Assert.Equal(2, ground2.Length);
        Assert.Equal("active", World.Look("Game/GameSceneObj/ground2/Workbench_2"));
        Assert.Equal("inactive", World.Look("Game/GameSceneObj/ground2/Workbench_1"));
        Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<BoxCollider>().Count(c => c.tag == "coin"));
        Transform barrier = Player.Node("Game/GameSceneObj/ground1/Barrier").Cast<Transform>().Single();
        Transform placed = UnityEngine.Object.FindObjectsOfType<CoinSelfRotate>().First().transform;
        // Angles are sampled now and compared after one simulated second, each to one decimal
        // place. The barrier turns 60 degrees and the placed coin 200.
        float angle = barrier.eulerAngles.y, spin = placed.eulerAngles.y;
        World.Play("wait 1");
        Assert.Equal(angle + 60, barrier.eulerAngles.y, 1);
        Assert.Equal(spin + 200, placed.eulerAngles.y, 1);

        // A hit coin leaves a parentless coin spinning at speed 1200. A hit dollar then raises the
        // game coin label to 1 and shows an amount that the pattern limits to $0.05 through $0.1x.
        World.Play("tap", "wait 1", "tap", "hit coin", "tap");
        Assert.Equal(1200, UnityEngine.Object.FindObjectsOfType<CoinSelfRotate>().Single(c => c.transform.parent == null).speed);
        World.Play("hit dollar", "wait 1");
        Assert.Equal("active text=1", World.Look("UI/GamePanel/game_coin/Text"));
        Assert.Matches(@"text=\$0\.(0[5-9]|1)", World.Look("UI/GamePanel/dollar/Text"));

        // Hitting a barrier and waiting 3.5 seconds opens FailedPanel and makes FailLevel 1-1 the
        // last analytics call.
        World.Play("tap", "hit barrier", "wait 3.5");
        Assert.Equal("active", World.Look("UI/FailedPanel"));
        Assert.Equal("FailLevel 1-1", Umeng.Analytics.calls.Last());
    }

    [Fact]
    public void AFullMeterFiresTheLaserThatCollectsAndClears()
    {
        World.Game();
        // Holding for six seconds fills the meter: the Line node appears and power_progress
        // reaches size 1.
        World.Play("tap", "wait 1", "hold 6");
        Assert.Equal("active", World.Look("Game/Player/Line"));
        Assert.Equal("active size=1", World.Look("UI/GamePanel/power_progress"));
        // A coin and a barrier are put in the line's path. Within 0.2 seconds the coin counts and
        // the only MeshCollider is disabled, and three seconds later that collider is destroyed.
        World.Play("put coin", "put barrier", "wait 0.2");
        CoinSelfRotate coin = UnityEngine.Object.FindObjectsOfType<CoinSelfRotate>().Single();
        Assert.Equal("active text=1", World.Look("UI/GamePanel/game_coin/Text"));
        Collider cleared = UnityEngine.Object.FindObjectsOfType<MeshCollider>().Single();
        Assert.False(cleared.enabled);
        World.Play("wait 3");
        Assert.Equal(1200, coin.speed);
        // == null uses Unity's comparison, which treats a destroyed object as null.
        Assert.True(cleared == null);
        Assert.Equal("inactive", World.Look("Game/Player/Line"));
        Assert.Equal("active size=0", World.Look("UI/GamePanel/power_progress"));
    }

    [Fact]
    public void ShopPagesBuysAndEquips()
    {
        // The test starts with 200 under 100204 and 5 under 10107. Slot 1 is in use, slot 2 costs
        // 100 and slot 3 shows 5 of 5.
        World.Game("100204=200", "10107=5");
        World.Play("open UI/ShopPanel", "wait 0.5");
        string slot = "UI/ShopPanel/item_bar/panel_1/collection_";
        Assert.Equal("active text=In use", World.Look(slot + "1/cost"));
        Assert.Equal("active text=100", World.Look(slot + "2/cost"));
        Assert.Equal("active text=Revive once", World.Look(slot + "2/skill"));
        Assert.Equal("active text=5/5", World.Look(slot + "3/cost"));

        // A long swipe shows page 2, which holds a single item. NextPage from there wraps back to
        // page 1.
        World.Play("swipe 800 100", "wait 0.5");
        Assert.Equal("inactive", World.Look("UI/ShopPanel/item_bar/panel_1"));
        Assert.Equal("active text=300", World.Look("UI/ShopPanel/item_bar/panel_2/collection_1/cost"));
        Assert.Equal("inactive", World.Look("UI/ShopPanel/item_bar/panel_2/collection_2"));
        World.Play("send UI/ShopPanel NextPage", "wait 0.5");
        Assert.Equal("active", World.Look("UI/ShopPanel/item_bar/panel_1"));

        // Buying slot 2 spends 100 of the 200 and equips bullet 10104. It also swaps the In use
        // and Use labels and opens GetItemPanel.
        World.Play("click " + slot + "2");
        Assert.Equal(100, PlayerInfo.current_coin);
        Assert.Equal(10104, PlayerInfo.current_bullet);
        Assert.Equal("active text=In use", World.Look(slot + "2/cost"));
        Assert.Equal("active text=Use", World.Look(slot + "1/cost"));
        Assert.Equal("active", World.Look("UI/GetItemPanel"));

        // Three clicks on slot 4 take the balance from 100 to 0, while key 10118 ends at 2.
        World.Play("click " + slot + "4", "click " + slot + "4", "click " + slot + "4");
        Assert.Equal(0, PlayerInfo.current_coin);
        Assert.Equal("2", World.Saved("10118"));

        // Slot 3 uses up the five held under 10107, sets 100205 to 10105 and raises attack_value
        // to 2. Slot 1 then sets 100205 back to 10103.
        World.Play("click " + slot + "3");
        Assert.Equal("0", World.Saved("10107"));
        Assert.Equal("10105", World.Saved("100205"));
        Assert.Equal(2, PlayerInfo.attack_value);

        World.Play("click " + slot + "1");
        Assert.Equal("10103", World.Saved("100205"));
        Assert.Equal("active text=In use", World.Look(slot + "1/cost"));
        Assert.Equal("active text=Use", World.Look(slot + "3/cost"));

        // With is_role cleared on the second shop row and 100 coins added, clicking slot 2 leaves
        // the balance at 100 and saves 10104 as 1.
        LoadConfigData._Config_ShopManager.GetList()[1].is_role = 0;
        PlayerInfo.ChangeCurrentCoin(100);
        World.Play("click " + slot + "2");
        Assert.Equal(100, PlayerInfo.current_coin);
        Assert.Equal("1", World.Saved("10104"));
    }

    [Fact]
    public void ItemPopUpIsDoubledByAWatchedVideo()
    {
        World.Game();
        // With these arguments the pop-up shows X 10 and a Double button.
        UIManager.instance.ShowGetItemPanel(10101, null, 10, false, true);
        Assert.Equal("active text=X 10", World.Look("UI/GetItemPanel/item/Text"));
        Assert.Equal("active text=Double", World.Look("UI/GetItemPanel/btn_double/Text"));
        // OnPassDoubleClick changes the shown amount to 20, and after 0.7 seconds the light has
        // turned to -168 degrees on z. The saved 100204 and the coin label both read 10.
        World.Play("send UI/GetItemPanel OnPassDoubleClick", "wait 0.7");
        Assert.Equal(-168, Player.Node("UI/GetItemPanel/item/light").eulerAngles.z, 0);

        Assert.Equal("active text=X 20", World.Look("UI/GetItemPanel/item/Text"));
        Assert.Equal("10", World.Saved("100204"));
        Assert.Equal("active text=10", World.Look("UI/GamePanel/coin/Text"));
    }

    [Fact]
    public void DollarRewardPaysAfterAVideoAndRestarts()
    {
        // 100209 is set eight days back, so the countdown on GameGetDollar reads 0:00:00.
        World.Game("100209=" + (TimeTools.GetCurrentTimestamp(false) - 8 * 86400));
        // The image is moved before the panel opens. The icon's world position later equals that
        // preset local position.
        Player.Node("UI").Find("GameGetDollar/bg/Image").localPosition = new Vector3(100, 200, 0);
        World.Play("send Game OpenDollar", "wait 0.5", "close UI/GameGetDollar", "open UI/GameGetDollar", "wait 0.5");
        Assert.Equal("1", World.Saved("100208"));
        Assert.Equal("active text=0:00:00", World.Look("UI/GameGetDollar/dollar_bar/timer"));
        Assert.Equal(new Vector3(100, 200, 0), Player.Node("UI/GameGetDollar/dollar_bar/icon").position);

        GameManager.instance.dollar = 0.25f;
        // With fill false the first claim pays nothing. With fill true the second claim saves the
        // 0.25 set on dollar into 100207.
        AndroidJavaObject.fill = false;
        World.Play("send UI/GameGetDollar OnButtonClick", "wait 0.5");
        Assert.Equal(0, PlayerInfo.dollar);
        AndroidJavaObject.fill = true;
        World.Play("send UI/GameGetDollar OnButtonClick", "wait 0.5");
        Assert.Equal("0.25", World.Saved("100207"));
        // The instance is kept to show that, three seconds after the paid claim, a different
        // GameManager exists and the panel is closed.
        GameManager played = GameManager.instance;
        World.Play("wait 3");

        Assert.NotSame(played, GameManager.instance);
        Assert.Equal("inactive", World.Look("UI/GameGetDollar"));
    }

    [Fact]
    public void DollarPanelShowsTheBalanceAndTheSevenDayCountdown()
    {
        // The start is 24 hours and 30 seconds back, so the seven-day countdown shows 168 hours
        // minus that, 143:59:30. The pattern allows up to nine more seconds to pass while the test
        // runs.
        long created = TimeTools.GetCurrentTimestamp(false) - 86400 - 30;
        World.Game("100207=1.5", "100209=" + created);
        World.Play("open UI/GetDollarPanel", "wait 0.1");

        Assert.Equal("active text=$1.5", World.Look("UI/GetDollarPanel/dollar_bar/Text"));
        Assert.Matches("text=143:59:[0-3][0-9]$", World.Look("UI/GetDollarPanel/dollar_bar/timer"));
        // After the click and the close, PlayerInfo.dollar still equals the preset 1.5.
        World.Play("send UI/GetDollarPanel OnButtonClick", "send UI/GetDollarPanel ClosePanel", "wait 0.5");
        Assert.Equal("inactive", World.Look("UI/GetDollarPanel"));
        Assert.Equal(1.5f, PlayerInfo.dollar);
    }

    [Fact]
    public void AdsAndAnalyticsBridgeAnswersTheNativeLayer()
    {
        World.Game();
        // ANDROID_APP_ID is private, so reflection reads it to build the expected setAppID call.
        object appId = typeof(SDKManager).GetField("ANDROID_APP_ID", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(SDKManager.instance);
        // The AppsFlyer calls come in the order key, app id, init. The first Umeng call passes the
        // key with the google channel.
        Assert.Equal(new[] { "setAppsFlyerKey YOUR_APPSFLYER_DEV_KEY", "setAppID " + appId, "init YOUR_APPSFLYER_DEV_KEY" }, AppsFlyer.calls);
        Assert.Equal("StartWithAppKeyAndChannelId YOUR_UMENG_APP_KEY google", Umeng.Analytics.calls[0]);
        string paid = "";
        // A video request shows ad_loading at once and resolves on the next frame. The finish
        // callback runs, the loader hides and event RM002 is logged.
        SDKManager.instance.ShowVideoAd("maze_hint", () => paid += "finish", () => paid += "failed");
        Assert.Equal("active", World.Look("UI/ad_loading"));
        Engine.Frame();
        Assert.Equal("finish", paid);
        Assert.Equal("inactive", World.Look("UI/ad_loading"));
        Assert.Equal("Event RM002", Umeng.Analytics.calls.Last());
        // With fill false, the next request calls only the failed callback, so paid grows to
        // finishfailed.
        AndroidJavaObject.fill = false;
        SDKManager.instance.ShowVideoAd("weapon_up", () => paid += "finish", () => paid += "failed");
        Engine.Frame();
        Assert.Equal("finishfailed", paid);

        // A second ShowBanner while a banner is up creates nothing. After CloseBanner, the next
        // ShowBanner creates one again.
        SDKManager.instance.ShowBanner();
        SDKManager.instance.ShowBanner();
        SDKManager.instance.CloseBanner();
        SDKManager.instance.ShowBanner();
        Assert.Equal(new[] { "CreateBanner(Fire_ba)", "CloseBanner()", "CreateBanner(Fire_ba)" }, AndroidJavaObject.calls.Where(c => c.Contains("Banner")));
        // ShowPage pauses time for one frame: timeScale is 0 after the first frame and 1 after the
        // second.
        SDKManager.instance.ShowPage();
        Engine.Frame();
        Assert.Equal(0, Time.timeScale);
        Engine.Frame();
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void LevelAnalyticsNamesBossLevelsAndUnknownOnes()
    {
        World.Game();
        // Id 101020 is added with name 20. Started at part 2, it reports BOSS3-2. 101002 at part 1
        // reports 2-1 and sets user level 101002, and 109999, absent from the table, reports err.
        LoadConfigData._Config_LevelManager.GetDict()[101020] = new Config_Level { id = 101020, name = "20" };
        SDKManager.instance.LevelStartAnalytics(101020, 2);
        SDKManager.instance.LevelSuccessAnalytics(101002, 1);
        SDKManager.instance.LevelFailAnalytics(109999, 1);

        Assert.Equal(new[] { "StartLevel BOSS3-2", "FinishLevel 2-1", "SetUserLevel 101002", "FailLevel err" }, Umeng.Analytics.calls.Skip(1));
    }

    [Fact]
    public void SoundPicksAndSwitchesMusicAndEffectsFollowTheSwitch()
    {
        World.Game();
        MediaManager media = MediaManager.instance;
        AudioSource bgm = media.GetComponent<AudioSource>();
        string first = bgm.clip.name;
        // Turning BGM on picks a clip other than the start-up one and plays it. Turning it off
        // stops it.
        media.SetBGM(true);
        Assert.NotEqual(first, bgm.clip.name);
        Assert.True(bgm.isPlaying);
        media.SetBGM(false);
        Assert.False(bgm.isPlaying);

        // With isAudio false, neither the tap effect nor the laser sound plays. Turning it back on
        // lets tap load into OtherAudio.
        GameOptionState.isAudio = false;
        media.PlayAudio("tap");
        media.PlayLaserAudio();
        Assert.Null(media.transform.Find("OtherAudio").GetComponent<AudioSource>().clip);
        Assert.False(media.transform.Find("LaserAudio").GetComponent<AudioSource>().isPlaying);
        GameOptionState.isAudio = true;
        media.PlayAudio("tap");
        Assert.Equal("tap", media.transform.Find("OtherAudio").GetComponent<AudioSource>().clip.name);

        // The particle lasts about five seconds: it is still there at 4.9 and gone by 5.1, going
        // by Unity's destroyed-as-null comparison.
        Transform effect = media.ShowParticle("effect/coin_huangse", Vector3.zero);
        World.Play("wait 4.9");
        Assert.True(effect != null);
        World.Play("wait 0.2");
        Assert.True(effect == null);
    }

    [Fact]
    public void DecorationsTurnAndOrbit()
    {
        World.Start("Showroom");
        Transform spinner = new GameObject("spinner").AddComponent<SelfRotate>().transform;
        CoinSelfRotate coin = new GameObject("coin").AddComponent<CoinSelfRotate>();
        coin.speed = 50;
        Engine.Frame();
        // Over the 0.75 seconds that follow, the spinner turns back 75 degrees and the coin
        // forward 150.
        float spun = spinner.eulerAngles.y, turned = coin.transform.eulerAngles.y;
        Transform centre = new GameObject("centre").transform;
        OrbitalRevolution orbit = new GameObject("moon").AddComponent<OrbitalRevolution>();
        // The moon sits on an arm at x 5. After the two SetData calls its local position is
        // (0,0,-5), so it starts at world (5,0,-5). After 0.75 seconds it is at x -5, z -5, a
        // quarter turn about the centre at the origin.
        orbit.transform.SetParent(new GameObject("arm").transform);
        orbit.transform.parent.position = new Vector3(5, 0, 0);
        orbit.SetData(centre, 2, 5);
        orbit.SetData();
        Assert.Equal(new Vector3(0, 0, -5), orbit.transform.localPosition);
        World.Play("wait 0.75");

        Assert.Equal(spun - 75, spinner.eulerAngles.y, 1);
        Assert.Equal(turned + 150, coin.transform.eulerAngles.y, 1);
        Assert.Equal(-5f, orbit.transform.position.x, 2);
        Assert.Equal(-5f, orbit.transform.position.z, 2);
    }

    [Fact]
    public void EntryButtonsLoadTheirScenes()
    {
        // The Push button in the Entry scene's GUI loads PushDemo.
        World.Start("Entry");
        World.Play("gui Push");
        Assert.Equal("PushDemo", Application.loadedLevelName);
    }

    [Fact]
    public void WordsFollowTheLanguage()
    {
        World.Start();
        // language is set before the two-second load, so the shop title uses the ch words.
        PlayerInfo.language = Language.ch;
        World.Play("wait 2", "open UI/ShopPanel", "wait 0.1");

        Assert.Equal("active text=商店", World.Look("UI/ShopPanel/Image/Text"));
        Assert.Equal("????", GameLanguage.GetWords(50));
    }
}
