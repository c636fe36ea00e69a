/*
 * Positions and drives the game camera that frames and follows a golf ball, and sets up the
 * directional light, line renderer and projection it uses. Start gathers the camera's child
 * objects, tints the light from the saved settings and binds the FastLineRenderer to this camera.
 * CameraSet caches ip and the ball position, then SetCameraMode fills the three working offsets,
 * first from defaults and then per game mode and ground type, which CalculateCameraPos and
 * CalculateCameraLookAtPos use to place the camera beyond the ball. StartFollowBall and
 * StartFollowBallDrivingRange launch a follow coroutine stored in coroutineFunc; the coroutines
 * can swap themselves for NiceShotCamera or NiceRollingCamera, and all of them run only while
 * bFollowBall stays true. On the driving range, Update can first turn the camera toward the ball
 * until shotMoveDownEndTime passes and only then start ShotCamera_DrivingRange; pro mode leaves
 * following off throughout.
 */
using System.Collections;
using System.Collections.Generic;
using DigitalRuby.FastLineRenderer;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// 이 스크립트는 골프공을 따라다니는 카메라 및 오브젝트들을 배치하는 스크립트입니다.
/// 인게임에서는 Define.GameMode에 따라 카메라 세팅을 결정하고 이를 Instance에 반영합니다.
/// </summary>

public class CameraController : MonoBehaviour
{
    /// <summary>
    /// Filled by Start from GetComponentsInChildren, which also returns this object's own
    /// Transform, so Hide deactivates the camera's own GameObject as well as its children.
    /// </summary>
    List<GameObject> CameraChildren = new List<GameObject>();
    readonly Vector3 infinityPos = new Vector3(Mathf.Infinity, Mathf.Infinity, Mathf.Infinity);

    /// <summary>
    /// Working offsets written by SetCameraMode and read when placing the camera: look-at lift
    /// above the ball, horizontal distance from the ball, and height of the camera.
    /// </summary>
    private float cameraLookAtHeight;
    private float cameraBallToCameraDistance;
    private float cameraPosHeight;
    /// <summary>
    /// Used for green and PuttingGreen in MODE2, and as the look-at lift in every follow coroutine
    /// whatever the mode.
    /// </summary>
    private const float GreenCameraLookAtEdit = 1.5f;
    private const float GreenCameraBallToCameraLengthEdit = 4f;
    private const float GreenCameraHeightEdit = 2.5f;

    /// <summary>
    /// MODE3 offsets; ReCameraSet also prints them to the screen log.
    /// </summary>
    private float CameraBallToCameraLengthEdit_Range = 4.6f;
    private float CameraHeightEdit_Range = 0.9f;
    private float CameraLookAtEdit_Range = 1.8f;

    /// <summary>
    /// Default offsets; bunker lies use these plus 0.7 for look-at and plus 1 for distance and
    /// height.
    /// </summary>
    private float CameraLookAtEdit = 2.8f;
    /// <summary>
    /// Offsets for MODE4, MODE6 and MODE8, chosen regardless of ground type.
    /// </summary>
    private float CameraLookAtEdit_Putting = 1.8f;

    private float CameraBallToCameraLengthEdit = 11f;
    private float CameraBallToCameraLengthEdit_Putting = 4.8f;

    private float CameraHeightEdit = 4.3f;
    private float CameraHeightEdit_Putting = 2.4f;


    /// <summary>
    /// Height above the shot position that StartFollowBallDrivingRange gives the camera before
    /// following.
    /// </summary>
    public float shotCameraHeight = 1.0f;

    public float shotCameraMinBallSpeed = 20f;
    public float shotCameraMinBallAngle = 4f;

    /// <summary>
    /// Kept because the Transform does not remember its target; ShotCamera and PuttingCamera ease
    /// from this value toward the ball each frame, and it is Vector3.zero until SetLookAtPosition
    /// is first called.
    /// </summary>
    private Vector3 LookAtPosition;

    private Ball ball;
    /// <summary>
    /// Reset to 0 on every start; ShotCamera skips its wait below 0.001, while PuttingCamera always
    /// yields a WaitForSeconds of this value.
    /// </summary>
    private float delayTimeToFollow = 0f;
    /// <summary>
    /// Loop condition of every follow coroutine; clearing it ends whichever one is running at its
    /// next frame, including ones started by a handoff.
    /// </summary>
    private bool bFollowBall = false;
    private bool bLookAtTargetMode = false;

    private Transform Target;
    private Define.GroundAttributes shotAttr;
    /// <summary>
    /// The currently running follow coroutine; StopFollowBall and Pause act on it, and each handoff
    /// replaces it with the new one.
    /// </summary>
    private IEnumerator coroutineFunc;

    /// <summary>
    /// Hole position from the last start call, used by IsNicePutting and NiceRollingCamera.
    /// </summary>
    private Vector3 targetHolePos;

    /// <summary>
    /// When true, a descending ball more than a second after the shot switches to NiceShotCamera.
    /// </summary>
    private bool bNiceShot = false;

    /// <summary>
    /// Length in seconds of the yaw-only turn done by Update before ShotCamera_DrivingRange starts;
    /// it starts at 1.0 and this class never reassigns it.
    /// </summary>
    private float shotCameraLookTime = 1.0f;
    public float shotCameraDownTime = 0.0f;


    /// <summary>
    /// Found by name in Start; the rotation saved next to it is the light's starting rotation.
    /// </summary>
    private Light directional_light;
    private Quaternion directional_light_rotation;

    /// <summary>
    /// Cached by CameraSet so that ReCameraSet can rebuild the same placement later.
    /// </summary>
    private Vector3 ip;
    private Vector3 ballPos;
    private Vector3 firstOffset;

    private int kkk;
    private float light_intensity;
    private Vector3 light_rotate;

    /// <summary>
    /// Restores the light rotation saved in Start; call it only after Start found a "Directional
    /// Light" object, since directional_light is otherwise null.
    /// </summary>
    public void InitDirectionalLightRotation()
    {
        directional_light.transform.rotation = directional_light_rotation;
    }

