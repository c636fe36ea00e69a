/*
 * Keeps the camera viewport at 16:9 by shrinking its rect and centring it, and recomputes only
 * when the screen size changes.
 */
using UnityEngine;

public class LetterBox : MonoBehaviour
{
    int lastScreenWidth;
    int lastScreenHeight;

    void Start()
    {
        ApplyLetterbox();
    }

    void Update()
    {
        // 화면 크기가 변했을 때만 다시 계산 (최적화)
        if (Screen.width != lastScreenWidth || Screen.height != lastScreenHeight)
        {
            ApplyLetterbox();
        }
    }

    public void ApplyLetterbox()
    {
        // 16:9 비율 설정
        float targetAspect = 16.0f / 9.0f;
        float windowAspect = (float)Screen.width / (float)Screen.height;
        // Example: 1920x1200 gives 1.6 / 1.778 = 0.9, so the view is 90% tall and offset 0.05 from
        // the bottom.
        float scaleheight = windowAspect / targetAspect;

        Camera cam = GetComponent<Camera>();

        if (scaleheight < 1.0f)
        {
            // 세로 레터박스 (상하단이 잘림)
            Rect rect = cam.rect;
            rect.width = 1.0f;
            rect.height = scaleheight;
            rect.x = 0;
            rect.y = (1.0f - scaleheight) / 2.0f;
            cam.rect = rect;
        }
        else
        {
            // 가로 레터박스 (좌우가 잘림)
            float scalewidth = 1.0f / scaleheight;

            Rect rect = cam.rect;
            rect.width = scalewidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scalewidth) / 2.0f;
            rect.y = 0;
            cam.rect = rect;
        }

        // Stored so that Update skips later frames until the size differs.
        lastScreenWidth = Screen.width;
        lastScreenHeight = Screen.height;
    }
}
