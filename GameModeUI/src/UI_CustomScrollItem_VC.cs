/*
 * Texture-based variant of the scroll item. Init stores the key and callback, sets the label, and
 * shows onImage for the selected entry or offImage otherwise. OnClick reports the key.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI_CustomScrollItem_VC : MonoBehaviour
{
    [SerializeField]
    UILabel label;
    [SerializeField]
    UITexture background;
    public Texture onImage;
    public Texture offImage;
    int index;
    Action<int> onClickCallback;

    public void Init(int idx, string text, bool bSelect, Action<int> onClickCallback)
    {
        index = idx;
        label.text = text;
        this.onClickCallback = onClickCallback;
        background.mainTexture = bSelect ? onImage : offImage;
    }

    public void OnClick()
    {
        if (onClickCallback != null)
            onClickCallback.Invoke(index);
    }
}