    /// <summary>
    /// Follow stays off until a start call; lights and line renderer are configured once here.
    /// </summary>
    void Start()
    {
        bFollowBall = false;

        // 카메라의 모든 자식 오브젝트를 넣어줌
        Transform[] childTransforms = GetComponentsInChildren<Transform>();
        // The list keeps the objects for the lifetime of the component, so objects parented later
        // are not shown or hidden.
        foreach (Transform t in childTransforms)
        {
            CameraChildren.Add(t.gameObject);
        }

        // When no object has this exact name, both the light field and the settings-based tint
        // below are skipped.
        var lightObject = GameObject.Find("Directional Light");
        if (lightObject != null)
        {
            directional_light = lightObject.GetComponent<Light>();
            directional_light_rotation = directional_light.transform.rotation;
        }
        if (directional_light != null)
        {
            // Driving-range mode with sub mode 0 uses the dr light values; every other case uses
            // the cc values. The colour value is cast to a byte and written to R, G and B alike,
            // so the light is always a shade of grey.
            if(NewUIModeSelect.I.mode_sub == 0 && RoundInfo.Instance.GameMode == Define.GameMode.MODE3)
            {
                byte colorx = (byte)VSE_Setting.i.vse_data.drLightColor;
                float intensityx = VSE_Setting.i.vse_data.drLightIntens;
                directional_light.color = new Color32(colorx, colorx, colorx, 255);
                directional_light.intensity = intensityx;
            }
            else
            {
                byte colorx = (byte)VSE_Setting.i.vse_data.ccLightColor;
                float intensityx = VSE_Setting.i.vse_data.ccLightIntens;
                directional_light.color = new Color32(colorx, colorx, colorx, 255);
                directional_light.intensity = intensityx;
            }
        }
        // Points the shared FastLineRenderer at this Camera component so its lines render from
        // this view.
        var lineRenderer = AssetBundleInfo.i.goFastLineRenderer.GetComponent<FastLineRenderer>();
        if (lineRenderer != null)
            lineRenderer.Camera = this.gameObject.GetComponent<Camera>();
        else
            Debug.LogError("Error.. FastLineRenderer is not find...");

    }

    /// <summary>
    /// Define.GroundAttributes 값을 입력받아 카메라를 세팅합니다.
    /// </summary>
    /// <param name="attribute">필드 종류입니다</param>
    void SetCameraDataFromAttribute(Define.GroundAttributes attribute)
    {
        // MODE2 is the only mode where the ground type picks among three offset sets.
        if (RoundInfo.Instance.GameMode == Define.GameMode.MODE2)
        {
            switch (attribute)
            {
                case Define.GroundAttributes.bunker:
                    cameraLookAtHeight = CameraLookAtEdit + 0.7f;
                    cameraBallToCameraDistance = CameraBallToCameraLengthEdit + 1f;
                    cameraPosHeight = CameraHeightEdit + 1f;
                    return;
                case Define.GroundAttributes.green:
                case Define.GroundAttributes.PuttingGreen:
                    cameraLookAtHeight = GreenCameraLookAtEdit;
                    cameraBallToCameraDistance = GreenCameraBallToCameraLengthEdit;
                    cameraPosHeight = GreenCameraHeightEdit;
                    return;
                default:
                    cameraLookAtHeight = CameraLookAtEdit;
                    cameraBallToCameraDistance = CameraBallToCameraLengthEdit;
                    cameraPosHeight = CameraHeightEdit;
                    return;
            }
        }
        else if (RoundInfo.Instance.GameMode == Define.GameMode.MODE3)
        {
            // MODE3 ignores the ground type. A reserved trajectory is drawn only once more than 10
            // points exist; the flag stays set otherwise, so a later call retries.
            cameraLookAtHeight = CameraLookAtEdit_Range;
            cameraBallToCameraDistance = CameraBallToCameraLengthEdit_Range;
            cameraPosHeight = CameraHeightEdit_Range;

            if (HWSensor.reserveBallLine == true)
            {
                if (HWSensor.TrajPoints.Count > 10)
                {
                    HWSensor.reserveBallLine = false;
                    if (null != BallLineManager.i)
                        BallLineManager.i.AddLine_DR(HWSensor.TrajPoints);
                }
            }
        }
        else if (RoundInfo.Instance.GameMode == Define.GameMode.MODE6 ||
                RoundInfo.Instance.GameMode == Define.GameMode.MODE4 ||
                RoundInfo.Instance.GameMode == Define.GameMode.MODE8
            )
        {
            cameraLookAtHeight = CameraLookAtEdit_Putting;
            cameraBallToCameraDistance = CameraBallToCameraLengthEdit_Putting;
            cameraPosHeight = CameraHeightEdit_Putting;
        }
        else
        {
            // In other modes only bunker lies change the offsets; any other lie logs an error and
            // keeps the values already set, which after SetCameraMode are the defaults.
            if (attribute == Define.GroundAttributes.bunker)
            {
                cameraLookAtHeight = CameraLookAtEdit + 0.7f;
                cameraBallToCameraDistance = CameraBallToCameraLengthEdit + 1f;
                cameraPosHeight = CameraHeightEdit + 1f;
            }
            else
            {
                Debug.LogError("Error..  Game Mode ??? Camera Position init....");
            }
        }
    }

    /// <summary>
    /// Define.GameMode 모드들을 입력받아 카메라를 세팅합니다.
    /// </summary>
    /// <param name="gameMode">게임 모드입니다</param>
    void SetCameraDataFromGameMode(Define.GameMode gameMode)
    {
        // The gameMode argument is not read; this only resets the three offsets to their defaults
        // so that SetCameraDataFromAttribute starts from a known base.
        cameraLookAtHeight = CameraLookAtEdit;
        cameraBallToCameraDistance = CameraBallToCameraLengthEdit;
        cameraPosHeight = CameraHeightEdit;
    }

    void SetCameraMode(Define.GameMode gameMode)
    {
        SetCameraDataFromGameMode(gameMode);
        // Order matters: defaults first, then the mode and ground type of the ball's current
        // position override them.
        SetCameraDataFromAttribute(Ball.Instance.GetFieldType(Ball.Instance.transform.position));
    }

