/*
 * One entry of UI_CustomScroll. Init stores its key and click callback, sets its text, and picks
 * the on or off sprite depending on whether it is the current selection. OnClick passes the key
 * back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI_CustomScrollItem : MonoBehaviour
{
    [SerializeField]
    UILabel label;
    [SerializeField]
    UISprite background;
    [SerializeField]
    string onImage = "menu_player_item_scroll_item_on";
    [SerializeField]
    string offImage = "menu_player_item_scroll_item";

    int index;
    Action<int> onClickCallback;

    public void  Init(int idx, string text, bool bSelect, Action<int> onClickCallback)
    {
        index = idx;
        label.text = text;
        this.onClickCallback = onClickCallback;
        background.spriteName = bSelect ? onImage : offImage;
    }

    public void OnClick()
    {
        if (onClickCallback != null)
            onClickCallback.Invoke(index);
    }
}
