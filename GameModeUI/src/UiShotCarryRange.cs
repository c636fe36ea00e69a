/*
 * Carry label panel that appears after a shot's first bounce in the four modes listed in
 * SetActive, showing carry distance and apex height in the user's units. It listens for unit
 * changes, secret-mode changes and first-bounce events. It keeps the last raw values so a unit
 * change can redraw the text without a new shot.
 */
using UnityEngine;

using BRAVATIA.Event;

/// <summary> 캐리거리 UI </summary>
//캐리 거리 UI는 시타모드 일때 표시합니다.
public class UiShotCarryRange : UiRoot {
	public static UiShotCarryRange i;

	public UILabel lblText;

	private string meter_yard = "yd";
	private string meter_fit = "ft";

	/// <summary>
	/// -999 marks that no shot has been shown yet; Event_MeterYardChange redraws only when either
	/// value is above 0.
	/// </summary>
	float oldRange = -999f;
	float oldApex = -999f;
	
	string str_shotCarryRange = "캐리";
	
	/// <summary>
	/// Replaces UiRoot.Awake without calling it, so this panel is not added to listUi and is not
	/// reached by ShowUI's hideAll, LogOutClearData or the Intro Init reset.
	/// </summary>
	protected override void Awake() {
		i = this;

		SetActive( false );

		// Each Remove before Register keeps one handler per event.
		EventManager.Remove( EventEnum.MeterYardChange, new ObjectCallback( Event_MeterYardChange ) );
		EventManager.Register( EventEnum.MeterYardChange, new ObjectCallback( Event_MeterYardChange ), false );

		EventManager.Remove( EventEnum.ChangeSecretMode, new ObjectCallback( Event_ChangeSecretMode ) );
		EventManager.Register( EventEnum.ChangeSecretMode, new ObjectCallback( Event_ChangeSecretMode ), false );

		EventManager.Remove( EventEnum.FirstBound, new ObjectCallback( Event_FirstBound ) );
		EventManager.Register( EventEnum.FirstBound, new ObjectCallback( Event_FirstBound ), false );

        str_shotCarryRange = TermModel.GetTermFromKey("VC_PRJ_CARRY");
        if (SystemLanguage.English == Application.systemLanguage)
        {
            GUIManager.Instance.ChangeAllFont(lblText.gameObject, "Fonts/Roboto/Roboto-Medium");
        }
    }

    void OnDestroy() {
		EventManager.Remove( EventEnum.MeterYardChange, new ObjectCallback( Event_MeterYardChange ) );
		EventManager.Remove( EventEnum.ChangeSecretMode, new ObjectCallback( Event_ChangeSecretMode ) );
		EventManager.Remove( EventEnum.FirstBound, new ObjectCallback( Event_FirstBound ) );
	}

	void OnEnable() {
		SetMeterYard();
	}
	
	public void Event_MeterYardChange( object[] args ) {
		SetMeterYard();

		if (false == gameObject.activeSelf) {
			return;
		}
		
		if (0 < oldRange || 0 < oldApex) {
			SetRange( oldRange, oldApex );
		}
	}

	public void Event_ChangeSecretMode( object[] args ) {
		SetActive( false );
	}

	public void Event_FirstBound( object[] args ) {
		SetActive( true );
	}

	void SetMeterYard() {
		meter_yard = UtilUnit.GetRangeUnit();
		meter_fit = UtilUnit.GetHeightUnit();
	}

	public override void SetActive( bool show ) {
		//캐리와 apex는 시타모드일 때만 쓰인다.
		if ( show ) {
			// A show request outside the four listed modes is ignored and leaves the panel as it
			// was; this override does not update UiRoot's tracking dictionaries.
			if ( NewUIModeSelect.I.mode == NewUIModeSelect.MODE.DravingRange
				|| NewUIModeSelect.I.mode == NewUIModeSelect.MODE.GreenAttack
				|| NewUIModeSelect.I.mode == NewUIModeSelect.MODE.Putting
				|| NewUIModeSelect.I.mode == NewUIModeSelect.MODE.FieldTraining) {
				gameObject.SetActive(true);
			}
		} else {
			gameObject.SetActive( show );
		}
	}

	/// <summary>
	/// Keeps the raw values for unit redraws, converts them through UtilUnit and formats each to
	/// one decimal. E.g. a converted carry of 152.34 and an apex of 30.0, with units "yd" and "ft",
	/// yield the carry term followed by "152.3 yd / Apex 30.0ft".
	/// </summary>
	public void SetRange( float range, float apex ) {
		oldRange = range;
		oldApex = apex;

		float _range = UtilUnit.GetRangeUI( range );
		float _apex = UtilUnit.GetFeetHeight( apex );

		string t = str_shotCarryRange + " " + string.Format( "{0:0.0}", _range ) + " " + meter_yard + " / Apex " + string.Format( "{0:0.0}", _apex ) + meter_fit;

		lblText.text = t;
	}
}