    //카메라 위치 지정
    void SetPosition(Vector3 pos)
    {
        transform.position = pos;
    }

    //카메라 위치 가져오기
    public Vector3 GetPosition()
    {
        return transform.position;
    }

    //카메라 바라보는 위치 지정
    void SetLookAtPosition(Vector3 pos)
    {
        // Stored before turning so later easing in the coroutines has the previous target to start
        // from.
        LookAtPosition = pos;
        transform.LookAt(pos);
    }

    //카메라 바라보는 위치 가져오기
    public Vector3 GetLookAtPosition()
    {
        return LookAtPosition;
    }

    //카메라가 바라보는 방향 가져오기
    public Vector3 GetForward()
    {
        return transform.forward;
    }

    /// <summary>
    /// Both conversions use Camera.main, which is not necessarily this component's camera.
    /// </summary>
    public Vector3 GetScreenPosFromWorldPos(Vector3 pos)
    {
        //월드->스크린
        return Camera.main.WorldToScreenPoint(pos);
    }

    public Vector3 GetWordlPosFromScreenPos(Vector3 pos)
    {
        //스크린->월드
        return Camera.main.ScreenToWorldPoint(pos);
    }

    //resize
    public void SetCameraRect(bool bCheck)
    {
        // false restores the full viewport; true makes it start a quarter of the way up and span
        // 80% of the width.
        if (bCheck == false)
        {
            Camera.main.rect = new Rect(0, 0, 1, 1);
        }
        else
        {
            Camera.main.rect = new Rect(0, 0.25f, 0.8f, 1);
        }
    }

    public void Show()
    {
        foreach (GameObject child in CameraChildren)
        {
            child.SetActive(true);
        }
    }

    public void Hide()
    {
        foreach (GameObject child in CameraChildren)
        {
            child.SetActive(false);
        }
    }


    /// <summary>
    /// Builds an off-centre right-handed projection whose depth row maps the near plane to 0 and
    /// the far plane to 1; at z = -near the depth is (-far·near + near·far)/(near - far) divided by
    /// near, which is 0.
    /// </summary>
    Matrix4x4 PerspectiveOffCenterRH(float left, float right, float bottom, float top, float near, float far)
    {
        float fNear2 = 2.0F * near;
        float fWidth = right - left;
        float fHeight = top - bottom;
        float fDepth = far / (near - far);

        Matrix4x4 ret = new Matrix4x4();
        ret[0, 0] = fNear2 / fWidth;
        ret[0, 1] = 0.0f;
        ret[0, 2] = (right + left) / fWidth;
        ret[0, 3] = 0.0f;

        ret[1, 0] = 0.0f;
        ret[1, 1] = fNear2 / fHeight;
        ret[1, 2] = (top + bottom) / fHeight;
        ret[1, 3] = 0.0f;

        ret[2, 0] = 0.0f;
        ret[2, 1] = 0.0f;
        ret[2, 2] = fDepth;
        ret[2, 3] = near * far / (near - far);

        ret[3, 0] = 0.0f;
        ret[3, 1] = 0.0f;
        ret[3, 2] = -1.0f;
        ret[3, 3] = 0.0f;

        return ret;

    }


    /// <summary>
    /// Builds the off-centre projection in the OpenGL convention that Unity's
    /// Camera.projectionMatrix expects, mapping view depth -near to -1 and -far to +1. With left =
    /// -right and bottom = -top, a and b are 0 and the frustum is symmetric.
    /// </summary>
    static Matrix4x4 PerspectiveOffCenter(float left, float right, float bottom,
        float top, float near, float far)
    {
        float x = 2.0F * near / (right - left);
        float y = 2.0F * near / (top - bottom);
        float a = (right + left) / (right - left);
        float b = (top + bottom) / (top - bottom);

        float d = -(far + near) / (far - near);
        float c = -(2.0F * far * near) / (far - near);
        float e = -1.0F;

        var asda = new Matrix4x4()
        {
            [0, 0] = x,
            [0, 1] = 0,
            [0, 2] = a,
            [0, 3] = 0,
            [1, 0] = 0,
            [1, 1] = y,
            [1, 2] = b,
            [1, 3] = 0,
            [2, 0] = 0,
            [2, 1] = 0,
            [2, 2] = d,
            [2, 3] = c,
            [3, 0] = 0,
            [3, 1] = 0,
            [3, 2] = e,
            [3, 3] = 0,
        };
        return asda;
    }

