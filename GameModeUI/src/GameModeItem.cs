/*
 * Tile for one game mode. Init copies a mode's data into sprites and localized labels, and it
 * remembers the tile's index and open state. A closed mode shows an overlay, stays in the
 * unselected look and ignores hover and click. An open mode swaps between the selected and
 * unselected looks on hover and passes itself to the click callback, so the owner can read idx.
 */
using System;
using UnityEngine;
using static Define;

public class GameModeItem : MonoBehaviour {
    [SerializeField]
    GameObject selectItem = null;
    [SerializeField]
    GameObject unselectItem = null;
    [SerializeField]
    GameObject notOpenedYet = null;

    [SerializeField]
    UILabel selectedItemTitleLabel = null;
    [SerializeField]
    UILabel normalItemTitleLabel = null;
    [SerializeField]
    UILabel introTitleLabel = null;
    [SerializeField]
    UILabel introLabel = null;
    [SerializeField]
    UILabel comingSoonLabel = null;

    [SerializeField]
    UISprite selectedImage = null;
    [SerializeField]
    UISprite basicImage = null;
    [SerializeField]
    UISprite introImage = null;
    [SerializeField]
    UISprite backgroundImage = null;

    Action<GameModeItem> onClickCallback = null;
    public int idx { get; private set; }
    /// <summary>
    /// Only Init sets this flag, and it gates both OnHover and OnClick.
    /// </summary>
    bool bOpen = false;

    public void Init(int idx, GameModeUI.ModeData data, Action<GameModeItem> clickCallback) {
        this.idx = idx;
        bOpen = data.bModeOpen;
        onClickCallback = clickCallback;
        // This must run before OnHover below. For a closed mode it forces the unselected look, and
        // OnHover then returns early without changing it.
        SetNotOpenedYet(bOpen);
        UpdateUI(data.modeTextIdx, data.modeSelectedImage, data.modeNormalImage, data.intro, data.introImage);
        OnHover(false);
        comingSoonLabel.text = TextLoader.Get(1105);
    }

    /// <summary>
    /// This method is private and is called by name as an NGUI event message, as OnHover is.
    /// </summary>
    private void OnClick() {
        if (bOpen == false) {
            return;
        }

        if (onClickCallback != null) {
            onClickCallback(this);
        }
    }

    private void OnHover(bool bHover) {
        if (bOpen == false) {
            return;
        }

        selectItem.SetActive(bHover);
        unselectItem.SetActive(bHover == false);
    }
    /// <summary>
    /// The parameter hides the field of the same name. Only the overlay and the forced unselected
    /// look change here; the stored open state does not.
    /// </summary>
    public void SetNotOpenedYet(bool bOpen) {
        notOpenedYet.SetActive(bOpen == false);
        if (bOpen == false) {
            selectItem.SetActive(false);
            unselectItem.SetActive(true);
        }
    }

    public void UpdateUI(int title, string selected, string normal, int introIdx, string image) {
        selectedImage.spriteName = selected;
        basicImage.spriteName = normal;
        string modeTitle = TextLoader.Get(title);
        introTitleLabel.text = modeTitle;
        selectedItemTitleLabel.text = modeTitle;
        normalItemTitleLabel.text = modeTitle;
        introLabel.text = TextLoader.Get(introIdx);
        introImage.spriteName = image;
    }
}
