using UnityEngine;

/// <summary>
/// Tee controller that golf tee controll.
/// </summary>
public class TeeController : MonoBehaviour
{
    /// <summary>
    /// Show this instacne
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Hide this instance
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets the position.
    /// </summary>
    /// <param name="pos">Position.</param>
    public void SetPosition(Vector3 pos)
    {
        transform.position = pos;
    }

    /// <summary>
    /// This method returns position - GetPosition from Tee
    /// </summary>
    /// <returns>The position.</returns>
    public Vector3 GetPosition()
    {
        return transform.position;
    }

    /// <summary>
    /// Sets the roate tee.
    /// </summary>
    /// <param name="vRoate">V roate.</param>
    public void SetRoateTee(Vector3 vRoate)
    {
        // Rotate adds to the current rotation rather than setting it, so repeated calls
        // accumulate.
        transform.Rotate(vRoate);
    }
}