    /// <summary>
    /// 화면의 일부 영역에 맞는 비대칭(off-center) 원근 투영 행렬을 카메라에 설정합니다.
    /// </summary>
    /// <param name="fScreenMinX">투영 영역의 화면 좌표</param>
    /// <param name="fScreenMaxX">투영 영역의 화면 좌표</param>
    /// <param name="fScreenMinY">투영 영역의 화면 좌표</param>
    /// <param name="fScreenMaxY">투영 영역의 화면 좌표</param>
    /// <param name="ffov">시야각. 0이면 화면 폭에 따라 정합니다</param>
    public void SetProjetionPerspective(float fScreenMinX, float fScreenMaxX, float fScreenMinY, float fScreenMaxY, float ffov)
    {
        // Sets the projection matrix directly, so later changes to the camera's fieldOfView no
        // longer apply until the matrix is reset.
        var camera = this.gameObject.GetComponent<Camera>();

        float screen_width = Screen.width;
        float screen_height = Screen.height;

        // ffov가 0일 때는 화면 폭에 따라 시야각을 정함
        float fov_loc;
        // Width buckets: up to 1024 gives 60, up to 2048 gives 90, up to 3072 gives 120, anything
        // wider gives 150. A 1920-wide screen gets 90, and 5 more is added below, so 95 degrees.
        if (ffov == 0)
            fov_loc = (screen_width <= 1024) ? 60 : (screen_width <= 2048 ? 90 : (screen_width <= 3072 ? 120 : 150));
        else
            fov_loc = ffov;

        float near = camera.nearClipPlane;
        float far = camera.farClipPlane;

        fov_loc = fov_loc + 5.0f;

        float fFovRad = fov_loc / 180.0f * 3.1415927f; // 각도를 라디안으로 변환
        float fAspect = screen_width / screen_height;  // 가로, 세로 종횡비 구하기


        float goto_camera_orientation = 0;
        {
            float fYViewRatio, fXViewRatio;

            // This is 1/tan(fov/2); dividing near by half of it gives 2·near·tan(fov/2), the full
            // near-plane extent for this angle.
            float fTan_half_fov = (1 / Mathf.Tan(fFovRad / 2));

            // goto_camera_orientation is 0 here, so the else branch runs: the horizontal extent
            // uses the full angle and the vertical extent is that divided by the aspect ratio,
            // with a negative sign.
            if (goto_camera_orientation != 0)
            {
                fYViewRatio = (near / (fTan_half_fov / fAspect / 2));
                fXViewRatio = -(near / (fTan_half_fov / 2));
            }
            else
            {
                fYViewRatio = near / (fTan_half_fov / 2);
                fXViewRatio = -(near / (fTan_half_fov * fAspect / 2));
            }

            // Screen bounds become fractions of the screen, then are scaled by the near-plane
            // extents and shifted by half an extent, so the full screen gives left = -W/2 and
            // right = W/2 for horizontal extent W.
            float screen_x_min_val = fScreenMinX / screen_width;
            float screen_x_max_val = fScreenMaxX / screen_width;
            float screen_y_min_val = fScreenMinY / screen_height;
            float screen_y_max_val = fScreenMaxY / screen_height;

            float screen_x_min = screen_x_min_val * fYViewRatio;
            float screen_x_max = screen_x_max_val * fYViewRatio;
            // Because fXViewRatio is negative, larger Y fractions give smaller frustum values:
            // full-screen Y gives bottom = +H/2 and top = -H/2.
            float screen_y_min = screen_y_min_val * fXViewRatio;
            float screen_y_max = screen_y_max_val * fXViewRatio;

            float left = screen_x_min - fYViewRatio / 2;
            float right = screen_x_max - fYViewRatio / 2;
            float bottom = screen_y_min - fXViewRatio / 2;
            float top = screen_y_max - fXViewRatio / 2;

            Matrix4x4 matrix = PerspectiveOffCenter(left, right, bottom, top, near, far);

            camera.projectionMatrix = matrix;
        }
    }

    /// <summary>
    /// Transform.Translate moves in the camera's local space by default.
    /// </summary>
    public void CaramerTranslate(Vector3 vCal)
    {
        transform.Translate(vCal);
    }
    /// <summary>
    /// Transform.Rotate applies Euler degrees in local space by default.
    /// </summary>
    public void CameraRotate(Vector3 vCal)
    {
        transform.Rotate(vCal);
    }

    /// <summary>
    /// 메인 카메라의 FOV를 조정해주는 Method
    /// </summary>
    /// <param name="fFOV">설정할 시야각</param>
    public void SetCameraFOV(float fFOV)
    {
        Camera.main.fieldOfView = fFOV;
    }

    /// <summary>
    /// Moves the main camera's viewport 10% to the right with a width of 1.1.
    /// </summary>
    public void SetViewRect()
    {
        Camera.main.rect = new Rect(0.1f, 0, 1.1f, 1);
    }

    /// <summary>
    /// 카메라가 바라보는 위치를 계산하는 함수.
    /// </summary>
    /// <param name="ballpos">현재 골프공의 위치를 기준으로 cameraLookAtHeight를 더해줌.</param>
    Vector3 CalculateCameraLookAtPos(Vector3 ballpos)
    {
        // Copies the ball position and lifts it; e.g. a ball at y = 0 with the default 2.8 gives a
        // look-at point at y = 2.8.
        Vector3 lookAtPos = new Vector3(ballpos.x, ballpos.y, ballpos.z);
        lookAtPos.y += cameraLookAtHeight;
        return lookAtPos;
    }

    /// <summary>
    /// 카메라 위치를 계산하는 함수
    /// </summary>
    Vector3 CalculateCameraPos(Vector3 ipPos, Vector3 ballPos)
    {
        // Direction from ip to the ball on the ground plane; the camera goes that far past the
        // ball, on the side away from ip. With ip at (0,0,100), ball at the origin and default
        // offsets, the camera lands at (0, 4.3, -11). If ip equals the ball position, Normalize
        // yields zero and the camera sits straight above the ball.
        Vector3 dirToPlayer = ballPos - ipPos;
        dirToPlayer.y = 0f;
        dirToPlayer.Normalize();

        Vector3 cameraPos = ballPos + dirToPlayer * cameraBallToCameraDistance;
        cameraPos.y += cameraPosHeight;

        Vector3 groundPos = Vector3.zero;
        // Keeps the camera at least cameraPosHeight above the terrain below it; ground at 10 with
        // the camera at 12 and height 4.3 raises it to 14.3. If no terrain is found the position
        // is kept.
        if (Ball.Instance.TryGetPositionOnTerrain(cameraPos, ref groundPos, float.PositiveInfinity))
        {
            if (cameraPos.y - groundPos.y < cameraPosHeight)
            {
                cameraPos.y = groundPos.y + cameraPosHeight;
            }
        }

        return cameraPos;
    }

#region FollowBall
    Vector3 currentVel = Vector3.zero;


    /// <summary>
    /// Picks the putting or flight coroutine from the lie at the shot position, not the ball's
    /// current position.
    /// </summary>
    public void StartFollowBall(Vector3 holeTarget, bool bNiceShot = false)
    {
        if (ball == null)
            ball = Ball.Instance;
        targetHolePos = holeTarget;

        ball.GetShotLaunchAngle();
        shotAttr = ball.GetFieldType(ball.ShotPosition);


        delayTimeToFollow = 0f;
        // In pro mode the coroutine still starts, but its loop ends at once because bFollowBall is
        // false.
        if (VSE_Setting.i.GetProModeOn() == false)
            bFollowBall = true;
        else
            bFollowBall = false;

        this.bNiceShot = bNiceShot;

        if (Ball.Instance.IsOnPuttingZone(shotAttr) == true)
        {
            coroutineFunc = PuttingCamera();
        }
        else
        {
            coroutineFunc = ShotCamera();
        }

        StartCoroutine(coroutineFunc);
    }

