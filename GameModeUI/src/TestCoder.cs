/*
 * Maps keyboard keys to callbacks, and in each Update runs the callback of every registered key
 * pressed that frame. Three collections are kept in step: keyList for iteration, methodDic for
 * lookup, and hashList of delegate hashes, which refuses the same delegate under a second key.
 * RemoveCallback deletes a key from all three.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TestCoder : Singleton<TestCoder>
{
    protected override void Init()
    {
        this.Clear();
    }

    protected override void Destructor()
    {
    }

    public void Clear()
    {
        this.hashList.Clear();
        this.keyList.Clear();
        this.methodDic.Clear();
    }

    public void SetCallback(KeyCode input, Action callback)
    {
        if(null == callback)
        {
            return;
        }

        // Equal delegates, such as the same method on the same target, hash alike, so a second
        // registration is refused; so is a different delegate with a colliding hash.
        int hash = callback.GetHashCode();
        if (this.hashList.Contains(hash))
        {
            Debug.Log("You Have Registered This Method Already.");
            return;
        }

        if (this.keyList.Contains(input))
        {
            Debug.Log("You Have Registered This Input Key Already.");
            return;
        }

        this.hashList.Add(hash);
        this.keyList.Add(input);
        this.methodDic.Add(input, callback);
    }

    public void RemoveCallback(KeyCode input)
    {
        if (this.keyList.Contains(input))
        {
            // The hash is taken from the stored delegate so that the matching hashList entry is
            // the one removed.
            int hash = this.methodDic[input].GetHashCode();

            this.hashList.Remove(hash);
            this.keyList.Remove(input);
            this.methodDic.Remove(input);
        }
    }

    private void Update()
    {
        for (int idx = 0, count = this.keyList.Count; idx < count; idx++)
        {
            var key = this.keyList[idx];
            if (Input.GetKeyDown(key))
            {
                if (null != this.methodDic[key])
                {
                    this.methodDic[key]();
                }
            }
        }
    }

    private Dictionary<KeyCode, Action> methodDic = new Dictionary<KeyCode, Action>();
    private List<int> hashList = new List<int>();
    private List<KeyCode> keyList = new List<KeyCode>();
}
