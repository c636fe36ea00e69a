using UnityEngine;

/// <summary>
/// Flag controller that hole flag.
/// </summary>
public class FlagController : MonoBehaviour
{
    /// <summary>
    /// Show this instance.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Hide this instance.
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
        // Training mode uses a larger flag and sinks it 2.6 below the given point. Other modes
        // lift it 0.11 at scale 2.
        if (RoundInfo.Instance.GameMode == Define.GameMode.Training)
        {
            transform.localScale = new Vector3(3f, 3f, 3f);
            pos.y -= 2.6f;
        }
        else
        {
            transform.localScale = new Vector3(2f, 2f, 2f);
            pos.y += .11f;
        }

        transform.position = pos;
    }

    /// <summary>
    /// Sets the look at.
    /// </summary>
    /// <param name="position">Position.</param>
    public void SetLookAt(Vector3 position)
    {
        // The target is flattened to the flag's own height, so the flag turns only about the
        // vertical axis.
        position.y = transform.position.y;

        transform.LookAt(position);
    }
}