    /// <summary>
    /// Clearing the flag also stops a coroutine that an earlier handoff started, since every follow
    /// loop checks it.
    /// </summary>
    public void StopFollowBall()
    {
        bFollowBall = false;
        if (coroutineFunc != null)
            StopCoroutine(coroutineFunc);
    }

    /// <summary>
    /// Pausing stops every coroutine on this component. Resuming restarts the same coroutineFunc
    /// object, which continues from where it was, so this needs a follow to have been started
    /// first.
    /// </summary>
    public void Pause(bool bPause)
    {
        if (bPause)
        {
            StopAllCoroutines();
            return;
        }

        StartCoroutine(coroutineFunc);
    }

    /// <summary>
    /// 샷 후 공을 따라가며 카메라 위치와 방향을 전환하는 함수 (지속적으로 실행됨)
    /// 
    /// 공이 비행 중일 때는 공 뒤쪽 위에서 따라가고, 바운드 이후에는 낮게 따라갑니다.
    /// </summary>
    /// 
    /// <returns></returns>

    IEnumerator ShotCamera()
    {

        // Recorded before the loop so the first frame can compare heights.
        Vector3 lastBallPos = ball.Position;
        if( delayTimeToFollow > 0.001f)
            yield return new WaitForSeconds(delayTimeToFollow);

        while (bFollowBall)
        {
            if (ball.bBounded == false)
            {
                // Switches to NiceShotCamera once the ball is falling (its height dropped since
                // the last frame), more than one real second has passed since ball.shotTime, and
                // the shot was marked nice.
                if (lastBallPos.y > ball.Position.y && Time.realtimeSinceStartup - ball.shotTime > 1 && bNiceShot == true)
                {
                    StopCoroutine(coroutineFunc);
                    coroutineFunc = NiceShotCamera();
                    StartCoroutine(coroutineFunc);
                    yield break;
                }

                lastBallPos = ball.Position;

                Vector3 dirToPlayer = transform.position - ball.Position;
                dirToPlayer.y = 0f;
                dirToPlayer.Normalize();
                // y is set after normalising, so the target is 5 units behind the ball
                // horizontally and 5 units above it; moving 0.5·deltaTime of the gap each frame
                // makes a smooth lag, about 0.8% per frame at 60 fps.
                dirToPlayer.y = 1f;
                Vector3 targetPos = ball.Position + dirToPlayer * 5f;

                Vector3 resultPos = transform.position + (targetPos - transform.position) * Time.deltaTime * 0.5f;
                SetPosition(resultPos);

                Vector3 lookAtPos = ball.Position;
                lookAtPos.y += GreenCameraLookAtEdit;
                SetLookAtPosition(lookAtPos);
            }
            else
            {
                // After the first bounce the ball may hand off to NiceRollingCamera when it is
                // rolling toward the hole.
                if (IsNicePutting())
                {
                    StopCoroutine(coroutineFunc);
                    coroutineFunc = NiceRollingCamera();
                    StartCoroutine(coroutineFunc);
                    yield break;
                }

                Vector3 dirToPlayer = transform.position - ball.Position;
                dirToPlayer.y = 0f;
                dirToPlayer.Normalize();
                // With y = 0.4 the target is 5 back and 2 up, so heightFromBall is 2.
                dirToPlayer.y = 0.4f;
                Vector3 targetPos = ball.Position + dirToPlayer * 5f;
                float heightFromBall = targetPos.y - ball.Position.y;

                Vector3 resultPos = transform.position + (targetPos - transform.position) * Time.deltaTime * 0.8f;
                Vector3 groundPos = Vector3.zero;
                // When the new position is within 2 of the terrain, above or below, it is set to
                // exactly 2 above the terrain.
                if (ball.TryGetPositionOnTerrain(resultPos, ref groundPos, heightFromBall) && Mathf.Abs(resultPos.y - groundPos.y) < heightFromBall)
                {
                    resultPos = groundPos;
                    resultPos.y += heightFromBall;
                }
                SetPosition(resultPos);

                Vector3 lookAtPos = ball.Position;
                lookAtPos.y += GreenCameraLookAtEdit;
                Vector3 beforeLookAtPos = GetLookAtPosition();
                // The look-at point moves deltaTime of the way toward the lifted ball each frame,
                // so the view turns more slowly than the ball moves.
                lookAtPos = beforeLookAtPos + (lookAtPos - beforeLookAtPos) * Time.deltaTime;
                SetLookAtPosition(lookAtPos);
            }

            yield return null;
        }
    }

    /// <summary>
    /// Prints the current follow speed on the screen log's fourth line.
    /// </summary>
    void ScreenLogo4_FallowSpeed()
    {
        ScreenLog.i.Log4(fallow_speed.ToString());
    }
    void ScreenLogo4_Bound()
    {
        ScreenLog.i.Log4("[" + boundMin.ToString() + "  " + boundMax.ToString() + "] " + boundSpeed.ToString());
    }

