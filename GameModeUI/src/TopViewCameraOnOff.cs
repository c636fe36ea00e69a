using UnityEngine;

/// <summary>
/// Keeps the top-view (minimap) camera rendering only while it is in use: the camera turns off
/// once offTime seconds pass with no ResetCount, and ResetCount turns it on again.
/// </summary>
public class TopViewCameraOnOff : MonoBehaviour
{
    public static TopViewCameraOnOff i;

    [SerializeField]
    private Camera topViewCamera;
    [SerializeField]
    private float offTime = 10f;

    private float count;

    void Awake()
    {
        i = this;
        if (topViewCamera == null)
            topViewCamera = GetComponent<Camera>();
    }

    void OnDestroy()
    {
        if (i == this)
            i = null;
    }

    public void ResetCount()
    {
        count = 0f;
        if (topViewCamera != null)
            topViewCamera.enabled = true;
    }

    void Update()
    {
        count += Time.deltaTime;
        if (count >= offTime && topViewCamera != null && topViewCamera.enabled)
            topViewCamera.enabled = false;
    }
}
