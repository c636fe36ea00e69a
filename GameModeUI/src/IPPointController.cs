using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// IP point controller that current position on terrain.
/// </summary>
public class IPPointController : MonoBehaviour
{
    /// <summary>
    /// IP point instance
    /// </summary>
    public static IPPointController i;

    /// <summary>
    /// The show or hide
    /// </summary>
    public bool ShowHide = false;

    /// <summary>
    /// The IP3D children
    /// </summary>
    private List<GameObject> IP3DChildren = new List<GameObject>();

    /// <summary>
    /// The position camera.
    /// </summary>
    private Vector3 posCamera;

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        // The static i holds the most recently started instance.
        i = this;

        // GetComponentsInChildren includes this object's own transform, so Hide also deactivates
        // the root and its children.
        foreach (Transform child in GetComponentsInChildren<Transform>())
        {
            IP3DChildren.Add(child.gameObject);
        }
        Hide();
    }

    /// <summary>
    /// Accessor functions
    /// </summary>
    /*****************************************************/
    public void Show()
    {
        ShowHide = true;
        foreach (GameObject child in IP3DChildren)
        {
            child.SetActive(true);
        }
    }

    public void Hide()
    {
        ShowHide = false;
        foreach (GameObject child in IP3DChildren)
        {
            child.SetActive(false);
        }
    }

    public void SetPosition(Vector3 pos)
    {
        pos.y -= .1f;

        transform.position = pos;

        for (int i = 0; i < IP3DChildren.Count; ++i)
        {
            // Each child faces the camera position stored by the last SetPositionAndScale call.
            // Before any such call it is Vector3.zero.
            IP3DChildren[i].transform.LookAt(posCamera, Vector3.up);
        }
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public void SetScale(float scale)
    {
        // The stored scale is 0.7 of the requested value, so GetScale does not return what was
        // passed to SetScale.
        float fixScale = scale * .7f;
        transform.localScale = new Vector3(fixScale, fixScale, fixScale);
    }

    public float GetScale()
    {
        return transform.localScale.x;
    }
    /*****************************************************/

    /// <summary>
    /// Sets the position and scale.
    /// </summary>
    /// <param name="ipPos">Ip position.</param>
    /// <param name="cameraPos">Camera position.</param>
    /// <param name="holecupPos">Holecup position.</param>
    public void SetPositionAndScale(Vector3 ipPos, Vector3 cameraPos, Vector3 holecupPos)
    {
        posCamera = cameraPos;
        var v = ipPos - cameraPos;
        v.y = 0f;
        // Scale grows linearly with horizontal distance to the camera. For example, 40 units gives
        // 40 * 5 / 40 * 0.03 = 0.15 before the 0.7 factor.
        var scale = ((v.magnitude * 5.0f / 40f) * 0.03f);
        var pos = ipPos;

        // pos starts as ipPos, and the out parameter then overwrites it with the terrain position.
        Ball.Instance.TryGetPositionOnTerrain(ipPos, ref pos);

        SetScale(scale);
        SetPosition(pos);
    }
}
