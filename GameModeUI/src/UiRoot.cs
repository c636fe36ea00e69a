/*
 * Base class for the project's UI panels and a static switchboard over them. Each subclass
 * instance registers itself in Awake, and ShowUI turns one panel on by its UI value. The virtual
 * SetActive keeps two "now" dictionaries in step with which tracked panels are visible.
 * IsPlayMotion reads one of those dictionaries, and dicNowUiSecretModeMiniMap lists which of the
 * panels pre-keyed in dicOffUiSecretModeMiniMap are open. LogOutClearData and the Intro case of
 * ShowUI pass a virtual call to every registered panel.
 */
using System.Collections.Generic;
using UnityEngine;
using BRAVATIA.Event;

public class UiRoot : MonoBehaviour {
	public enum UI {
		None,

		Mirror,
		Replay,

		Intro,
		Login,

		ModeSelect,
		ModeSelectCourse,
		ModeSelectCourseMultiPlay,
		InGame,

		DR_ClubSetting,
		DR_OptionSetting,

		GA_RangeSelect,
		FT_RangeSelect,

		PuttingSetting,

		ExitPopup,
		PowerOffPopup,

		InputBlock,
		Result,
		Loading,
		Notice,
		NoticePowerOff,
		SecretMode,

		GoHomePopup,
	}

	/// <summary>
	/// Instance field set to this in Awake; subclasses such as UiShotCarryRange declare their own
	/// static i, which hides this one.
	/// </summary>
	public UiRoot i;
	/// <summary>
	/// Every instance appends itself here in Awake; hideAll, LogOutClearData and the Intro reset
	/// walk this list in insertion order.
	/// </summary>
	public static List<UiRoot> listUi = new List<UiRoot>();

	public static Dictionary<UiRoot, GameObject> dicStopMotionUi = new Dictionary<UiRoot, GameObject>();
	/// <summary>
	/// Holds only panels that are keys of dicStopMotionUi and are currently shown through
	/// SetActive(true); SetActive(false) removes them.
	/// </summary>
	public static Dictionary<UiRoot, GameObject> dicNowStopMotionUi = new Dictionary<UiRoot, GameObject>();
	/// <summary>
	/// True only when no stop-motion panel is open; e.g. one tracked panel shown makes Count 1 and
	/// the result false.
	/// </summary>
	public static bool IsPlayMotion()
	{
		if (UiRoot.dicNowStopMotionUi.Count == 0)
			return true;

		return false;
	}

	public static Dictionary<UI, UiRoot> dicNowUiSecretModeMiniMap = new Dictionary<UI, UiRoot>();
	/// <summary>
	/// Keys are fixed here with null values. Awake swaps the null for the panel instance whose ui
	/// matches, and SetActive copies that entry into dicNowUiSecretModeMiniMap while the panel is
	/// shown.
	/// </summary>
	public static Dictionary<UI, UiRoot> dicOffUiSecretModeMiniMap = new Dictionary<UI, UiRoot>()
	{
		{ UI.Intro, null },
		{ UI.DR_ClubSetting, null },
		{ UI.ExitPopup, null },
		{ UI.GA_RangeSelect, null },
		{ UI.FT_RangeSelect, null },
		{ UI.Loading, null },
		{ UI.Login, null },
		{ UI.ModeSelect, null },
		{ UI.ModeSelectCourse, null },
		{ UI.ModeSelectCourseMultiPlay, null },
		{ UI.Notice, null },
		{ UI.DR_OptionSetting, null },
		{ UI.PowerOffPopup, null },
		{ UI.PuttingSetting, null },
		{ UI.Result, null },
	};

	/// <summary>
	/// Defaults to None, which is not a key of dicOffUiSecretModeMiniMap, so a subclass that leaves
	/// it unset before base Awake runs is not tracked there.
	/// </summary>
	protected UI ui;

	public static void LogOutClearData()
	{
		// Calls the virtual hook on each registered panel; the base implementation does nothing.
		for (int i = 0; i < listUi.Count; i++) {
			listUi[i].ClearLogOutData();
		}
	}

