using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of copies of one prefab: idle copies wait inactive under the hide root, GetItem hands one
/// out (making a new copy when none waits) and ReturnItem parks it again.
/// </summary>
public class MiniPool : MonoBehaviour
{
    private Transform hideRoot;
    private GameObject prefab;
    private readonly Stack<GameObject> idle = new Stack<GameObject>();

    public static MiniPool MakeMiniPool(Transform hideRoot, GameObject prefab)
    {
        GameObject go = new GameObject("MiniPool_" + (prefab != null ? prefab.name : "null"));
        go.transform.SetParent(hideRoot, false);
        MiniPool pool = go.AddComponent<MiniPool>();
        pool.hideRoot = hideRoot;
        pool.prefab = prefab;
        return pool;
    }

    public Object GetItem(Transform parent = null)
    {
        GameObject item = idle.Count > 0 ? idle.Pop() : Instantiate(prefab);
        item.transform.SetParent(parent, false);
        item.SetActive(true);
        return item;
    }

    public void ReturnItem(GameObject item)
    {
        item.SetActive(false);
        item.transform.SetParent(hideRoot, false);
        idle.Push(item);
    }
}

/// <summary>
/// The same pool for a component of the prefab.
/// </summary>
public class MiniPool<T> where T : Component
{
    private readonly Transform hideRoot;
    private readonly GameObject prefab;
    private readonly Stack<T> idle = new Stack<T>();

    public MiniPool(Transform hideRoot, GameObject prefab)
    {
        this.hideRoot = hideRoot;
        this.prefab = prefab;
    }

    public T GetItem(Transform parent = null)
    {
        T item = idle.Count > 0 ? idle.Pop() : Object.Instantiate(prefab).GetComponent<T>();
        item.transform.SetParent(parent, false);
        item.gameObject.SetActive(true);
        return item;
    }

    public void ReturnItem(T item)
    {
        item.gameObject.SetActive(false);
        item.transform.SetParent(hideRoot, false);
        idle.Push(item);
    }
}
