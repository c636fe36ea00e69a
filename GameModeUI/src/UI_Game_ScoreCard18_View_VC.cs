/*
 * Runs the 18-hole scorecard popup, which hides itself after a real-time timeout. Kiosk instances
 * publish themselves through the static field and start hidden. OnEnable and ShowKioskScoreBoard
 * set the hide deadline, and Update checks it every frame. SetCloseBtn(true) makes Update return
 * early, so while the close button is shown the card neither times out nor reacts to the round
 * ending. When the card times out after the round has ended, it tears down the in-round HUD and
 * opens mode select and the intro, the same steps OnClickOK performs.
 */
using UnityEngine;



public class UI_Game_ScoreCard18_View_VC : UI_Game_ScoreCard
{
    /// <summary>
    /// Assigned only by a kiosk-mode instance in Awake; it stays unset otherwise.
    /// </summary>
    public static UI_Game_ScoreCard18_View_VC i;
    public bool kiosk_ui;

    public GameObject backgroundBG2;
    public GameObject btnOK;
    public GameObject btnClose;

    public GameObject egle_buddi_bogi;
    public GameObject egle_buddi_bogi_jp;

    bool bIsClose; //scorecard close

    float hideTime = -999.0f;
    /// <summary>
    /// Seconds of real time the card stays up before Update hides it.
    /// </summary>
    float hideTimeLength = 15.0f;

    bool isFinish;

    private void Awake()
    {
        // A kiosk card registers itself and disables itself immediately. A non-kiosk card keeps
        // its state but hides the OK button and the second background.
        if (kiosk_ui == true)
        {
            i = this;
            gameObject.SetActive(false);
        }
        else
        {
            btnOK.SetActive(false);
            backgroundBG2.SetActive(false);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    public bool IsShow()
    {
        return gameObject.activeSelf;
    }

    private void OnEnable()
    {
        // realtimeSinceStartup ignores Time.timeScale, so the timeout runs even while the game is
        // paused; enabled at 100.0 s, the card hides once the clock passes 115.0 s.
        var time = Time.realtimeSinceStartup + hideTimeLength;

        hideTime = time;

        // On a Japanese system language the Japanese variant of the score-mark graphic is shown
        // instead of the default one.
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            egle_buddi_bogi.SetActive(false);
            egle_buddi_bogi_jp.SetActive(true);
        }
        else
        {
            egle_buddi_bogi.SetActive(true);
            egle_buddi_bogi_jp.SetActive(false);
        }
    }

    void OnDisable()
    {
    }

    public void OnClickClose()
    {

        // Clearing bIsClose lets Update resume its checks the next time the card is enabled, and
        // shots are allowed again before the card disappears.
        bIsClose = false;
        btnClose.SetActive(bIsClose);

        Ball.SetEnableShot(true);
        gameObject.SetActive(false);
    }

    public void OnClickOK()
    {
        // Ends the session from the card: hides it and the ball, cursor, player and minimap HUD,
        // turns off both shot-range overlays and switches to mode select and the intro screen.
        gameObject.SetActive(false);
        GUIManager.Instance.HideUI<UI_Game_ScoreCard18_View_VC>();
        GUIManager.Instance.HideUI<UI_Ball_Point>();
        GUIManager.Instance.HideUI<UI_Ball_Cursor>();
        GUIManager.Instance.HideUI<UI_PlayerInfo>();
        GUIManager.Instance.HideUI<UI_Minimap>();
        UiShotRange.i.SetActive(false);
        UiShotCarryRange.i.SetActive(false);
        NewUIManager.I.ShowUI(NewUIManager.eUI.ModeSelect);
        ProjectUI.i.SetActive(ProjectUI.UI.Intro);
    }

    public void ShowKioskScoreBoard(bool _isFinish)
    {
        gameObject.SetActive(true);
        isFinish = _isFinish;        
        // SetActive(true) on a card that is already active does not run OnEnable again, so the
        // deadline is re-armed here to give a full 15 s on every call.
        hideTime = Time.realtimeSinceStartup + hideTimeLength;

        // A finished round shows the OK button at once; otherwise it stays hidden until Update
        // sees the round end.
        if (_isFinish == true)
        {
            btnOK.SetActive(true);
            return;
        }

        btnOK.SetActive(false);
    }

    public void SetCloseBtn(bool isShow)
    {
        // While true, Update returns early, which suspends both the timeout and the end-of-round
        // OK check.
        bIsClose = isShow;
        btnClose.SetActive(bIsClose);
    }


    public void HideKioskScoreBoard()
    {
    }

    public void Show(bool bShow)
    {
        if (bShow == true)
            gameObject.SetActive(true);
        else
            gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
       

        // The close-button state takes priority over everything below.
        if (bIsClose == true)
            return;

        // The first frame after the round ends shows OK and hides the close button, which also
        // keeps bIsClose false.
        if (Stroke.instance.bEndRound && btnOK.activeSelf == false)
        {
            btnOK.SetActive(true);
            SetCloseBtn(false);
        }

        // After the timeout the card always hides. The HUD teardown and the return to mode select
        // happen only if the round has ended.
        if (Time.realtimeSinceStartup > hideTime)
        {
            bIsClose = false;
            gameObject.SetActive(false);
            GUIManager.Instance.HideUI<UI_Game_ScoreCard18_View_VC>();

            if (Stroke.instance.bEndRound == true)
            {
                GUIManager.Instance.HideUI<UI_Ball_Point>();
                GUIManager.Instance.HideUI<UI_Ball_Cursor>();
                GUIManager.Instance.HideUI<UI_PlayerInfo>();
                GUIManager.Instance.HideUI<UI_Minimap>();
                UiShotRange.i.SetActive(false);
                UiShotCarryRange.i.SetActive(false);
                NewUIManager.I.ShowUI(NewUIManager.eUI.ModeSelect);
                ProjectUI.i.SetActive(ProjectUI.UI.Intro);
            }
        }
    }

    
}