	public static void ShowUI( UI ui, bool hideAll=false ) {
		// Uses each panel's virtual SetActive, so panels hidden here are also dropped from the
		// tracking dictionaries.
		if (hideAll) {
			for (int i = 0; i < listUi.Count; i++) {
				listUi[i].SetActive(false);
			}
		}

		// Shown by default; the cases for Replay, Intro, Login, the notices, mode selection and
		// the power-off popup switch it back off.
		UiRemainTimeAndShotCount.i.gameObject.SetActive(true);

		switch ( ui ) {
			case UI.Mirror: {
				// Activates the GameObject directly rather than through SetActive, so the tracking
				// dictionaries are not touched for Mirror and Replay.
				UiInGame.i.gameObject.SetActive(true);
				break;
			}
			case UI.Replay: {
				UiRemainTimeAndShotCount.i.gameObject.SetActive(false);
				UiInGame.i.gameObject.SetActive(true);
				break;
			}

			case UI.Intro: {
				//intro 상태이면 팝업이 닫힘
				EventManager.Notify(EventEnum.ExitHomePopup);

				UiRemainTimeAndShotCount.i.gameObject.SetActive(false);

				ProjectUI.i.SetActive(ProjectUI.UI.Intro);

				// Runs each panel's Init before UiIntro is shown, so the intro opens over reset
				// panels.
				for (int i = 0; i < listUi.Count; i++) {
					listUi[i].Init();
				}

				UiIntro.i.SetActive(true);
				break;
			}

			case UI.Login: {
				UiRemainTimeAndShotCount.i.gameObject.SetActive(false);
				UiLogin.i.SetActive(true);
				break;
			}

			case UI.Notice: {
                UiRemainTimeAndShotCount.i.gameObject.SetActive(false);
				UiNotice.i.SetActive(true);
				break;
			}
			case UI.NoticePowerOff:
			{
				UiRemainTimeAndShotCount.i.gameObject.SetActive(false);
				UiNoticePowerOff.i.SetActive(true);
				break;
			}

			case UI.ModeSelect: {
				UiRemainTimeAndShotCount.i.gameObject.SetActive(false);
				UiModeSelect.i.SetActive(true);
				break;
			}

			case UI.ModeSelectCourse: {
                UiRemainTimeAndShotCount.i.gameObject.SetActive(false);
				UiModeSelectCourse.i.SetActive(true);
				break;
			}

			case UI.ModeSelectCourseMultiPlay: {
                UiRemainTimeAndShotCount.i.gameObject.SetActive(false);
				UiModeSelectCourseMultiPlay.i.SetActive(true);
				break;
			}

			case UI.InGame: {
				UiInGame.i.SetActive(true);
				break;
			}

			case UI.DR_ClubSetting: {
				UiClubSelectDR.i.SetActive(true);
				break;
			}

			case UI.DR_OptionSetting: {
				UiOptionDR.i.SetActive(true);
				break;
			}

			case UI.GA_RangeSelect: {
				UiGreenAttackRangeSelect.i.SetActive(true);
				break;
			}

			case UI.FT_RangeSelect: {
				UiFieldTrainingRangeSelect.i.SetActive(true);
				break;
			}

			case UI.PuttingSetting: {
				UiPuttingSetting.i.SetActive(true);
				break;
			}

			case UI.ExitPopup: {
				UiExitPopup.i.SetActive(true);
				break;
			}

			case UI.PowerOffPopup: {
                UiRemainTimeAndShotCount.i.gameObject.SetActive(false);
				UiPowerOffPopup.i.SetActive(true);
				break;
			}

			case UI.Result: {
				UiResult.i.SetActive(true);
				break;
			}

			case UI.Loading: {
				UiLoding.i.SetActive(true);
				break;
			}
			case UI.GoHomePopup:
			{
				UiGoHomePopup.i.SetActive(true);
				break;
			}
			// Reached by None, InputBlock and SecretMode, which have no case here; nothing is
			// shown apart from UiRemainTimeAndShotCount.
			default: {
				Debug.LogError("Error...  ShowUI() : " + ui.ToString());
				break;
			}
		}
	}

	protected virtual void Awake() {
		i = this;

		listUi.Add( this );

		// Remove then Add replaces the null placeholder; a second panel with the same ui
		// overwrites the first.
		if (dicOffUiSecretModeMiniMap.ContainsKey(ui)) {
			dicOffUiSecretModeMiniMap.Remove(ui);
			dicOffUiSecretModeMiniMap.Add(ui, this);
		}
	}

	protected virtual void Start() {

	}

	public virtual void Init() {}

	public virtual void SetActive( bool active ) {
		this.gameObject.SetActive( active );

        if (active)
        {
            // The ContainsKey guards keep Add from throwing when a panel that is already shown is
            // shown again.
            if (dicStopMotionUi.ContainsKey(this) && !dicNowStopMotionUi.ContainsKey(this))
                dicNowStopMotionUi.Add(this, this.gameObject);

            if (dicOffUiSecretModeMiniMap.ContainsKey(ui) && !dicNowUiSecretModeMiniMap.ContainsKey(ui))
            {
                dicNowUiSecretModeMiniMap.Add(ui, this);
            }
        }
        else {
            // Hiding a panel that was never recorded is skipped by the guard.
            if (dicNowStopMotionUi.ContainsKey(this))
                dicNowStopMotionUi.Remove(this);

            if (dicNowUiSecretModeMiniMap.ContainsKey(ui))
            {
                dicNowUiSecretModeMiniMap.Remove(ui);
            }
        }
	}

	public virtual void ClearLogOutData() { }
	
	/// <summary>
	/// Hides go unless it is null or named "InGame", plays the click sound, and opens ExitPopup on
	/// top without hiding other panels.
	/// </summary>
	public virtual void btnHome( GameObject go ) {
		if (null != go && go.name != "InGame") {
			go.SetActive( false );
		}

		SoundManager.Instance.PlayClickUI();
		ShowUI( UI.ExitPopup );
	}
}
