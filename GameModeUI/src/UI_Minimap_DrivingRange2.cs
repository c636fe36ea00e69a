/*
 * Keeps a static reference to the minimap panel, which hides itself in Awake and is shown or
 * hidden through SetActive.
 */
using UnityEngine;

public class UI_Minimap_DrivingRange2 : IGUI
{
    public static UI_Minimap_DrivingRange2 i;
    private bool bminiMap1 = true;
    public UITexture uiMinimap;

    private void Awake()
    {
        i = this;
        gameObject.SetActive(false);
    }

    public void SetActive(bool show)
    {
        gameObject.SetActive(show);
    }
}
