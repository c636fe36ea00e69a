using UnityEngine;

/// <summary>
/// Side camera that control camera position.
/// </summary>
public class SideCamera : MonoBehaviour
{
    /// <summary>
    /// Camera move speed
    /// </summary>
    private float moveSpeed = 50;

    /// <summary>
    /// Camera zoom speed
    /// </summary>
    private float zoomSpeed = 20;

    /// <summary>
    /// This method is called when the script instance is being loaded. (Unity)
    /// </summary>
    private void Awake()
    {
    }

    /// <summary>
    /// Sets the camera
    /// </summary>
    /// <param name="ballPos">Ball position</param>
    public void SetCamera(Vector3 ballPos)
    {
        // The camera's offset from the ball is scaled by four, so repeated calls keep moving it
        // further away.
        var pos = (transform.position - ballPos) * 4;
        var forward = transform.forward;

        // The offset and the view direction are both turned -90 degrees about the vertical axis,
        // so the camera swings to the ball's side while keeping the same relative aim.
        var q = Quaternion.AngleAxis(-90, Vector3.up);
        pos = q * pos;
        forward = q * forward;

        transform.position = ballPos + pos;
        transform.forward = forward;
    }

    /// <summary>
    /// Up this instance
    /// </summary>
    public void MoveUp()
    {
        transform.position += new Vector3(0, moveSpeed * Time.deltaTime, 0);
    }

    /// <summary>
    /// Down this instance.
    /// </summary>
    public void MoveDown()
    {
        transform.position -= new Vector3(0, moveSpeed * Time.deltaTime, 0);
    }

    /// <summary>
    /// Left this instance.
    /// </summary>
    public void MoveLeft()
    {
        // Left and right move along world Z and zoom moves along world X, whatever direction the
        // camera faces.
        transform.position += new Vector3(0, 0, moveSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Right this instance.
    /// </summary>
    public void MoveRight()
    {
        transform.position -= new Vector3(0, 0, moveSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Zooms the i.
    /// </summary>
    public void ZoomIn()
    {
        transform.position += new Vector3(zoomSpeed * Time.deltaTime, 0, 0);
    }

    /// <summary>
    /// Zooms the out.
    /// </summary>
    public void ZoomOut()
    {
        transform.position -= new Vector3(zoomSpeed * Time.deltaTime, 0, 0);
    }
}
