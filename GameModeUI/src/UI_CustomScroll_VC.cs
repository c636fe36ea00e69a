/*
 * Pooled selection list for the UI_PlayerSetting_VC screen, working like UI_CustomScroll but
 * without a scrollbar object. ShowList shows each entry's text looked up from a text id, while
 * ShowListMuligunCount shows the dictionary value itself as a number. In both cases the previously
 * open list is hidden first. A click reports the item's key through the callback from Init, then
 * the list hides and returns its items to the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_CustomScroll_VC : MonoBehaviour
{
    [SerializeField]
    GameObject scrollRoot;
    [SerializeField]
    UIScrollView scroll;
    [SerializeField]
    UIGrid grid;

    MiniPool<UI_CustomScrollItem_VC> pool;
    System.Action<int> onClickCallback;
    List<UI_CustomScrollItem_VC> itemList = new List<UI_CustomScrollItem_VC>();

    public void Init(MiniPool<UI_CustomScrollItem_VC> pool, Action<int> onClickCallback)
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
        // Hiding whatever list is open, including this one, keeps a single list open and stops
        // items piling up on repeated calls.
        if (UI_PlayerSetting_VC.nowActiveScroll != null)
            UI_PlayerSetting_VC.nowActiveScroll.HideList();
        UI_PlayerSetting_VC.nowActiveScroll = this;


        if (!scrollRoot.activeSelf)
        {
            scrollRoot.SetActive(true);
        }

        UI_CustomScrollItem_VC item;
        foreach(var d in dic)
        {
            item = pool.GetItem(grid.transform);
            item.Init(d.Key, TextLoader.Get(d.Value), nowSelected == d.Key, OnClick);
            itemList.Add(item);
        }
        grid.Reposition();
        scroll.ResetPosition();
    }

    public void ShowListMuligunCount(Dictionary<int, int> dic, int nowSelected)
    {
        if (UI_PlayerSetting_VC.nowActiveScroll != null)
            UI_PlayerSetting_VC.nowActiveScroll.HideList();
        UI_PlayerSetting_VC.nowActiveScroll = this;


        if (!scrollRoot.activeSelf)
        {
            scrollRoot.SetActive(true);
        }

        UI_CustomScrollItem_VC item;
        foreach (var d in dic)
        {
            item = pool.GetItem(grid.transform);
            // The value is displayed as is: an entry of 3 mapped to 2 shows "2" and reports key 3
            // on click.
            item.Init(d.Key, d.Value.ToString(), nowSelected == d.Key, OnClick);
            itemList.Add(item);
        }
        grid.Reposition();
        scroll.ResetPosition();
    }

    public void HideList()
    {
        // Also runs from OnDisable, so items return to the pool whenever the object is disabled.
        for (int i = 0, max = itemList.Count; i < max; i++)
            pool.ReturnItem(itemList[i]);

        scrollRoot.SetActive(false);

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
        scroll.Scroll(Time.deltaTime);
    }

    public void OnScrollDown()
    {
        scroll.Scroll(-Time.deltaTime);
    }
}
