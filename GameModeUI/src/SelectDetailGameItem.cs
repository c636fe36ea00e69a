/*
 * Selectable entry that holds a game type index and one text, shown on both its selected and
 * unselected buttons. A click only passes the item to the callback. The owner decides which items
 * to mark with Select and reads the index back through GetGameIdx.
 */
using System;
using UnityEngine;
using static Define;

public class SelectDetailGameItem : MonoBehaviour {
    [SerializeField]
    UILabel selecteTextLabel = null;
    [SerializeField]
    UILabel unselectTextLabel = null;
    [SerializeField]
    GameObject selectButton = null;
    [SerializeField]
    GameObject unselectButton = null;

    Action<SelectDetailGameItem> selectItemCallback = null;

    int gameTypeIdx = 0;

    public void Init(int gameTypeIdx, string text, bool select, Action<SelectDetailGameItem> callback) {
        this.gameTypeIdx = gameTypeIdx;
        selecteTextLabel.text = text;
        unselectTextLabel.text = text;
        selectItemCallback = callback;
        Select(select);
    }

    public void Select(bool bSelect) {
        selectButton.SetActive(bSelect);
        unselectButton.SetActive(bSelect == false);
    }

    private void OnClick() {
        if (selectItemCallback != null) {
            selectItemCallback(this);
        }
    }

    public int GetGameIdx() {
        return gameTypeIdx;
    }
}
