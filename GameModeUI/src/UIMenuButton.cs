/*
 * Menu button that swaps its sprite between the normal and over names as the UIButtonItem
 * selection changes, and fills its label from TextLoader on Init.
 */
using UnityEngine;

public class UIMenuButton : UIButtonItem
{
    [SerializeField]
    private string normalSpriteName;

    [SerializeField]
    private string overSpriteName;

    [SerializeField]
    private int textIdx;

    [SerializeField]
    private UISprite buttonImage;

    [SerializeField]
    private UILabel textLabel;


    protected override void Init()
    {
        // The label and sprite are optional; each step skips a reference that is unset.
        if (null != this.textLabel) this.textLabel.text = TextLoader.Get(this.textIdx);
    }

    public override void OverItem()
    {
        if (null != this.buttonImage)
        {
            this.buttonImage.spriteName = this.overSpriteName;
        }
    }

    public override void NotOverItem()
    {
        if (null != this.buttonImage)
        {
            this.buttonImage.spriteName = this.normalSpriteName;
        }
    }
}
