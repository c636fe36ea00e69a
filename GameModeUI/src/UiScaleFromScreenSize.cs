/*
 * Fits the UI to the first landscape display at startup. With an NGUI UIRoot on this object it
 * sets that root's manual size to the resolution; without one it scales this transform by the
 * display height against 1080.
 */
using UnityEngine;

public class UiScaleFromScreenSize : MonoBehaviour {

	int initWidth = 1920;
	int initHeight = 1080;
    void Awake()
    {
        int screenWidth = initWidth;
        int screenHeight = initHeight;

        // Takes the first display whose width exceeds its height; if there is none, 1920x1080
        // stays in use.
        for (int i = 0; i < Display.displays.Length; i++)
        {
            if (Display.displays[i].systemWidth > Display.displays[i].systemHeight)
            {
                screenWidth = Display.displays[i].systemWidth;
                screenHeight = Display.displays[i].systemHeight;
                break;
            }
        }

        UIRoot uiRoot = gameObject.GetComponent<UIRoot>();
        if (null != uiRoot)
        {
            uiRoot.manualWidth = screenWidth;
            uiRoot.manualHeight = screenHeight;
            return;
        }

        if ( initHeight == screenHeight ) {
            return;
        }

        float screenScale = 1f;
        if ( initHeight != screenHeight ) {
            // E.g. a 2560x1440 display gives 1440 / 1080 = 1.333, so localScale grows by a third;
            // a height equal to 1080 returns earlier with no change.
            screenScale = screenHeight / (float)initHeight;
        }

        Debug.LogWarning("Screen Width : " + screenWidth + "  Height : " + screenHeight + " Ui Scale : " + screenScale );

        Vector3 scaleNew = transform.localScale * screenScale;
        transform.localScale = scaleNew;
    }
}
