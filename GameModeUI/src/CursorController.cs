using UnityEngine;

/// <summary>
/// Cursor controller that mouse cursor.
/// </summary>
public class CursorController : Singleton<CursorController>
{
    /// <summary>
    /// The max show time.
    /// </summary>
    private const float maxShowTime = 5f;

    /// <summary>
    /// Pre position
    /// </summary>
    private Vector3 prePos;

    /// <summary>
    /// Show time
    /// </summary>
    private float showTime;

    /// <summary>
    /// Show always or not
    /// </summary>
    private bool bShowAlways;

    /// <summary>
    ///  This method call from Singleton for initialize
    /// </summary>
    protected override void Init()
    {
        showTime = 0f;
        bShowAlways = false;
    }

    /// <summary>
    /// Show mouse cursor
    /// </summary>
    public void Show()
    {
        showTime = 0f;
        Cursor.visible = true;
    }

    /// <summary>
    /// Hide mouse cursor
    /// </summary>
    public void Hide()
    {
        Cursor.visible = false;
    }

    /// <summary>
    /// Show always or Not
    /// </summary>
    /// <param name="bOnOff">If set to <c>true</c> show always.</param>
    public void ShowAlways(bool bOnOff)
    {
        bShowAlways = bOnOff;
        if (bShowAlways)
        {
            Show();
        }
    }

    /// <summary>
    /// Update is called once per frame (Unity)
    /// </summary>
    private void Update()
    {
        // Only a change in x or y counts as mouse movement. Any movement re-shows a hidden cursor
        // and restarts the idle timer.
        if (prePos.x != Input.mousePosition.x || prePos.y != Input.mousePosition.y)
        {
            prePos = Input.mousePosition;
            if (Cursor.visible == false)
            {
                Show();
            }
        }

        // In show-always mode the idle timer is frozen, so the cursor never auto-hides.
        if (bShowAlways)
        {
            return;
        }

        showTime += Time.deltaTime;
        // The cursor hides after more than five seconds with no movement since the last Show.
        if (Cursor.visible && showTime > maxShowTime)
        {
            Hide();
        }
    }
}
