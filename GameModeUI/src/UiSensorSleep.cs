/*
 * Popup shown when the BeginSensorSleep event fires. Its OK button becomes clickable after 6
 * seconds. Pressing OK restarts the sensor, swaps to a spinning wait view and hides the popup 6
 * seconds later.
 */
using UnityEngine;

public class UiSensorSleep : MonoBehaviour {
	public static UiSensorSleep i;

	public Transform tSleep;
	public Transform tRestartWait;
	
	public UILabel lblSleep;
	public UILabel lblOK;
	public UILabel lblWaitRestart;
	public UISprite sprWaitRestart;
	public UIButton btn_OK;

	string[] arr_str_sleep = {
		"센서대기모드 상태입니다.\n연습을 진행하시겠습니까?",
		"확인",
		"잠시만 기다려 주십시오.",
	};

	void Start() {
		i = this;

		// Replaces the built-in Korean defaults with localized terms before filling the labels.
		arr_str_sleep[0] = TermModel.GetTermFromKey("VC_PRJ_SENSOR_SLEEP_WAKEUP");
		arr_str_sleep[1] = TermModel.GetTermFromKey("VC_BTN_CONFIRM");
		arr_str_sleep[2] = TermModel.GetTermFromKey("VC_PRJ_SENSOR_SLEEP_WAIT");

		lblSleep.text = arr_str_sleep[0];
		lblOK.text = arr_str_sleep[1];
		lblWaitRestart.text = arr_str_sleep[2];

		gameObject.SetActive( false );
		// The sensor's sleep timer tells when it has gone to sleep.
		BRAVATIA.Event.EventManager.Register( BRAVATIA.Event.EventEnum.BeginSensorSleep, Event_BeginSensorSleep );
	}

	void OnDestroy() {
		BRAVATIA.Event.EventManager.Remove( BRAVATIA.Event.EventEnum.BeginSensorSleep, Event_BeginSensorSleep );
	}

	void Event_BeginSensorSleep( params object[] args ) {
		Show();
	}

	void OnDisable() {
		// Cancels a pending Hide when the popup closes early; Invoke names are strings, so
		// renaming Hide or InvokeEnableButton breaks these calls without a compile error.
		CancelInvoke( "Hide" );
	}

	public void Show() {
		btn_OK.enabled = false;
		// InvokeEnableButton re-enables OK after 6 seconds.
		Invoke( "InvokeEnableButton", 6f );

		i.gameObject.SetActive( true );
		tSleep.gameObject.SetActive( true );
		// The restart-wait view is toggled through its parent, which is the node btnOK later
		// shows.
		tRestartWait.parent.gameObject.SetActive( false );
	}
    public void InvokeEnableButton() {
		btn_OK.enabled = true;
	}

	public void Hide() {
		i.gameObject.SetActive( false );
	}

	public void btnOK() {
		btn_OK.enabled = false;
		Invoke( "Hide", 6f );

		HWSensor.Instance.ReStartSensor();
		tSleep.gameObject.SetActive( false );
		tRestartWait.parent.gameObject.SetActive( true );
	}

    void Update() {
        Vector3 eulerAngle = tRestartWait.eulerAngles;
        // Spins the wait icon at 200 degrees per second about z; at 60 fps that is about 3.3
        // degrees per frame.
        eulerAngle.z += Time.deltaTime * 200.0f;
        tRestartWait.eulerAngles = eulerAngle;
    }
}
