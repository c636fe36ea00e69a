/*
 * Keeps one root object alive across scene loads and switches it between the intro and in-game
 * screens. Awake loads settings, marks the object to survive scene loads and publishes it through
 * the static i. It also records the first landscape display's size and the minimap scale factors
 * relative to 1024x768. While enabled it listens for two loading events: the begin event shows the
 * loading text unless its first argument is true, and the end event hides that text and switches
 * to the in-game screen. SetActive restarts the camera object, then either tears down minimap and
 * stroke UI for the intro or shows the in-game root and hides the intro after a delay.
 */
using UnityEngine;
using BRAVATIA.Event;

public class ProjectUI : MonoBehaviour {
    /// <summary>
    /// Static handle assigned in Awake; a later instance overwrites it.
    /// </summary>
    public static ProjectUI i;

    public enum UI {
        Intro,
        InGame

    }

    public GameObject goCamera;
    public GameObject goIntro;
    public GameObject goInGame;
    public GameObject goLoadingText;
    public GameObject rtScreen;
    public GameObject objIndicator;

    private Texture2D[] arryShotImage;

    private int startIndex = -999;
    private int endIndex = -999;

    // 화면 크기
    public static int screenW = 1024;

    // 화면 크기
    public static int screenH = 768;

    // 미니맵 화면 비율 조정 필요시 
    public static float projectMinimapOffsetW = 1f;

    // 미니맵 화면 비율 조정 필요시 
    public static float projectMinimapOffsetH = 1f;

    void Awake() {
        // Settings are loaded in Awake, so they are in place before this object's OnEnable and
        // Start run.
        VSE_Setting.i.LoadData();

        DontDestroyOnLoad(gameObject);
        i = this;

        // Takes the first display whose width exceeds its height; if none is landscape, the
        // 1024x768 defaults and the 1.0 offsets stay as they are.
        for (int i = 0; i < Display.displays.Length; ++i) {
            if(Display.displays[i].systemWidth > Display.displays[i].systemHeight) {
                screenW = Display.displays[i].systemWidth;
                screenH = Display.displays[i].systemHeight;

                // 미니맵 해상도에 맞게 위치를 조정해 준다.
                projectMinimapOffsetW = (float)screenW / 1024f;
                // For a 1920x1080 display this gives offsets of 1.875 and 1.40625.
                projectMinimapOffsetH = (float)screenH / 768f;
                break;
            }
        }
    }

    // Use this for initialization
    void Start() {
        // The screen always starts on the intro with the in-game root hidden.
        goIntro.SetActive(true);
        goInGame.SetActive(false);
    }

    void OnEnable() {
        RegisterEvent();
    }

    void OnDisable() {
        RemoveEvent();
    }

    void RegisterEvent() {
        // Removing first keeps a handler from being registered twice if RegisterEvent runs again
        // without a matching removal.
        RemoveEvent();
        EventManager.Register(EventEnum.BeginLoadingScene, Event_BeginLoadingScene, false);
        EventManager.Register(EventEnum.EndLoadingSceneStroke, Event_EndLoadingSceneStroke, false);
    }

    void RemoveEvent() {
        EventManager.Remove(EventEnum.BeginLoadingScene, Event_BeginLoadingScene);
        EventManager.Remove(EventEnum.EndLoadingSceneStroke, Event_EndLoadingSceneStroke);
    }

    public void SetIndicator(bool bIsShow) {
        objIndicator.SetActive(bIsShow);
    }

    public void Event_BeginLoadingScene(object[] args) {
        // A missing or empty argument list is treated as not a hole intro, so the loading text is
        // shown; when present, args[0] must be a boxed bool or the cast throws.
        if (args != null && args.Length > 0) {
            bool bIsHoleIntro = (bool)args[0];
            if (bIsHoleIntro)
                return;
        }

        goLoadingText.SetActive(true);
    }

    public void Event_EndLoadingSceneStroke(object[] args) {
        goLoadingText.SetActive(false);
        // The end of loading both hides the loading text and moves to the in-game screen.
        SetActive(UI.InGame);
    }

    public void Event_GoodShot(object[] args) { }

    public void Event_FirstBound(object[] args) {
        if (HWSensor.Instance.nowClubType == Define.ClubTypeZentetix.Putter) {
            return;
        }
    }

    public void Event_EndBallMove(object[] args) {
    }

    void InvokeHideIntro() {
        goIntro.SetActive(false);
    }

    public void SetActive(UI ui) {
        // Cancelling any pending hide first means that switching back to the intro within 0.7
        // seconds keeps the intro visible instead of letting the earlier Invoke hide it.
        CancelInvoke("InvokeHideIntro");
        // Turning the camera object off and then on again re-runs the OnDisable and OnEnable
        // handlers of its components.
        goCamera.SetActive(false);
        goCamera.SetActive(true);

        switch (ui) {
            case UI.Intro: {
                    // Each of these singletons is checked for null because it may not exist when
                    // the intro is shown.
                    if (null != DrivingRangeMiniMap.i) {
                        DrivingRangeMiniMap.i.DestroyVectorLine();
                    }

                    if(UI_Minimap.i != null) {
                        GUIManager.Instance.HideUI<UI_Minimap>();
                    }

                    if (null != StrokeUiObject.i) {
                        StrokeUiObject.i.OffScreenGameUi();
                    }

                    goIntro.SetActive(true);
                    goInGame.SetActive(false);
                    break;
                }

            case UI.InGame: {

                    // The intro stays visible for 0.7 seconds while the in-game root appears on
                    // top, and InvokeHideIntro then turns it off.
                    Invoke("InvokeHideIntro", 0.7f);

                    goInGame.SetActive(true);

                    // Both shot range panels start hidden every time the in-game screen is
                    // entered.
                    UiShotRange.i.SetActive(false);
                    UiShotCarryRange.i.SetActive(false);

                    break;
                }
        }
    }
}
