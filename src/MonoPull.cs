using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Object pool: keys[i] names the copies of prefabs[i]. A returned object stays inactive until popped again.
/// </summary>
public class MonoPull : MonoBehaviour
{
    public static MonoPull Instance { get; private set; }

    public string[] keys;
    public GameObject[] prefabs;

    private Dictionary<string, Stack<GameObject>> free = new Dictionary<string, Stack<GameObject>>();

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// A free copy if there is one, else a new copy of the key's prefab; made active either way.
    /// </summary>
    public GameObject Pop(string key)
    {
        GameObject obj;
        if (free.ContainsKey(key) && free[key].Count > 0)
        {
            obj = free[key].Pop();
        }
        else
        {
            obj = Instantiate(prefabs[System.Array.IndexOf(keys, key)]);
        }

        obj.SetActive(true);
        return obj;
    }

    public void Return(GameObject obj, string key)
    {
        obj.SetActive(false);

        if (!free.ContainsKey(key))
        {
            free[key] = new Stack<GameObject>();
        }
        free[key].Push(obj);
    }
}
