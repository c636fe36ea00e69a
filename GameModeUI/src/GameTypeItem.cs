/*
 * Tile for one game type in a list. Init fills both title labels and both sprites from the data,
 * and it stores three indices that callers read back from the item passed to the callbacks.
 * Hovering swaps between the selected and basic looks and forwards the hover state. Clicking
 * forwards the item.
 */
using UnityEngine;
using static Define;

public class GameTypeItem : MonoBehaviour {
    public int itemIdx { get; private set; }
    public int dataIdx { get; private set; }
    public int gameTypeIdx { get; private set; }

    [SerializeField]
    UILabel selectedTitleLabel = null;
    [SerializeField]
    UILabel basicTitleLabel = null;
    [SerializeField]
    UISprite selectedImage = null;
    [SerializeField]
    UISprite basicImage = null;
    [SerializeField]
    GameObject selected = null;
    [SerializeField]
    GameObject basic = null;

    System.Action<GameTypeItem> clickCallback = null;
    System.Action<GameTypeItem, bool> overCallback = null;

    public void Init(int itemIdx, int dataIdx, GameModeUI.GameModeData data, System.Action<GameTypeItem> clickCallback, System.Action<GameTypeItem, bool> overCallback) {
        this.itemIdx = itemIdx;
        this.dataIdx = dataIdx;
        this.gameTypeIdx = data.gameTypeIdx;

        string text = TextLoader.Get(data.textIdx);
        selectedTitleLabel.text = text;
        basicTitleLabel.text = text;
        selectedImage.spriteName = data.selectedImage;
        basicImage.spriteName = data.basicImage;

        // This runs before the callbacks are stored, so on a first Init the reset to the basic
        // look notifies no one.
        OnHover(false);

        this.clickCallback = clickCallback;
        this.overCallback = overCallback;
    }

    private void OnClick() {
        if (clickCallback != null) {
            clickCallback(this);
        }
    }

    private void OnHover(bool bHover) {
        selected.SetActive(bHover);
        basic.SetActive(bHover == false);
        if (overCallback != null) {
            overCallback(this, bHover);
        }
    }
}
