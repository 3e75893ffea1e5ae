/*
 * Runs the game without a window: Main sets the invariant culture and may point config loading at
 * a server given after --net. It then registers scene builders and prefab contents through Setup,
 * loads the first scene, and reads one command per line from standard input. Each line goes to
 * Run, which turns input commands into the engine's press, release and frame calls, and path
 * commands into actions on nodes found by Node. A command's answer is printed only when it is not
 * empty, and an exception from one command is printed as an error without ending the loop.
 * BuildGame looks up children by path right after creating the Game and UI objects, so those
 * objects must already hold their child hierarchy when they are made.
 */
using System;
using System.Globalization;
using System.Linq;
using Stubs;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays the Unity player's part. It builds the scenes and what the prefabs hold, then
/// runs frames and feeds input as the commands read from standard input say.
/// </summary>
public static class Player
{
    /// <summary>
    /// Prefab numbers of the bullet kinds; Setup gives each Prefabs/&lt;number&gt; the bullet tag
    /// and a Bullet component.
    /// </summary>
    static readonly int[] bullets = { 10103, 10104, 10105, 10106 };

    public static void Main(string[] args)
    {
        // Sets the thread's culture and the default for new threads, so float.Parse in Run reads
        // "1.5" with a dot on any machine locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // --net must be followed by the server url; as the last argument, args[net + 1] throws
        // before any scene loads.
        int net = Array.IndexOf(args, "--net");
        if (net >= 0)
        {
            LocalConfigManager.isNet = true;
            NetConfigManager.url = args[net + 1];
        }
        Setup();
        // Only an argument exactly equal to "entry" starts from the Entry scene; otherwise the
        // Gate scene is loaded.
        Engine.Load(args.Contains("entry") ? "Entry" : "Gate");
        string line;
        // Stops at end of input, when ReadLine gives null, or at a line that reads quit once
        // trimmed.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                string said = Run(line);
                if (said != "")
                    Console.WriteLine(said);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e);
            }
        }
    }

    /// <summary>Registers the scenes and the prefab contents.</summary>
    public static void Setup()
    {
        // Scene 0 is Gate, 1 is Game and 2 is Entry; UIManager.ResetGame reloads index 1, so Game
        // must stay at that index.
        Engine.RegisterScene(0, "Gate", () =>
        {
            new GameObject("GameGate").AddComponent<GameGate>();
            new GameObject("SDKManager").AddComponent<SDKManager>();
        });
        Engine.RegisterScene(1, "Game", BuildGame);
        Engine.RegisterScene(2, "Entry", () => new GameObject("Entry").AddComponent<Entry>());
        Engine.RegisterPrefab("Prefabs/AudioManager", go => go.AddComponent<MediaManager>());
        foreach (int id in bullets)
            Engine.RegisterPrefab("Prefabs/" + id, go =>
            {
                go.tag = "bullet";
                go.AddComponent<Bullet>();
            });
        // The coin prefab gets its BoxCollider from Pickup, and Touchable relies on it when it
        // makes a coin for hit or put.
        Engine.RegisterPrefab("item/coin/coin", go =>
        {
            Pickup(go, "coin");
            go.AddComponent<CoinSelfRotate>();
        });
        Engine.RegisterPrefab("Prefabs/dollar", go => Pickup(go, "dollar"));
        // i runs from 1 to 8, registering barriers 104101 to 104108 and 104201 to 104208.
        for (int i = 1; i < 9; i++)
        {
            Engine.RegisterPrefab("Prefabs/barriers/" + (104100 + i), Obstacle);
            Engine.RegisterPrefab("Prefabs/barriers/" + (104200 + i), Obstacle);
        }
    }

    static void Pickup(GameObject go, string tag)
    {
        go.tag = tag;
        go.AddComponent<BoxCollider>();
    }

    static void Obstacle(GameObject go)
    {
        go.tag = "barrier";
        go.AddComponent<MeshCollider>();
        go.AddComponent<Barrier>();
    }

    static void BuildGame()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 12, -22);
        GameObject game = new GameObject("Game");
        // Places ground1 to ground4 30 apart on x, so i=1 is at x 0 and i=4 at x 90; each
        // segment's PlayerPos sits 12 back on z, matching the player's z of -12.
        for (int i = 1; i < 5; i++)
        {
            Transform ground = game.transform.Find("GameSceneObj/ground" + i);
            ground.localPosition = new Vector3((i - 1) * 30, 0, 0);
            ground.Find("PlayerPos").localPosition = new Vector3(0, 0, -12);
        }
        Transform player = game.transform.Find("Player");
        player.position = new Vector3(0, 1.5f, -12);
        Transform line = player.Find("Line");
        // The laser line starts hidden; XLine is given its Line and FXef children, which Find
        // still reaches while they are inactive.
        line.gameObject.SetActive(false);
        XLine xline = line.gameObject.AddComponent<XLine>();
        xline.Line = line.Find("Line").gameObject;
        xline.FXef = line.Find("FXef").gameObject;
        game.AddComponent<GameManager>();
        player.gameObject.AddComponent<PlayerManager>();
        new GameObject("ObjectPool").AddComponent<ObjectPool>();
        GameObject ui = new GameObject("UI");
        ui.transform.Find("ShopPanel/item_bar").GetComponent<RectTransform>().sizeDelta = new Vector2(900, 0);
        foreach (string panel in new[] { "ShopPanel", "ShopPanel/item_bar/panel_2", "GetItemPanel", "GameGetDollar", "GetDollarPanel", "EndPanel", "FailedPanel", "ad_loading", "GamePanel/shoot_teach", "GamePanel/finish_anim" })
            ui.transform.Find(panel).gameObject.SetActive(false);
        ui.transform.Find("ShopPanel").gameObject.AddComponent<ShopPanel>();
        ui.transform.Find("GetItemPanel").gameObject.AddComponent<GetItemPanel>();
        ui.transform.Find("GameGetDollar").gameObject.AddComponent<GameGetDollar>();
        ui.transform.Find("GetDollarPanel").gameObject.AddComponent<GetDollarPanel>();
        // Added last because its Awake reads the GetItemPanel component, which must already be on
        // that child when Awake runs.
        ui.AddComponent<UIManager>();
    }

    /// <summary>A node by its path from a root, active or not; null when there is none.</summary>
    public static Transform Node(string path)
    {
        // The first segment names a root object, and each later segment picks the first direct
        // child with exactly that name, inactive ones included; for Game/Player/Line that is root
        // Game, then child Player, then child Line.
        string[] names = path.Split('/');
        Transform node = Engine.Root(names[0]);
        foreach (string name in names.Skip(1))
        {
            if (node == null)
                return null;
            node = node.Cast<Transform>().FirstOrDefault(c => c.name == name);
        }
        return node;
    }

    /// <summary>Runs one command and returns what it prints.</summary>
    public static string Run(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return "";
        // Only down and up read an x and y, and only when both are given; every other command, tap
        // and hold included, uses the screen centre. For example, "down 100 200" presses at (100,
        // 200), while "down" alone presses at the centre.
        bool at = w.Length > 2 && (w[0] == "down" || w[0] == "up");
        float x = at ? float.Parse(w[1]) : Screen.width / 2f, y = at ? float.Parse(w[2]) : Screen.height / 2f;
        switch (w[0])
        {
            case "wait":
                Engine.Run(float.Parse(w[1]));
                return "";
            case "down":
                Engine.Press(x, y);
                Engine.Frame();
                return "";
            case "up":
                Engine.Release(x, y);
                Engine.Frame();
                return "";
            case "tap":
            case "hold":
                Engine.Press(x, y);
                Engine.Frame();
                // A tap holds for zero seconds of run time and a hold for w[1] seconds; one frame
                // follows both the press and the release.
                Engine.Run(w[0] == "hold" ? float.Parse(w[1]) : 0);
                Engine.Release(x, y);
                Engine.Frame();
                return "";
            case "swipe":
                // A swipe moves along x only, from w[1] to w[2], at mid-screen height.
                Engine.Press(float.Parse(w[1]), y, true);
                Engine.Frame();
                Engine.Release(float.Parse(w[2]), y);
                Engine.Frame();
                return "";
            case "hit":
                // The touched bullet is the first active child of Game/bullets; the
                // null-conditional gives null when that node is missing.
                Transform bullet = Node("Game/bullets")?.Cast<Transform>().FirstOrDefault(b => b.gameObject.activeSelf);
                if (bullet == null)
                    return "no bullet in flight";
                Collider touched = Touchable(w[1], bullet.position);
                // A frame first, so the new object has started before the touch, as a placed one has.
                Engine.Frame();
                bullet.SendMessage("OnTriggerEnter", touched);
                return "";
            case "put":
                Transform laser = Node("Game/Player/Line");
                // Puts the object 5 units ahead of the laser line along its forward axis; nothing
                // is sent to it.
                Touchable(w[1], laser.position + laser.forward * 5);
                return "";
            case "gui":
                // Passes on the trimmed line after "gui " unchanged, inner spaces included; "gui"
                // with nothing after it throws, and Main prints the error.
                Engine.ClickGui(line.Trim().Substring(4));
                Engine.Frame();
                return "";
        }
        // Each remaining command takes a node path as its second word; a missing path or an
        // unknown one is reported instead of run.
        Transform node = w.Length > 1 ? Node(w[1]) : null;
        if (node == null)
            return w.Length > 1 ? "unknown path " + w[1] : "unknown command " + w[0];
        switch (w[0])
        {
            case "click":
                node.GetComponent<Button>().onClick.Invoke();
                return "";
            case "send":
                // send needs a third word, the message name; without it the index throws and Main
                // prints the error.
                node.SendMessage(w[2]);
                return "";
            case "open":
            case "close":
                node.gameObject.SetActive(w[0] == "open");
                return "";
            case "look":
                return Look(node, w[1]);
        }
        return "unknown command " + w[0];
    }

    /// <summary>A new object with this tag and a collider, at the given place; a coin is made from the coin prefab.</summary>
    static Collider Touchable(string tag, Vector3 position)
    {
        GameObject go = tag == "coin" ? GameObject.Instantiate(Resources.Load("item/coin/coin") as GameObject) : new GameObject(tag);
        go.tag = tag;
        go.transform.position = position;
        // A barrier gets a new MeshCollider; any other tag takes the BoxCollider already on the
        // object, which only the coin prefab supplies.
        return tag == "barrier" ? (Collider)go.AddComponent<MeshCollider>() : go.GetComponent<BoxCollider>();
    }

    static string Look(Transform node, string path)
    {
        // The result is built as, for example, "GamePanel/coin/Text: active text=12", with a part
        // added for each of Text, Scrollbar and Image found on the node.
        string text = path + ": " + (node.gameObject.activeInHierarchy ? "active" : "inactive");
        Text label;
        Scrollbar bar;
        Image image;
        if (node.TryGetComponent(out label))
            text += " text=" + label.text;
        if (node.TryGetComponent(out bar))
            text += " size=" + bar.size.ToString("0.###");
        if (node.TryGetComponent(out image))
            text += " sprite=" + (image.sprite == null ? "none" : image.sprite.name);
        return text;
    }
}
