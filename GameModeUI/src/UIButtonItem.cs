/*
 * Base for menu buttons in which one static selectedButton is highlighted across all instances.
 * Hovering or SelectThisButton makes a button the selection and runs the callback given to Init.
 * UpdateUI then shows OverItem for the selected button and NotOverItem for the rest.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public abstract class UIButtonItem : MonoBehaviour
{
    public static UIButtonItem selectedButton { get; private set; }

    private System.Action updateUICallback;

    [SerializeField]
    private UnityEvent onClickMethod;


    protected abstract void Init();

	public abstract void OverItem();

	public abstract void NotOverItem();

    #region Public

    // 버튼을 초기화 한다.
    public void Init(System.Action callback)
    {
        this.Init();
        this.updateUICallback = callback;
    }

    // 해당 버튼을 선택한다.
    public void SelectThisButton()
    {
        UIButtonItem.selectedButton = this;
        this.UpdateAllButtons();
    }

    // 해당 버튼의 UI를 업데이트 한다.
    public void UpdateUI()
    {
        if(UIButtonItem.selectedButton == this)
        {
            this.OverItem();
        }
        else
        {
            this.NotOverItem();
        }
    }

    #endregion

    #region Event

    public void OnClick()
    {
        if (null != this.onClickMethod)
        {
            this.onClickMethod.Invoke();
        }
    }

    private void OnHover(bool bOver)
    {
        if(bOver)
        {
            UIButtonItem.selectedButton = this;
        }
        // Leaving hover does not clear selectedButton, so the last hovered button stays the
        // selection.
        this.UpdateAllButtons();
	}

    private void UpdateAllButtons()
    {
        if(null != this.updateUICallback)
        {
            this.updateUICallback();
        }
    }

    #endregion
}
