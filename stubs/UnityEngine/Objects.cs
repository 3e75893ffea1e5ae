// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): a lazy scene in which Find and GetComponent create what is missing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Stubs;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Only GameObjects can be copied, and only the name, tag, prefab path and registered
            // prefab contents carry over: the source's components, children and active state do
            // not, and with no parent the copy sits at the origin, unlike Unity's full clone.
            GameObject source = (GameObject)(Object)original;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.tag = source.tag;
            copy.prefabPath = source.prefabPath;
            Action<GameObject> setup;
            if (source.prefabPath != null && Engine.prefabs.TryGetValue(source.prefabPath, out setup))
                setup(copy);
            if (parent != null)
            {
                copy.transform.SetParent(parent);
                copy.transform.localPosition = source.transform.localPosition;
            }
            return (T)(Object)copy;
        }

        public static void Destroy(Object o)
        {
            Engine.destroyQueue.Add(o);
        }

        public static void DontDestroyOnLoad(Object o)
        {
            // A child is not refused as in Unity: the walk up marks its topmost root, so the whole
            // tree survives loads.
            GameObject go = o as GameObject ?? ((Component)o).gameObject;
            Transform root = go.transform;
            while (root.parent != null)
                root = root.parent;
            root.gameObject.persistent = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.SceneObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly List<Action> onDestroy = new List<Action>();
        internal bool isPrefab;
        internal bool persistent;
        internal string prefabPath;
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            isPrefab = prefab;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (!prefab)
                Engine.roots.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return !destroyed && !isPrefab && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Engine.behaviours.Add(mb);
                mb.Refresh();
            }
            return c;
        }

        // Lazy scene: a missing component is added.
        public T GetComponent<T>()
        {
            T found;
            return TryGetComponent(out found) ? found : (T)(object)AddComponent(typeof(T));
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            T[] found = Engine.Subtree(this).Where(g => g.activeInHierarchy || g == this)
                .SelectMany(g => g.components.OfType<T>()).ToArray();
            // When nothing matches, a new component is added to this object and returned, where
            // Unity gives an empty array.
            return found.Length > 0 ? found : new[] { (T)(object)AddComponent(typeof(T)) };
        }

        /// <summary>
        /// A message with no receiver is silently ignored, while Unity's default options log an
        /// error.
        /// </summary>
        public void SendMessage(string method, object arg = null)
        {
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(mb, method, arg);
        }

        public static GameObject Find(string name)
        {
            // Matches the name only, so a path with slashes finds nothing, unlike Unity's Find.
            return Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool TryGetComponent<T>(out T component)
        {
            return gameObject.TryGetComponent(out component);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        public void SendMessage(string method, object arg = null)
        {
            gameObject.SendMessage(method, arg);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it calls neither OnEnable nor OnDisable, as Unity would.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        internal bool isLive { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }

        // Awake on first activation, then OnEnable and OnDisable as activity changes.
        internal void Refresh()
        {
            bool now = isLive;
            if (now && !awoken)
            {
                awoken = true;
                Engine.Call(this, "Awake");
            }
            if (now != live && isLive == now)
            {
                live = now;
                Engine.Call(this, now ? "OnEnable" : "OnDisable");
            }
        }

        public void Invoke(string method, float time)
        {
            Engine.invokes.Add(new Engine.Pending { target = this, method = method, due = Time.time + time });
        }

        /// <summary>
        /// Starts even when the object is inactive, which Unity refuses.
        /// </summary>
        public void StartCoroutine(string method)
        {
            Engine.RunCoroutine(new Engine.Routine { owner = this, body = (IEnumerator)Engine.Call(this, method) });
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        // Rotation is kept as Euler angles, with no composition through parents.
        public Vector3 eulerAngles;

        public Transform parent { get { return parentTransform; } }

        // World position is the parent's world position plus the local position.
        public Vector3 position
        {
            // The parents' scale and rotation are not applied, as they are in Unity.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Quaternion rotation { get { return new Quaternion { eulerAngles = eulerAngles }; } set { eulerAngles = value.eulerAngles; } }

        /// <summary>
        /// Uses the yaw alone, so pitch and roll, which tilt Unity's forward, are ignored.
        /// </summary>
        public Vector3 forward
        {
            get
            {
                double y = eulerAngles.y * Math.PI / 180;
                return new Vector3((float)Math.Sin(y), 0, (float)Math.Cos(y));
            }
        }

        public void SetParent(Transform p)
        {
            Vector3 world = position;
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            else
                Engine.roots.Remove(gameObject);
            parentTransform = p;
            if (p != null)
                p.children.Add(this);
            else if (!gameObject.isPrefab)
                Engine.roots.Add(gameObject);
            position = world;
            Engine.Refresh(gameObject);
        }

        // Lazy scene: missing nodes on the path are created, blank and active.
        public Transform Find(string path)
        {
            Transform node = this;
            foreach (string part in path.Split('/'))
            {
                Transform child = node.children.FirstOrDefault(c => c.name == part);
                if (child == null)
                {
                    child = new GameObject(part, node.gameObject.isPrefab).transform;
                    child.SetParent(node);
                    child.localPosition = Vector3.zero;
                }
                node = child;
            }
            return node;
        }

        public void Rotate(Vector3 eulers)
        {
            eulerAngles += eulers;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Vector3 k = axis.normalized;
            Vector3 v = position - point;
            double a = angle * Math.PI / 180;
            float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
            Vector3 cross = new Vector3(k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
            position = point + v * c + cross * s + k * (Vector3.Dot(k, v) * (1 - c));
            eulerAngles += k * angle;
        }

        // Walks a snapshot of the children, so the loop body may move them.
        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    /// <summary>
    /// A separate component beside the Transform, not a Transform subclass replacing it as in
    /// Unity.
    /// </summary>
    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
    }
}
