/*
 * Intro screen that registers itself with NewUIManager. On every enable it initializes the sensor
 * system, sets the frame rate target to 60, and opens the device-connect panel if no device is
 * connected. The screen button moves on to login only while a device is connected. The power
 * button opens the power-off popup.
 */
using UnityEngine;

// 인트로 화면
public class NewUIIntro : MonoBehaviour

{
    protected static NewUIIntro instance;

    /**
     * @brief Singleton
     */
    public static NewUIIntro I
    {
        get
        {
            return GetInstance();
        }
    }

    protected static NewUIIntro GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(NewUIIntro)) as NewUIIntro;

            if (instance == null)
            {
                instance = new GameObject(typeof(NewUIIntro).Name).AddComponent<NewUIIntro>();
            }
        }

        return instance;
    }

    private void Awake()
    {
        NewUIManager.I.ui = NewUIManager.eUI.Intro;
        NewUIManager.I.AddUIDic(NewUIManager.eUI.Intro, this.gameObject);
    }

    private void Start()
    {
    }

    private void OnEnable()
    {
        // Checks LogText.i before calling UiTooltipCloseBtn.i.
        if (LogText.i != null) UiTooltipCloseBtn.i.CheckSensorConnect();

        VSEBLEManager.I.InitializeSystem();
        // Set on every enable, so leaving and returning to the intro resets the target to 60.
        Application.targetFrameRate = 60;

        if (VSEBLEManager.I.IsConnected == false)
        {
            NewUIManager.I.ShowUI(NewUIManager.eUI.DeviceConnect, false);
        }
    }

    private void OnDisable()
    {
    }

    public void btnShotDown()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        NewUIManager.I.UISetActive(NewUIManager.eUI.PowerOffPopup, true);
    }

    public void btnScreen()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        // Without a connection the click only plays the sound.
        if (VSEBLEManager.I.IsConnected == false) return;
        NewUIManager.I.ShowUI(NewUIManager.eUI.Login, true);
    }
}
