/*
 * Keeps a global, static registry of named callbacks, with one dictionary per argument type (none,
 * int, float, string, Vector3) mapping each key to a stack of handlers. AddEvent pushes a handler
 * on top, SetEvent empties the stack first so the new handler is alone, and DoEvent invokes only
 * the topmost handler. A later AddEvent therefore overrides earlier handlers for that key until
 * RemoveEvent pops it. Keys are separate per type, so the same name can hold a void handler and an
 * int handler at once, and all of this state is shared by every caller.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventController
{
    /// <summary>
    /// Each stack's top is the only handler DoEvent calls; lower entries wait until the ones above
    /// them are popped.
    /// </summary>
    static Dictionary<string, Stack<System.Action>> voidDic = new Dictionary<string, Stack<System.Action>>();
    static Dictionary<string, Stack<System.Action<int>>> intDic = new Dictionary<string, Stack<System.Action<int>>>();
    static Dictionary<string, Stack<System.Action<float>>> fDic = new Dictionary<string, Stack<System.Action<float>>>();
    static Dictionary<string, Stack<System.Action<string>>> strDic = new Dictionary<string, Stack<System.Action<string>>>();
    static Dictionary<string, Stack<System.Action<Vector3>>> vecDic = new Dictionary<string, Stack<System.Action<Vector3>>>();

    /// <summary>
    /// Creates the stack for a new key on first use; pushing the same handler twice leaves two
    /// entries, which then need two RemoveEvent calls.
    /// </summary>
    public static void AddEvent(string key, System.Action callback)
    {
        if(voidDic.ContainsKey(key) == false)
        {
            voidDic.Add(key, new Stack<System.Action>());
        }

        voidDic[key].Push(callback);
    }
    public static void AddEvent(string key, System.Action<int> callback)
    {
        if (intDic.ContainsKey(key) == false)
        {
            intDic.Add(key, new Stack<System.Action<int>>());
        }

        intDic[key].Push(callback);
    }
    public static void AddEvent(string key, System.Action<float> callback)
    {
        if (fDic.ContainsKey(key) == false)
        {
            fDic.Add(key, new Stack<System.Action<float>>());
        }

        fDic[key].Push(callback);
    }
    public static void AddEvent(string key, System.Action<string> callback)
    {
        if (strDic.ContainsKey(key) == false)
        {
            strDic.Add(key, new Stack<System.Action<string>>());
        }

        strDic[key].Push(callback);
    }

    public static void AddEvent(string key, System.Action<Vector3> callback)
    {
        if (vecDic.ContainsKey(key) == false)
        {
            vecDic.Add(key, new Stack<System.Action<Vector3>>());
        }

        vecDic[key].Push(callback);
    }

    /// <summary>
    /// Replaces every handler stacked under key in the void table with this one, e.g. a stack of
    /// three becomes a stack of one; the other SetEvent overloads do the same for their own tables.
    /// </summary>
    public static void SetEvent(string key, System.Action callback)
    {
        if (voidDic.ContainsKey(key) == false)
        {
            voidDic.Add(key, new Stack<System.Action>());
        }

        voidDic[key].Clear();
        voidDic[key].Push(callback);
    }
    public static void SetEvent(string key, System.Action<int> callback)
    {
        if (intDic.ContainsKey(key) == false)
        {
            intDic.Add(key, new Stack<System.Action<int>>());
        }

        intDic[key].Clear();
        intDic[key].Push(callback);
    }
    public static void SetEvent(string key, System.Action<float> callback)
    {
        if (fDic.ContainsKey(key) == false)
        {
            fDic.Add(key, new Stack<System.Action<float>>());
        }

        fDic[key].Clear();
        fDic[key].Push(callback);
    }
    public static void SetEvent(string key, System.Action<string> callback)
    {
        if (strDic.ContainsKey(key) == false)
        {
            strDic.Add(key, new Stack<System.Action<string>>());
        }

        strDic[key].Clear();
        strDic[key].Push(callback);
    }

    public static void SetEvent(string key, System.Action<Vector3> callback)
    {
        if (vecDic.ContainsKey(key) == false)
        {
            vecDic.Add(key, new Stack<System.Action<Vector3>>());
        }

        vecDic[key].Clear();
        vecDic[key].Push(callback);
    }

    /// <summary>
    /// Does nothing for an unknown key; otherwise only the top handler runs, e.g. after AddEvent(A)
    /// then AddEvent(B) only B is invoked.
    /// </summary>
    public static void DoEvent(string key)
    {
        if (voidDic.ContainsKey(key) == true)
        {
            voidDic[key].Peek().Invoke();
        }
    }
    public static void DoEvent(string key, int value)
    {
        if (intDic.ContainsKey(key) == true)
        {
            intDic[key].Peek().Invoke(value);
        }
    }
    public static void DoEvent(string key, float value)
    {
        if (fDic.ContainsKey(key) == true)
        {
            fDic[key].Peek().Invoke(value);
        }
    }
    public static void DoEvent(string key, string value)
    {
        if (strDic.ContainsKey(key) == true)
        {
            strDic[key].Peek().Invoke(value);
        }
    }
    public static void DoEvent(string key, Vector3 value)
    {
        if (vecDic.ContainsKey(key) == true)
        {
            vecDic[key].Peek().Invoke(value);
        }
    }

    /// <summary>
    /// Pops one handler from the first table that holds key, checking void, int, float, string and
    /// Vector3 in that order, so if a name exists in two tables only the earlier one is touched.
    /// The key is dropped once its stack is empty, which means DoEvent never peeks at an empty
    /// stack.
    /// </summary>
    public static void RemoveEvent(string key)
    {
        if (voidDic.ContainsKey(key) == true)
        {
            voidDic[key].Pop();
            if (voidDic[key].Count <= 0)
            {
                voidDic.Remove(key);
            }
        }
        else if (intDic.ContainsKey(key) == true)
        {
            intDic[key].Pop();
            if (intDic[key].Count <= 0)
            {
                intDic.Remove(key);
            }
        }
        else if (fDic.ContainsKey(key) == true)
        {
            fDic[key].Pop();
            if (fDic[key].Count <= 0)
            {
                fDic.Remove(key);
            }
        }
        else if (strDic.ContainsKey(key) == true)
        {
            strDic[key].Pop();
            if (strDic[key].Count <= 0)
            {
                strDic.Remove(key);
            }
        }
        else if (vecDic.ContainsKey(key) == true)
        {
            vecDic[key].Pop();
            if (vecDic[key].Count <= 0)
            {
                vecDic.Remove(key);
            }
        }
    }
    /// <summary>
    /// Drops the whole stack for key, again only from the first table that holds it, in the same
    /// order.
    /// </summary>
    public static void ClearEvent(string key)
    {
        if (voidDic.ContainsKey(key) == true)
        {
            voidDic.Remove(key);
        }
        else if (intDic.ContainsKey(key) == true)
        {
            intDic.Remove(key);
        }
        else if (fDic.ContainsKey(key) == true)
        {
            fDic.Remove(key);
        }
        else if (strDic.ContainsKey(key) == true)
        {
            strDic.Remove(key);
        }
        else if (vecDic.ContainsKey(key) == true)
        {
            vecDic.Remove(key);
        }
    }
    /// <summary>
    /// Empties all five tables, removing every handler of every type.
    /// </summary>
    public static void ClearAllEvents()
    {
        voidDic.Clear();
        intDic.Clear();
        fDic.Clear();
        strDic.Clear();
        vecDic.Clear();
    }
}
