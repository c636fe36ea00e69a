/*
 * Pop-up selection list built from pooled items. ShowList takes a dictionary of key to text id and
 * draws one item per entry, with the current key marked. A click on any item reports its key
 * through the callback given to Init, and then the list hides. Only one list is open at a time,
 * tracked in UI_PlayerSetting.nowActiveScroll. Init must run before ShowList, since ShowList uses
 * the pool that Init sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_CustomScroll : MonoBehaviour
{
    [SerializeField]
    GameObject scrollRoot;
    [SerializeField]
    UIScrollView scroll;
    [SerializeField]
    UIGrid grid;
    [SerializeField]
    GameObject scrollbar;

    MiniPool<UI_CustomScrollItem> pool;
    System.Action<int> onClickCallback;
    List<UI_CustomScrollItem> itemList = new List<UI_CustomScrollItem>();

    public void Init(MiniPool<UI_CustomScrollItem> pool, Action<int> onClickCallback)
    {
        this.pool = pool;
        this.onClickCallback = onClickCallback;
    }

    public bool IsShow()
    {
        return scrollRoot.activeSelf;
    }

    public void ShowList(Dictionary<int, int> dic, int nowSelected)
    {
        // Hiding the previously open list, even when it is this one, returns its items to the
        // pool, so showing twice does not duplicate entries.
        if (UI_PlayerSetting.nowActiveScroll != null)
            UI_PlayerSetting.nowActiveScroll.HideList();
        UI_PlayerSetting.nowActiveScroll = this;


        if (!scrollRoot.activeSelf)
        {
            scrollRoot.SetActive(true);
            scrollbar.SetActive(true);
        }

        UI_CustomScrollItem item;
        foreach(var d in dic)
        {
            item = pool.GetItem(grid.transform);
            item.Init(d.Key, TextLoader.Get(d.Value), nowSelected == d.Key, OnClick);
            itemList.Add(item);
        }
        grid.Reposition();
        scroll.ResetPosition();
    }

    public void HideList()
    {
        // Items go back to the pool before the list is cleared; the same runs from OnDisable.
        for (int i = 0, max = itemList.Count; i < max; i++)
            pool.ReturnItem(itemList[i]);

        scrollRoot.SetActive(false);
        scrollbar.SetActive(false);

        itemList.Clear();
    }

    public void OnClick(int idx)
    {
        if (onClickCallback != null)
            onClickCallback.Invoke(idx);
        HideList();
    }

    private void OnDisable()
    {
        HideList();
    }

    public void OnScrollUp()
    {
        // The scroll amount scales with frame time, so a call made every frame moves at a steady
        // rate.
        scroll.Scroll(Time.deltaTime);
    }

    public void OnScrollDown()
    {
        scroll.Scroll(-Time.deltaTime);
    }
}
