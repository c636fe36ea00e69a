/*
 * Runs the intro screen. On Awake it stores itself as the static instance and registers its
 * GameObject in the shared stop-motion table. Each time it is enabled it runs the sensor
 * connection check at once, if a LogText exists, and sets the frame rate target. Its two buttons
 * play a click and then open the power-off popup or the login screen.
 */
using UnityEngine;

public class UiIntro : UiRoot
{
    public static UiIntro i;

    public enum STATE
    {
        None,
        Wait,
        Practice,
    }

    STATE state;

    float timeScreenTouch = -999.0f;
    protected override void Awake()
    {
        ui = UI.Intro;
        base.Awake();

        i = this;

        // 일정시간 이상일 때 멈추는 오브젝트 추가
        UiRoot.dicStopMotionUi.Add(this, gameObject);
    }

    protected override void Start()
    {
    }

    void OnEnable()
    {
        if (LogText.i != null)
        {
            // 센서 연결 체크 바로 실행 (시간 지연으로 인한 화면표시 수정)
            UiTooltipCloseBtn.i.CheckSensorConnect();
        }

        // Set again on every enable, so the 60 fps target comes back each time the intro returns.
        Application.targetFrameRate = 60;
    }

    void OnDisable()
    {
        timeScreenTouch = -999.0f;
    }

    public void btnShotDown()
    {
        Debug.Log("### UiIntro::btnScreen() : " + state + "     " + Time.realtimeSinceStartup);
        SoundManager.Instance.PlayClickUI();
        UiRoot.ShowUI(UI.PowerOffPopup, false);
    }


    public void btnScreen()
    {
        SoundManager.Instance.PlayClickUI();

        UiRoot.ShowUI(UI.Login, true);
    }
}
