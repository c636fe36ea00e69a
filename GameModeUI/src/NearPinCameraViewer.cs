using UnityEngine;

/// <summary>
/// Near pin camera viewer that show near pin mode.
/// </summary>
public class NearPinCameraViewer : MonoBehaviour
{
    /// <summary>
    /// Transform of mTrans
    /// </summary>
    private Transform mTrans;

    /// <summary>
    /// The camera.
    /// </summary>
    private Camera cam;

    /// <summary>
    /// Camera property fov
    /// </summary>
    private float fov;

    /// <summary>
    /// Camera property nearClipPlane
    /// </summary>
    private float nearClipPlane;

    /// <summary>
    /// Camera property farClipPlane
    /// </summary>
    private float farClipPlane;

    /// <summary>
    /// Camera position
    /// </summary>
    private Vector3 camPos;

    /// <summary>
    /// Camera rotation
    /// </summary>
    private Quaternion camRot;

    /// <summary>
    /// This method is called when the script instance is being loaded. (Unity)
    /// </summary>
    private void Awake()
    {
        mTrans = transform;
        cam = GetComponent<Camera>();

        // The perspective settings are saved once so FinishCamera can restore them after
        // orthographic mode.
        fov = cam.fieldOfView;
        nearClipPlane = cam.nearClipPlane;
        farClipPlane = cam.farClipPlane;
    }

    /// <summary>
    /// Changes the camera
    /// </summary>
    /// <param name="holePos">Hole position</param>
    /// <param name="teePos">Tee position</param>
    public void ChangeCamera(Vector3 holePos, Vector3 teePos)
    {
        // The transform is saved on each ChangeCamera and restored in FinishCamera.
        camPos = cam.transform.position;
        camRot = cam.transform.rotation;

        // 최초 hole과 유저의 공은 같은 높이에 있다고 판단하여 처리한다.
        teePos.y = holePos.y;

        // If the tee is directly above the hole, this vector is zero and the view direction and
        // left axis become degenerate.
        var BallToHole = holePos - teePos;
        var dirBallToHole = BallToHole.normalized;
        var left = Vector3.Cross(Vector3.up, dirBallToHole).normalized;

        var sizeMax = 0f;
        var sizeMin = 0f;
        var highMax = float.NegativeInfinity;
        float sizeOrtho;

        // Player ids start at 1. highMax is collected but is not used after this loop.
        for (int playerId = 1; playerId <= RoundInfo.Instance.TheNumberOfPlayer; playerId++)
        {
            var posBall = PlayerInfo.Instance.GetBallPosition(playerId);

            if (highMax < posBall.y)
            {
                highMax = posBall.y;
            }

            posBall.y = holePos.y;
            var holeToBall = posBall - holePos;

            var sizeOrthogonal = Mathf.Abs(Vector3.Dot(left, holeToBall));
            var sizeDirectly = Mathf.Abs(Vector3.Dot(dirBallToHole, holeToBall));

            if (sizeMax < sizeOrthogonal)
            {
                sizeMax = sizeOrthogonal;
            }
            if (sizeMin < sizeDirectly)
            {
                sizeMin = sizeDirectly;
            }
        }

        // The view is sized to the farthest ball along or across the tee-hole line, plus 25%
        // margin, and capped at 25. With no players the size is zero.
        sizeOrtho = Mathf.Max(sizeMax, sizeMin) * 1.25f;
        sizeOrtho = Mathf.Min(25, sizeOrtho);

        cam.orthographic = true;
        cam.orthographicSize = sizeOrtho;

        // The near plane is negative, so the camera placed 5 below the hole still sees geometry
        // from 5 to 25 units above it.
        cam.nearClipPlane = -20.0f;
        cam.farClipPlane = 0.0f;

        mTrans.position = holePos + new Vector3(0, -5.0f, 0);
        // The camera looks straight down, and its up vector is the tee-to-hole direction so play
        // runs up the screen.
        mTrans.localRotation = Quaternion.LookRotation(Vector3.down, dirBallToHole);

        GUIManager.Instance.ShowUI<UI_ShortGame_ShotInfo>();

        GUIManager.Instance.ShowUI<UI_NearPin_BallPos>();
    }

    /// <summary>
    /// Finishs the camera.
    /// </summary>
    public void FinishCamera()
    {
        GUIManager.Instance.HideUI<UI_ShortGame_ShotInfo>();

        GUIManager.Instance.HideUI<UI_NearPin_BallPos>();

        cam.orthographic = false;

        cam.fieldOfView = fov;
        cam.nearClipPlane = nearClipPlane;
        cam.farClipPlane = farClipPlane;

        cam.transform.rotation = camRot;
        cam.transform.position = camPos;
    }
}
