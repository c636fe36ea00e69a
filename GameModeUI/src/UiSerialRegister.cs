/*
 * Registration panel for a serial number and a four-part license key. When the values saved in
 * PlayerPrefs pass the length checks, Start requests a token refresh from VCHttp at once, and the
 * Confirm button sends the typed values the same way. The RefreshToken event reports the outcome,
 * and pushConfirmButtonRefreshToken decides whether that outcome saves the typed values or shows
 * the check-serial popup. While the panel is shown, a repeating invoke keeps the Windows on-screen
 * keyboard open, and the closing paths stop it through DestroyKeyboard.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Debug = UnityEngine.Debug;

public class UiSerialRegister : MonoBehaviour {
	public static UiSerialRegister i;
    /// <summary>
    /// Mirrors whether the panel is enabled; OnEnable sets it and OnDisable clears it.
    /// </summary>
    public static bool isShow = false;

	public UILabel lblSerialNumber;
	public UIInput inputSerialNumber;
	public UILabel lblLicenseKey1;
	public UIInput inputLicenseKey1;
	public UILabel lblLicenseKey2;
	public UIInput inputLicenseKey2;
	public UILabel lblLicenseKey3;
	public UIInput inputLicenseKey3;
	public UILabel lblLicenseKey4;
	public UIInput inputLicenseKey4;

	public UIButton btnBack;
	public UIButton btnConfirm;

	public GameObject goCheckSerial;
	public GameObject goEnterSerial;
	public GameObject goQuestionInfo;
	
	/// <summary> 시리얼번호 길이 체크 </summary>
	private const int minCountSerialNumber = 3;
	/// <summary> 확인 버튼 활성화 조건 </summary>
	private const int minCountLicenseKey = minCountLicenseKeyOneColumn*4;
	/// <summary> 확인 버튼 활성화 조건(입력칸 별 체크) </summary>
	private const int minCountLicenseKeyOneColumn = 3;

	/// <summary>
	/// Serial number as last loaded or saved; LoadRegistData clears it to empty when the stored
	/// data fails the checks.
	/// </summary>
	public string strSerialNumber = "";
	public string strLicenseKey = "";

	/// <summary>
	/// The four license key parts, stored in PlayerPrefs as LicenseKey0 to LicenseKey3 and shown in
	/// lblLicenseKey1 to lblLicenseKey4.
	/// </summary>
	public string[] arrLicenseKey = { "", "", "", "" };
	
	/// <summary>
	/// Set only by OnBtnConfirm, so the automatic refresh from Start neither saves data nor shows
	/// goCheckSerial; Event_RefreshToken clears it.
	/// </summary>
	private bool pushConfirmButtonRefreshToken = false;

	/// <summary>
	/// Starting at -999 lets the first Confirm pass the 3-second throttle, since
	/// realtimeSinceStartup minus -999 is at least 999.
	/// </summary>
	private float confirmTime = -999f;

	void Awake() {
		i = this;
	}

	void OnEnable() {
		isShow = true;
	}

    void OnDisable()
    {
        isShow = false;
    }

    /// <summary>
    /// Handle of the keyboard process started here; it is null until the first launch and again
    /// after DestroyKeyboard.
    /// </summary>
    Process p = null;
	void InvokeScreenKeyboard() {
        // Launches osk.exe only when none started from here is running. The 0.5-second repeat
        // therefore reopens the keyboard if the user closes it, rather than stacking copies. After
        // a launch, the layout named by LANG_EN_US is loaded and activated.
        if (null == p || p.HasExited)
        {
            p = System.Diagnostics.Process.Start("osk.exe");
            if (null != p) LoadKeyboardLayout(LANG_EN_US, KLF_ACTIVATE);
        }
    }

    void DestroyKeyboard()
    {
        // The repeating invoke is cancelled first so it cannot relaunch the keyboard right after
        // the kill.
        CancelInvoke( "InvokeScreenKeyboard" );
		
        if (null != p && !p.HasExited)
            p.Kill();
        p = null;
    }

    public UILabel test;
    #region keyboard
    [DllImport("USER32.DLL")]
    public static extern long LoadKeyboardLayout(string pwszKLID, uint Flags);
    private const uint KLF_ACTIVATE = 1;
    private const int KL_NAMELENGTH = 9;
    private const string LANG_EN_US = "00000409";
    private const string LANG_HE_IL = "00000449";
    private const int HLK_NEXT = 1;

    #endregion

    void Start() {
		// Removing before registering keeps the handler from being registered twice.
		BRAVATIA.Event.EventManager.Remove( BRAVATIA.Event.EventEnum.RefreshToken, new BRAVATIA.Event.ObjectCallback( Event_RefreshToken ) );
		BRAVATIA.Event.EventManager.Register( BRAVATIA.Event.EventEnum.RefreshToken, new BRAVATIA.Event.ObjectCallback( Event_RefreshToken ), false );

		transform.localPosition = Vector3.zero;
		
		if ( true == LoadRegistData() ) {
			//버튼을 클릭해서 시리얼 등록하는게 아니면 바로 토큰을 얻어옴
			VCHttp.i.ReqRefreshToken( strSerialNumber, strLicenseKey );
		}

		// Hides the panel; a refresh request sent above still reports back through
		// Event_RefreshToken.
		Show( false );
	}

	/// <summary>
	/// Expects args[0] to be a bool success flag; a null or empty array is logged and ignored.
	/// </summary>
	public void Event_RefreshToken( object[] args ) {
		transform.localPosition = Vector3.zero;
		if ( null == args || args.Length < 1 ) {
			Debug.LogError("Error..  Event_RefreshToken() if (null == args || args.Length < 1)...");
			return;
		}
		
		// On success the panel closes whether the request came from Start or from Confirm, but
		// only a Confirm-started request saves the label values first. On failure, only a
		// Confirm-started request shows goCheckSerial.
		if ( (bool)args[ 0 ] == true ) {
			if ( true == pushConfirmButtonRefreshToken ) {
				pushConfirmButtonRefreshToken = false;
				SaveRegistData();
			}
			OnBtnBack();
		} else {
			if ( true == pushConfirmButtonRefreshToken ) {
				pushConfirmButtonRefreshToken = false;
				goCheckSerial.SetActive( true );
			}
		}
	}

	public void Show( bool bShow ) {
		gameObject.SetActive( bShow );
        // Cancelling before InvokeRepeating keeps a single keyboard loop, which first fires after
        // 0.1 s and then every 0.5 s.
        if (bShow) {
            CancelInvoke( "InvokeScreenKeyboard" );
			InvokeRepeating( "InvokeScreenKeyboard", 0.1f, 0.5f );
			// Refills the inputs from PlayerPrefs, or blanks them when the stored data is
			// incomplete.
			LoadRegistData();
		}
	}
	
	private bool LoadRegistData() {
		// Keys absent from PlayerPrefs leave the field's current value in place.
		if (PlayerPrefs.HasKey("SerialNumber")) {
			strSerialNumber = PlayerPrefs.GetString("SerialNumber");
		}
		if (PlayerPrefs.HasKey("LicenseKey0")) {
			arrLicenseKey[0] = PlayerPrefs.GetString("LicenseKey0");
		}
		if (PlayerPrefs.HasKey("LicenseKey1")) {
			arrLicenseKey[1] = PlayerPrefs.GetString("LicenseKey1");
		}
		if (PlayerPrefs.HasKey("LicenseKey2")) {
			arrLicenseKey[2] = PlayerPrefs.GetString("LicenseKey2");
		}
		if (PlayerPrefs.HasKey("LicenseKey3")) {
			arrLicenseKey[3] = PlayerPrefs.GetString("LicenseKey3");
		}

		// Valid only when the serial has at least 3 characters and each key part has at least 3.
		// E.g. parts "AAAA", "BBBB", "CCCC" and "DDDD" pass and join into the 16-character
		// strLicenseKey "AAAABBBBCCCCDDDD".
		if ( strSerialNumber.Length >= minCountSerialNumber &&
			arrLicenseKey[0].Length >= minCountLicenseKeyOneColumn &&
			arrLicenseKey[1].Length >= minCountLicenseKeyOneColumn &&
			arrLicenseKey[2].Length >= minCountLicenseKeyOneColumn &&
			arrLicenseKey[3].Length >= minCountLicenseKeyOneColumn ) {

			strLicenseKey = arrLicenseKey[0] + arrLicenseKey[1] + arrLicenseKey[2] + arrLicenseKey[3];

			inputSerialNumber.value = lblSerialNumber.text = strSerialNumber;
			inputLicenseKey1.value = lblLicenseKey1.text = arrLicenseKey[0];
			inputLicenseKey2.value = lblLicenseKey2.text = arrLicenseKey[1];
			inputLicenseKey3.value = lblLicenseKey3.text = arrLicenseKey[2];
			inputLicenseKey4.value = lblLicenseKey4.text = arrLicenseKey[3];
			return true;
		}

		// Any failed check blanks every field, label and input, so partial data is not kept.
		strSerialNumber = strLicenseKey = "";

		inputSerialNumber.value = lblSerialNumber.text =  "";
		inputLicenseKey1.value = lblLicenseKey1.text = arrLicenseKey[0] = "";
		inputLicenseKey2.value = lblLicenseKey2.text = arrLicenseKey[1] = "";
		inputLicenseKey3.value = lblLicenseKey3.text = arrLicenseKey[2] = "";
		inputLicenseKey4.value = lblLicenseKey4.text = arrLicenseKey[3] = "";
		return false;
	}

	public bool SaveRegistData() {
		// Reads the labels, which the OnInputChange handlers copy from the inputs; the first short
		// field logs and returns false before anything is written.
		if ( lblSerialNumber.text.Length < minCountSerialNumber ) {
			Debug.LogError("Error.. lblSerialNumber : " + lblSerialNumber.text); return false;
		}
		if ( lblLicenseKey1.text.Length < minCountLicenseKeyOneColumn ) {
			Debug.LogError("Error.. lblLicenseKey1 : " + lblLicenseKey1.text); return false;
		}
		if ( lblLicenseKey2.text.Length < minCountLicenseKeyOneColumn ) {
			Debug.LogError("Error.. lblLicenseKey2 : " + lblLicenseKey2.text); return false;
		}
		if ( lblLicenseKey3.text.Length < minCountLicenseKeyOneColumn ) {
			Debug.LogError("Error.. lblLicenseKey3 : " + lblLicenseKey3.text); return false;
		}
		if ( lblLicenseKey4.text.Length < minCountLicenseKeyOneColumn ) {
			Debug.LogError("Error.. lblLicenseKey4 : " + lblLicenseKey4.text); return false;
		}

		strSerialNumber = lblSerialNumber.text;
		arrLicenseKey[0] = lblLicenseKey1.text;
		arrLicenseKey[1] = lblLicenseKey2.text;
		arrLicenseKey[2] = lblLicenseKey3.text;
		arrLicenseKey[3] = lblLicenseKey4.text;

		PlayerPrefs.SetString("SerialNumber", strSerialNumber);
		PlayerPrefs.SetString("LicenseKey0", arrLicenseKey[0]);
		PlayerPrefs.SetString("LicenseKey1", arrLicenseKey[1]);
		PlayerPrefs.SetString("LicenseKey2", arrLicenseKey[2]);
		PlayerPrefs.SetString("LicenseKey3", arrLicenseKey[3]);

		return true;
	}

	private bool CheckEnableConfirmButton() {
		// Checks every field without stopping early, and logs once when any of the five is too
		// short.
		bool b = true;
		if ( lblSerialNumber.text.Length < minCountSerialNumber ) { b = false; }
		if ( lblLicenseKey1.text.Length < minCountLicenseKeyOneColumn ) { b = false; }
		if ( lblLicenseKey2.text.Length < minCountLicenseKeyOneColumn ) { b = false; }
		if ( lblLicenseKey3.text.Length < minCountLicenseKeyOneColumn ) { b = false; }
		if ( lblLicenseKey4.text.Length < minCountLicenseKeyOneColumn ) { b = false; }

		if ( false == b ) {
			Debug.LogError( " Confirm Button : " + b );
		}
		return b;
	}

	public void OnBtnBack() {
		Debug.Log("UiSerialRegister::BtnClickBack()");

        // The keyboard is stopped before deactivation so osk.exe does not stay open after the
        // panel closes.
        DestroyKeyboard();
        gameObject.SetActive( false );
	}
	
	public void OnBtnQuestion() {
		Debug.Log("UiSerialRegister::BtnClickQuestion()");

		// Stops the keyboard while the info popup is shown; OnBtnQuestionInfo restarts the loop
		// after 0.01 s.
		DestroyKeyboard();
		goQuestionInfo.SetActive( true );
	}

	public void OnBtnConfirm() {
		// Ignores presses within 3 seconds of the last one; e.g. with presses at 10.0 s and 12.5
		// s, the second is ignored. The time is recorded before validation, so a press that fails
		// validation also starts the 3-second wait.
		if ( Time.realtimeSinceStartup - confirmTime < 3f ) {
			return;
		}
		confirmTime = Time.realtimeSinceStartup;

		// Input that is too short shows the goEnterSerial popup instead of sending a request.
		if ( false == CheckEnableConfirmButton() ) {
			goEnterSerial.SetActive( true );
			return;
		}

		Debug.Log("UiSerialRegister::BtnClickConfirm()");

		pushConfirmButtonRefreshToken = true;
		// The license key is sent as the four label texts joined with no separator.
		VCHttp.i.ReqRefreshToken( lblSerialNumber.text, lblLicenseKey1.text + lblLicenseKey2.text + lblLicenseKey3.text + lblLicenseKey4.text );
	}

	public void OnBtnCheckSerial() {
		goCheckSerial.SetActive( false );
	}

	public void OnBtnEnterSerial() {
		goEnterSerial.SetActive( false );
	}

	public void OnBtnQuestionInfo() {
		goQuestionInfo.SetActive( false );
        CancelInvoke( "InvokeScreenKeyboard" );
        InvokeRepeating( "InvokeScreenKeyboard", 0.01f, 0.5f );
	}

	public void OnInputChange_Serial() {
		// Strips NGUI symbols from the typed text, copies it to the label that Confirm and
		// SaveRegistData read, and keeps the input's defaultText equal to it. The three key
		// handlers below do the same for their own fields.
		string keyBoardInputString = NGUIText.StripSymbols(inputSerialNumber.value);
		Debug.Log("### serial input 1 : " + keyBoardInputString);
		lblSerialNumber.text = keyBoardInputString;
		if ( keyBoardInputString != inputSerialNumber.defaultText ) {
			inputSerialNumber.defaultText = keyBoardInputString;
		}
		Debug.Log("### serial label : " + lblSerialNumber.text);
	}

	public void OnInputChange_LicenseKey1() {
		string keyBoardInputString = NGUIText.StripSymbols(inputLicenseKey1.value);
		Debug.Log("### LicenseKey 2 input length : " + keyBoardInputString.Length );
		lblLicenseKey1.text = keyBoardInputString;
		if ( keyBoardInputString != inputLicenseKey1.defaultText ) {
			inputLicenseKey1.defaultText = keyBoardInputString;
		}
		Debug.Log("### LicenseKey 2 label length : " + lblLicenseKey1.text.Length );
	}

	public void OnInputChange_LicenseKey2() {
		string keyBoardInputString = NGUIText.StripSymbols(inputLicenseKey2.value);
		Debug.Log("### LicenseKey 2 input length : " + keyBoardInputString.Length );
		lblLicenseKey2.text = keyBoardInputString;
		if ( keyBoardInputString != inputLicenseKey2.defaultText ) {
			inputLicenseKey2.defaultText = keyBoardInputString;
		}
		Debug.Log("### LicenseKey 2 label length : " + lblLicenseKey2.text.Length );
	}

	public void OnInputChange_LicenseKey3() {
		string keyBoardInputString = NGUIText.StripSymbols(inputLicenseKey3.value);
		Debug.Log("### LicenseKey 3 input length : " + keyBoardInputString.Length );
		lblLicenseKey3.text = keyBoardInputString;
		if ( keyBoardInputString != inputLicenseKey3.defaultText ) {
			inputLicenseKey3.defaultText = keyBoardInputString;
		}
		Debug.Log("### LicenseKey 3 label length : " + lblLicenseKey3.text.Length );
	}

	public void OnInputChange_LicenseKey4() {
		string keyBoardInputString = NGUIText.StripSymbols(inputLicenseKey4.value);
		Debug.Log("### LicenseKey 4 input length : " + keyBoardInputString.Length );
		lblLicenseKey4.text = keyBoardInputString;
		if ( keyBoardInputString != inputLicenseKey4.defaultText ) {
			inputLicenseKey4.defaultText = keyBoardInputString;
		}
		Debug.Log("### LicenseKey 4 label length : " + lblLicenseKey4.text.Length );
	}
}
