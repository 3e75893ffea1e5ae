// The stand-in engine's own driver (not a Unity type): it runs frames of game time, loads the
// registered scenes, applies registered prefab contents, feeds input and starts afresh for tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Stubs
{
    public static class Engine
    {
        internal class Pending
        {
            public MonoBehaviour target;
            public string method;
            public float due;
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float due;
            public int frame;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<int, string> sceneNames = new Dictionary<int, string>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static List<Action> nextFrame = new List<Action>();
        internal static string pendingScene;
        static int frame;

        internal static bool mouseDown, mouseUp, mouseHeld, onUi;
        internal static Vector3 mousePosition;
        internal static string guiLabel;
        static bool pressPending, releasePending, pressUi;
        static Vector3 pressAt, releaseAt;
        static string pendingGui;

        public static void RegisterScene(int index, string name, Action build)
        {
            sceneNames[index] = name;
            scenes[name] = build;
        }

        /// <summary>What a prefab holds, applied on every Instantiate of the prefab at this path.</summary>
        public static void RegisterPrefab(string path, Action<GameObject> setup)
        {
            prefabs[path] = setup;
        }

        /// <summary>A root object of the scene by name, active or not.</summary>
        public static Transform Root(string name)
        {
            GameObject root = roots.FirstOrDefault(r => r.name == name && !r.destroyed);
            return root == null ? null : root.transform;
        }

        internal static string SceneName(int index)
        {
            string name;
            return sceneNames.TryGetValue(index, out name) ? name : index.ToString();
        }

        /// <summary>Destroys every root but the kept ones and builds the named scene (an unknown name gives an empty scene).</summary>
        public static void Load(string name)
        {
            pendingScene = null;
            foreach (GameObject root in roots.Where(r => !r.persistent).ToList())
                DestroyNow(root);
            Application.loadedLevelName = name;
            Console.WriteLine("[scene] " + name);
            Action build;
            if (scenes.TryGetValue(name, out build))
                build();
        }

        public static void Press(float x, float y, bool onUi = false)
        {
            pressAt = new Vector3(x, y, 0);
            pressUi = onUi;
            pressPending = true;
        }

        public static void Release(float x, float y)
        {
            releaseAt = new Vector3(x, y, 0);
            releasePending = true;
        }

        public static void ClickGui(string label)
        {
            pendingGui = label;
        }

        internal static void NextFrame(Action action)
        {
            nextFrame.Add(action);
        }

        /// <summary>
        /// Frames are fixed steps of 1/60 s of game time, round(seconds × 60) of them, so Run(0.5f)
        /// gives 30 frames, while Unity's frame length varies.
        /// </summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++)
                Frame();
        }

        /// <summary>One frame: starts due, Update, EveryUpdate, coroutines, Invokes, tweens, OnGUI, destroys, a pending load.</summary>
        public static void Frame()
        {
            frame++;
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            if (pressPending)
            {
                pressPending = false;
                mouseDown = mouseHeld = true;
                onUi = pressUi;
                mousePosition = pressAt;
            }
            else if (releasePending)
            {
                releasePending = false;
                mouseUp = true;
                mouseHeld = false;
                mousePosition = releaseAt;
            }
            guiLabel = pendingGui;
            pendingGui = null;
            List<Action> later = nextFrame;
            nextFrame = new List<Action>();
            foreach (Action action in later)
                action();

            List<MonoBehaviour> due;
            while ((due = behaviours.Where(b => !b.started && b.isLive).ToList()).Count > 0)
            {
                foreach (MonoBehaviour b in due)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.started && b.isLive)
                    Call(b, "Update");
            UniRx.Observable.Tick();
            // Coroutines go on while their owner's object is inactive and stop only when it is
            // destroyed, whereas Unity stops them when the object is deactivated.
            foreach (Routine r in routines.ToList())
                if (r.owner.destroyed)
                    routines.Remove(r);
                else if (frame > r.frame && Time.time >= r.due)
                    Step(r);
            foreach (Pending p in invokes.Where(p => p.due <= Time.time).OrderBy(p => p.due).ToList())
            {
                invokes.Remove(p);
                if (!p.target.destroyed)
                    Call(p.target, p.method);
            }
            DG.Tweening.DOTween.Step(Time.deltaTime);
            // OnGUI runs once a frame, where Unity may call it several times, once for each GUI
            // event.
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.started && b.isLive)
                    Call(b, "OnGUI");
            while (destroyQueue.Count > 0)
            {
                List<Object> list = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (Object o in list)
                    DestroyNow(o);
            }
            if (pendingScene != null)
                Load(pendingScene);
            mouseDown = mouseUp = false;
            guiLabel = null;
        }

        internal static void RunCoroutine(Routine r)
        {
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.due = wait == null ? 0 : Time.time + wait.seconds;
            r.frame = frame;
        }

        internal static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (Transform child in g.transform.children.ToList())
                foreach (GameObject d in Subtree(child.gameObject))
                    yield return d;
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return roots.ToList().SelectMany(Subtree).Where(g => !g.destroyed);
        }

        internal static void Refresh(GameObject g)
        {
            foreach (MonoBehaviour mb in Subtree(g).SelectMany(d => d.components.OfType<MonoBehaviour>()).ToList())
                mb.Refresh();
        }

        static void DestroyNow(Object o)
        {
            GameObject g = o as GameObject;
            if (o.destroyed)
                return;
            if (g == null)
            {
                o.destroyed = true;
                Component c = o as Component;
                if (c != null)
                    c.gameObject.components.Remove(c);
                behaviours.Remove(o as MonoBehaviour);
                return;
            }
            // Destroyed behaviours get neither OnDisable nor OnDestroy, both of which Unity sends.
            foreach (GameObject d in Subtree(g).ToList())
            {
                d.destroyed = true;
                foreach (Component c in d.components)
                {
                    c.destroyed = true;
                    behaviours.Remove(c as MonoBehaviour);
                }
                foreach (Action action in d.onDestroy)
                    action();
            }
            if (g.transform.parent != null)
                g.transform.parent.children.Remove(g.transform);
            roots.Remove(g);
        }

        /// <summary>Calls a message (public or private, with no argument or one) found by reflection; null when there is none.</summary>
        internal static object Call(object target, string name, object arg = null)
        {
            string key = target.GetType().FullName + "." + name;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = target.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[key] = m;
            }
            if (m == null)
                return null;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            // An exception thrown by a message escapes and ends the frame there, where Unity logs
            // it and carries on with the next script.
            return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        /// <summary>Starts afresh: an empty world, no registrations, game time 0, a seeded random.</summary>
        public static void Reset()
        {
            roots.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            routines.Clear();
            prefabs.Clear();
            scenes.Clear();
            sceneNames.Clear();
            nextFrame.Clear();
            pendingScene = null;
            frame = 0;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            mouseDown = mouseUp = mouseHeld = onUi = pressPending = releasePending = false;
            guiLabel = pendingGui = null;
            UnityEngine.Random.random = new System.Random(1);
            Resources.cache.Clear();
            PlayerPrefs.Forget();
            DG.Tweening.DOTween.tweens.Clear();
            UniRx.Observable.ticks.Clear();
            Umeng.Analytics.calls.Clear();
            AppsFlyer.calls.Clear();
            AndroidJavaObject.calls.Clear();
            AndroidJavaObject.fill = true;
        }
    }
}
