/*
 * Login screen driven by the eloginState field. btnLogIn hides the button, shows a message, opens
 * the browser login through SubscriptionManager and sets Wait. Update polls the state each frame
 * and handles Success, Fail and Error once each by first moving to End. Success resets user data
 * and opens mode select after 0.5 s; Fail restores the button and opens strShopURL; Error only
 * restores the button. If the app regains focus while still in Wait, a 2-second check returns the
 * screen to None so the user can retry.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;

// 로그인 화면
public class NewUILogin : MonoBehaviour
{
    protected static NewUILogin instance;

    public enum eLoginState
    {
        eLoginState_None,
        eLoginState_Wait,
        eLoginState_Success,
        eLoginState_Fail,
        eLoginState_Error,
        eLoginState_End
    }

    public eLoginState eloginState = eLoginState.eLoginState_None;

    // singleton
    public static NewUILogin I
    {
        get { return GetInstance(); }
    }

    /// <summary>
    /// Opened in the system browser when the login state becomes Fail.
    /// </summary>
    public string strShopURL = "https://evsato.com/";
    public GameObject objLoginBtn;
    public UILabel lbMSG;

    protected static NewUILogin GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(NewUILogin)) as NewUILogin;

            if (instance == null)
            {
                instance = new GameObject(typeof(NewUILogin).Name).AddComponent<NewUILogin>();
            }
        }

        return instance;
    }

    private void Awake()
    {
        NewUIManager.I.ui = NewUIManager.eUI.Login;
        NewUIManager.I.AddUIDic(NewUIManager.eUI.Login, this.gameObject);
        eloginState = eLoginState.eLoginState_None;
    }

    private void OnEnable()
    {
        // Each time the screen is shown, it returns to the button-visible, message-hidden state.
        objLoginBtn.SetActive(true);
        lbMSG.gameObject.SetActive(false);
    }

    private void Start()
    {
        // Hidden in Start, after Awake has registered it, until something shows Login.
        NewUIManager.I.UISetActive(NewUIManager.eUI.Login, false);
        eloginState = eLoginState.eLoginState_None;
    }

    private void Update()
    {
        if (eloginState == eLoginState.eLoginState_Success)
        {
            // Moving to End first makes each outcome run only once, whatever frame it is set in.
            eloginState = eLoginState.eLoginState_End;

            InitAfterLogin();

            // Cancelling first leaves at most one pending mode select call.
            this.CancelInvoke("InvokeModeSelect");
            this.Invoke("InvokeModeSelect", 0.5f);
        }
        else if (eloginState == eLoginState.eLoginState_Fail)
        {
            eloginState = eLoginState.eLoginState_End;

            // onff
            objLoginBtn.SetActive(true);
            lbMSG.gameObject.SetActive(false);

            // GoURL
            Application.OpenURL(strShopURL);
        }
        else if (eloginState == eLoginState.eLoginState_Error)
        {
            eloginState = eLoginState.eLoginState_End;

            // onff
            objLoginBtn.SetActive(true);
            lbMSG.gameObject.SetActive(false);
        }
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus && eloginState == eLoginState.eLoginState_Wait)
        {
            // Each focus regain while waiting starts another check; later ones find the state
            // already changed and do nothing.
            StartCoroutine(CheckLoginCanceledRoutine());
        }
    }

    private IEnumerator CheckLoginCanceledRoutine()
    {
        yield return new WaitForSeconds(2.0f);

        // Any outcome set within the 2 s leaves the state out of Wait, so this reset is skipped.
        if (eloginState == eLoginState.eLoginState_Wait)
        {
            Debug.LogWarning("DEV LOGIN: 유저가 브라우저를 닫고 복귀했습니다. 버튼을 다시 활성화합니다.");

            eloginState = eLoginState.eLoginState_None;
            objLoginBtn.SetActive(true);
            lbMSG.gameObject.SetActive(false);
        }
    }

    public void btnShotDown()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        NewUIManager.I.UISetActive(NewUIManager.eUI.PowerOffPopup, true);
    }

    public void btnLogIn()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        // onff
        objLoginBtn.SetActive(false);
        lbMSG.gameObject.SetActive(true);

        SubscriptionManager.I.OpenShopifyLoginBrowser();  // 로그인 방식 변경에 따른 기존 소스 교체 (ver. 0.20.12.0)

        // Wait is what lets the focus check detect that the browser was closed without a result.
        eloginState = eLoginState.eLoginState_Wait;
    }

    public void InitAfterLogin()
    {
        // 로그인 완료시 Login 화면에서 User데이터 받도록. 각 Mode별 UI initialize 되기 전에. 주말 선물상자 표시 이슈
        UserDataModel.i.Reset();
    }

    void InvokeModeSelect()
    {
        NewUIManager.I.ShowUI(NewUIManager.eUI.ModeSelect, true);
    }
}
