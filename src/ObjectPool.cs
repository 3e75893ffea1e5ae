using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses objects by key; a new one is made from Prefabs/&lt;key&gt;.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public static ObjectPool instance { get; private set; }

    private Dictionary<string, Queue<GameObject>> pool = new Dictionary<string, Queue<GameObject>>();

    void Awake()
    {
        instance = this;
    }

    public GameObject CreateObject(string key, Vector3 pos, Quaternion rot)
    {
        GameObject go;
        if (pool.ContainsKey(key) && pool[key].Count > 0)
        {
            go = pool[key].Dequeue();
            go.SetActive(true);
        }
        else
        {
            go = Instantiate(Resources.Load("Prefabs/" + key) as GameObject);
            go.name = key;
        }
        go.transform.position = pos;
        go.transform.rotation = rot;
        return go;
    }

    /// <summary>
    /// The object is kept, inactive, under the pool until it is asked for again.
    /// </summary>
    public void ReturnObject(GameObject go)
    {
        go.SetActive(false);
        go.transform.SetParent(transform);
        if (!pool.ContainsKey(go.name))
        {
            pool.Add(go.name, new Queue<GameObject>());
        }
        pool[go.name].Enqueue(go);
    }
}