    /// <summary>
    /// 샷 후 공이 날아가는 방향으로 카메라를 이동시키고 방향을 전환하는 함수 (지속적으로 실행됨)
    /// 
    /// 카메라의 이동속도 fallow_speed는 샷 속도로 정하고, 바운드 이후에는 fallow_speed_bound로 줄어듭니다.
    /// </summary>
    /// 
    /// <returns></returns>
    IEnumerator ShotCamera_DrivingRange()
    {

        // Driving-range follow: the camera closes on the ball from low height, then damps its
        // vertical movement after the first bounce.
        Vector3 lastBallPos = ball.Position;
        if (delayTimeToFollow > 0.001f)
            yield return new WaitForSeconds(delayTimeToFollow);


        float beginTime = Time.realtimeSinceStartup;
        float beginBoundTime = -999.0f;

        // Follow speed grows with shot speed: 50 and above use fallow_speed_fly (0.4); a speed of
        // 25 gives Lerp(0.2, 0.4, 0.5) = 0.3.
        float shotSpeed = ball.GetShotSpeed();
        if (shotSpeed > 50f)
            fallow_speed = fallow_speed_fly;
        else
            fallow_speed = Mathf.Lerp(0.2f, fallow_speed_fly, (shotSpeed) / 50f);

        float firstFallowSpeed = fallow_speed;

        Camera_UpDown_Lerf UpDown = Camera_UpDown_Lerf.None;

        while (bFollowBall)
        {
            // Same nice-shot handoff as ShotCamera, checked here on every frame including after
            // the bounce.
            if (lastBallPos.y > ball.Position.y && Time.realtimeSinceStartup - ball.shotTime > 1 && bNiceShot == true)
            {
                StopCoroutine(coroutineFunc);
                coroutineFunc = NiceShotCamera();
                StartCoroutine(coroutineFunc);
                yield break;
            }

            // Position before this frame's move, used below to scale or limit the vertical change.
            Vector3 posCamLast = transform.position;

            lastBallPos = ball.Position;
            Vector3 dirToPlayer = transform.position - ball.Position;
            dirToPlayer.y = 0f;
            dirToPlayer.Normalize();
            // Target sits 0.1 units on the camera's side of the ball; its height is then scaled
            // from 1% to 100% over the first half second, e.g. 0.25 s gives 0.505, so the camera
            // rises gradually.
            Vector3 targetPos = ball.Position + dirToPlayer * 0.1f;
            //low y frist
            targetPos.y *= Mathf.Lerp(0.01f, 1f, (Time.realtimeSinceStartup - beginTime) * 2f);
            // After the bounce, speed eases from the starting value to fallow_speed_bound (0.1)
            // over five seconds.
            if (beginBoundTime > 0)
            {
                fallow_speed = Mathf.Lerp(firstFallowSpeed, fallow_speed_bound, (Time.realtimeSinceStartup - beginBoundTime) * 0.2f);
            }


            Vector3 resultPos = transform.position + (targetPos - transform.position) * Time.deltaTime * fallow_speed;

            SetPosition(resultPos);


            // Runs once, on the first frame the ball has bounced, and chooses how height is
            // handled from the camera height against ballMinY (3): at 7 or above nothing changes;
            // below 3 it climbs; between 3 and 7 it is damped, with factors 0.2 to 0.8 per metre
            // band. A camera at 5.5 falls in the 5–6 band and gets 0.6. The checks run in order,
            // so below-3 is caught before the 3–4 band.
            if (beginBoundTime < 0 && Ball.Instance.bBounded == true)
            {
                var camHeight = transform.position.y;
                beginBoundTime = Time.realtimeSinceStartup;
                
                if (camHeight >= ballMinY + 4)
                {
                    ballDownMinD = 1f;
                    
                    UpDown = Camera_UpDown_Lerf.None;
                }
                else if (camHeight < ballMinY)
                {
                    ballDownMinD = 1f;
                    UpDown = Camera_UpDown_Lerf.Up;
                }
                else if (camHeight < ballMinY + 1)
                {
                    ballDownMinD = 0.2f;
                    UpDown = Camera_UpDown_Lerf.Down;
                }
                else if (camHeight < ballMinY + 2)
                {
                    ballDownMinD = 0.4f;
                    UpDown = Camera_UpDown_Lerf.Down;
                }


                else if (camHeight < ballMinY + 3)
                {
                    ballDownMinD = 0.6f;
                    UpDown = Camera_UpDown_Lerf.Down;
                }
                else if (camHeight < ballMinY + 4)
                {
                    ballDownMinD = 0.8f;
                    UpDown = Camera_UpDown_Lerf.Down;
                }
            }

            if (UpDown != Camera_UpDown_Lerf.None)
            {
                if( UpDown == Camera_UpDown_Lerf.Down)
                {
                    // The damping factor eases from ballDownMinD to ballDownMaxD (0.1) over ten
                    // seconds, and only that share of this frame's height change is kept; a 0.5
                    // drop with factor 0.6 becomes 0.3.
                    float addMinCamHight = Mathf.Lerp(ballDownMinD, ballDownMaxD, (Time.realtimeSinceStartup - beginBoundTime) * 0.1f);

                    var hightDmin = transform.position.y - posCamLast.y;
                    hightDmin *= addMinCamHight;

                    var camlast = transform.position;
                    camlast.y = posCamLast.y + hightDmin;
                    SetPosition(camlast);
                }
                else if( UpDown == Camera_UpDown_Lerf.Up)
                {
                    // Climbs 0.3 units per second from last frame's height, capped at ballMinY,
                    // and stops once that height is reached.
                    var camlast = transform.position;
                    if (camlast.y < ballMinY)
                    {
                        var addMinCamHight = 0.3f * Time.deltaTime;

                        camlast.y = posCamLast.y + addMinCamHight ;
                        if (camlast.y > ballMinY)
                            camlast.y = ballMinY;

                        SetPosition(camlast);
                    }
                }
            }


            // Turns toward the ball by deltaTime of the remaining rotation each frame, so the
            // camera rotates smoothly rather than snapping.
            Quaternion newRot = Quaternion.LookRotation(ball.Position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, newRot, Time.deltaTime);

            yield return null;
        }
    }
    #endregion

    /// <summary>
    /// True only when the ball has rolled more than 3, the hole is between 2 and 10 away, and that
    /// distance lies between 1.7 and 3.1 times the current speed. Speed 2 and distance 5 pass: 6.2
    /// &gt; 5, 3.4 &lt; 5.
    /// </summary>
    bool IsNicePutting()
    {
        if (ball.RollDistance > 3f)
        {
            // 벡터
            Vector3 holeToBall = targetHolePos - ball.Position;
            Vector3 ballToDirection = ball.GetBallVelocity().normalized;
            float distanceHoleToBall = holeToBall.magnitude;
            float ballSpeed = ball.GetBallSpeed();

            if (ballSpeed * 3.1f > distanceHoleToBall &&
                ballSpeed * 1.7 < distanceHoleToBall &&
                distanceHoleToBall > 2f &&
                distanceHoleToBall < 10f)
            {
                // 내적으로 내가 굴리는 방향에 넣을 수 있는 공이 있는지 체크한다.
                float dot = Vector3.Dot(holeToBall.normalized, ballToDirection.normalized);
                // A positive dot means the hole is ahead of the ball's direction of travel.
                if (dot > 0)
                {
                    // 공 진행 방향 위에서 홀에 가장 가까운 지점
                    Vector3 projectionOnHole = dot * holeToBall.magnitude * ballToDirection.normalized + ball.Position;

                    // dot·|holeToBall| is the distance along the path to the point nearest the
                    // hole; the shot counts as nice if that point lies within 2 of the hole.
                    if ((targetHolePos - projectionOnHole).magnitude < 2f)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Putting follow: keeps the camera cameraBallToCameraDistance behind the ball at
    /// cameraPosHeight above the ground, easing toward it by deltaTime each frame.
    /// </summary>
    IEnumerator PuttingCamera()
    {
        yield return new WaitForSeconds(delayTimeToFollow);
        while (bFollowBall)
        {
            // Once the ball is in the hole the camera holds still but the loop keeps running until
            // bFollowBall is cleared.
            if( ball.IsHoleIn())
            {
                yield return null;
                continue;
            }

            if( IsNicePutting())
            {
                StopCoroutine(coroutineFunc);
                coroutineFunc = NiceRollingCamera();
                StartCoroutine(coroutineFunc);
                yield break;
            }

            Vector3 dirPlayerToball = transform.position - ball.Position;
            dirPlayerToball.y = 0f;
            dirPlayerToball.Normalize();

            Vector3 targetPos = ball.Position + dirPlayerToball * cameraBallToCameraDistance;
            Vector3 groundPos = Vector3.zero;
            // When no ground is found within 10, the target stays at the ball's own height instead
            // of being lifted.
            if (ball.TryGetGroundPosition(targetPos, ref groundPos, 10f))
            {
                targetPos = groundPos;
                targetPos.y += cameraPosHeight;
            }

            Vector3 resultPos = transform.position + (targetPos - transform.position) * Time.deltaTime;
            SetPosition(resultPos);

            Vector3 lookAtPos = ball.Position;
            lookAtPos.y += GreenCameraLookAtEdit;
            Vector3 beforeLookAtPos = GetLookAtPosition();
            lookAtPos = beforeLookAtPos + (lookAtPos - beforeLookAtPos) * Time.deltaTime;
            SetLookAtPosition(lookAtPos);

            yield return null;
        }
    }

    /// <summary>
    /// Placed once: ahead along the flight by two thirds of the distance already flown, then 10
    /// units to the right of travel, since a 90° turn about up maps forward (0,0,1) to (1,0,0). A
    /// ball 150 from the shot gives a point 100 further on.
    /// </summary>
    IEnumerator NiceShotCamera()
    {
        Vector3 moveDirShot = ball.Position - ball.ShotPosition;
        moveDirShot.y = 0f;
        float ballToShotPos = moveDirShot.magnitude;

        Vector3 targetPos = Vector3.zero;
        // 공 이동방향 + 90도 방향의 쿼터니언으로 카메라 위치를 찾도록 하자
        targetPos = ball.Position + moveDirShot.normalized * ballToShotPos * 0.666f;
        targetPos += Quaternion.AngleAxis(90f, Vector3.up) * moveDirShot.normalized * 10f;
        Vector3 groundPos = targetPos;
        ball.TryGetGroundPosition(targetPos, ref groundPos, 10f);
        // groundPos starts equal to targetPos, so if no ground is found the else branch adds 10;
        // higher terrain puts the camera 5 above the ground instead.
        if (groundPos.y > targetPos.y)
        {
            targetPos = groundPos;
            targetPos.y += 5f;
        }
        else
        {
            targetPos.y += 10f;
        }

        SetPosition(targetPos);

        // After placement the camera only turns to keep the ball centred.
        while (bFollowBall)
        {
            SetLookAtPosition(ball.Position);
            yield return null;
        }
    }

    /// <summary>
    /// Fixed viewpoint 2 units to the right of the hole, judged along the shot-to-hole direction,
    /// lifted 3 above the terrain, then turns to watch the ball roll in.
    /// </summary>
    IEnumerator NiceRollingCamera()
    {
        Vector3 moveDir = targetHolePos - ball.ShotPosition;
        moveDir.y = 0f;

        Vector3 targetPos = Vector3.zero;
        // 공 이동방향 + 90도 방향의 쿼터니언으로 카메라 위치를 찾도록 하자
        targetPos = targetHolePos + Quaternion.AngleAxis(90f, Vector3.up) * moveDir.normalized * 2f;
        ball.TryGetPositionOnTerrain(targetPos, ref targetPos, float.PositiveInfinity);
        targetPos.y += 3f;
        SetPosition(targetPos);

        while (bFollowBall)
        {
            SetLookAtPosition(ball.Position);
            yield return null;
        }
    }


#region CameraSetPhase
    /// <summary>
    /// Both branches place the camera the same way; pro mode also clears bFollowBall so no follow
    /// loop continues.
    /// </summary>
    public void CameraSet(Vector3 ip, Vector3 ballPos)
    {
        this.ip = ip;
        this.ballPos = ballPos;
        SetCameraMode(RoundInfo.Instance.GameMode);

        if (VSE_Setting.i.GetProModeOn() == false)
        {
            SetPosition(CalculateCameraPos(ip, ballPos));
            SetLookAtPosition(CalculateCameraLookAtPos(ballPos));
        }
        else
        {
            bFollowBall = false;
            SetPosition(CalculateCameraPos(ip, ballPos));
            SetLookAtPosition(CalculateCameraLookAtPos(ballPos));
        }
    }

    /// <summary>
    /// Places the camera for an effect shot without touching the follow state.
    /// </summary>
    public void SetEffectViewCamera(Vector3 pos, Vector3 lookAt)
    {
        SetPosition(pos);
        SetLookAtPosition(lookAt);
    }
    public void ResetTargetMode()
    {
        bLookAtTargetMode = false;
    }
#endregion

#region DrivingRange

    /// <summary>
    /// Rebuilds the placement from the ip and ball position last given to CameraSet, so CameraSet
    /// must have been called first.
    /// </summary>
    void ReCameraSet()
    {
        SetCameraMode(RoundInfo.Instance.GameMode);
        SetPosition(CalculateCameraPos(ip, ballPos));
        SetLookAtPosition(CalculateCameraLookAtPos(ballPos));

        //카메라 세팅에 대한 화면출력
        ScreenLog.i.Log2("L:" + CameraBallToCameraLengthEdit_Range.ToString() + "  H:" + CameraHeightEdit_Range.ToString() + "  B Up:" + CameraLookAtEdit_Range.ToString());
    }

    /// <summary>
    /// Driving-range start: the camera is first set to shotCameraHeight above the shot position,
    /// then follows immediately or after the timed turn in Update.
    /// </summary>
    public void StartFollowBallDrivingRange(Vector3 _holeTarget, bool _bNiceShot = false)
    {
        if (ball == null)
            ball = Ball.Instance;

        if (VSE_Setting.i.GetProModeOn() == false)
            bFollowBall = true;
        else
            bFollowBall = false;

        targetHolePos = _holeTarget;
        bNiceShot = _bNiceShot;

        delayTimeToFollow = 0f;

        Ball.Instance.GetBallSpeed();
        Ball.Instance.GetShotLaunchAngle();

        // Local ip shadows the field, so this call leaves the cached CameraSet value untouched.
        var ip = Ball.Instance.ShotPosition;
        Vector3 heightShot = transform.position;
        heightShot.y = ip.y + shotCameraHeight;

        // Both times must be under 0.01 for the immediate start; otherwise Update takes over until
        // now plus shotCameraLookTime and then starts ShotCamera_DrivingRange.
        if (shotCameraDownTime < 0.01f && shotCameraLookTime < 0.01f)
        {
            transform.position = heightShot;
            transform.LookAt(Ball.Instance.transform);

            coroutineFunc = ShotCamera_DrivingRange();
            StartCoroutine(coroutineFunc);
        }
        else
        {
            firstOffset = transform.position - ip;
            firstOffset.y = 0;
            shotMoveDownEndTime = Time.realtimeSinceStartup + shotCameraLookTime;
        }
    }
    /// <summary>
    /// Prints the driving-range camera tuning values on the screen log's fifth line.
    /// </summary>
    void ScreenLogoShotCamera()
    {
        ScreenLog.i.Log5("CS:" + fallow_speed.ToString() + " LT:" + shotCameraLookTime.ToString()
            + " bs:" + shotCameraMinBallSpeed.ToString() + " ba:" + shotCameraMinBallAngle.ToString()
            + " H:" + shotCameraHeight.ToString());

    }

    /// <summary>
    /// Does nothing in pro mode, so a pending timed turn never completes there.
    /// </summary>
    private void Update()
    {
        if (VSE_Setting.i.GetProModeOn() == true)
        {
            return;
        }

        if (shotMoveDownEndTime > 0f)
        {
            // When the deadline passes, the sentinel is reset, LeanTween.cancelAll stops every
            // running tween, and the driving-range follow begins.
            if (Time.realtimeSinceStartup > shotMoveDownEndTime)
            {
                shotMoveDownEndTime = -999f;
                LeanTween.cancelAll();
                coroutineFunc = ShotCamera_DrivingRange();
                StartCoroutine(coroutineFunc);
            }
            else
            {
                // Target at the camera's own height, so the turn is purely horizontal.
                Vector3 target = Ball.Instance.transform.position;
                target.y = transform.position.y;

                float lastEaX = 0;

                // Pitch is zeroed before the slerp and restored after it, so only the yaw turns
                // toward the ball while the camera keeps its tilt.
                Vector3 ea = transform.eulerAngles;
                lastEaX = ea.x;
                ea.x = 0;
                transform.eulerAngles = ea;

                Quaternion newRot = Quaternion.LookRotation(target - transform.position);
                transform.rotation = Quaternion.Slerp(transform.rotation, newRot, Time.deltaTime);

                ea = transform.eulerAngles;
                ea.x = lastEaX;
                transform.eulerAngles = ea;

            }
        }
    }
#endregion

    #region DEBUG TOOL
    /// <summary>
    /// Stops following loops without stopping the coroutine or touching pro mode settings.
    /// </summary>
    public void TestSetPromode()
    {
        bFollowBall = false;
    }
    #endregion

    #region Camera_Var
    /// <summary>
    /// Vertical behaviour chosen at the first bounce in ShotCamera_DrivingRange: keep, damp
    /// downward motion, or climb.
    /// </summary>
    public enum Camera_UpDown_Lerf
    {
        None,
        Down,
        Up
    }

    /// <summary>
    /// A positive value is the realtime deadline for Update's turn; any negative value means none
    /// is pending.
    /// </summary>
    float shotMoveDownEndTime = -999f;

    #endregion

    #region Camera_Auto_Value
    /// <summary>
    /// Share of the camera-to-target gap closed per second in ShotCamera_DrivingRange; overwritten
    /// at the start of each driving-range follow.
    /// </summary>
    float fallow_speed = 0.4f;

    float fallow_speed_fly = 0.4f;

    float fallow_speed_bound = 0.1f;

    float ballScale = 5;

    float boundMin = 0.25f;
    float boundMax = 0.3f;

    float boundSpeed = 0.3f;

    /// <summary>
    /// Base height for the bounce bands; it is also the ceiling for the climb mode.
    /// </summary>
    float ballMinY = 3.0f;

    /// <summary>
    /// ballDownMinD is overwritten at each bounce with the band's start factor; ballDownMaxD is the
    /// factor it eases toward.
    /// </summary>
    float ballDownMinD = 1.0f;
    float ballDownMaxD = 0.1f;

    #endregion

}
