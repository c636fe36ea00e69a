/*
 * Course picker for a given hole count. Open loads the course count and shows the current course,
 * and the prev/next buttons cycle through courses with wrap-around. btnStart hands the chosen
 * course and the player list to GameDataModel to begin multiplayer play.
 */
using UnityEngine;

public class UiSelectCourseTest : MonoBehaviour {
	public static UiSelectCourseTest i;

	public UILabel lblCCName;
	public UITexture texCCImage;

	private int holeCount = -1;
	private	int ccIndex = -1;
	private	int ccCount = -1;

	void Awake() {
		i = this;
	}

	void Start() {
		gameObject.SetActive( false );
	}
	
	private void SetCCInfo() {
		GameModeUI.CourseData cc = GameDataModel.i.GetCourseData( holeCount, ccIndex );

		lblCCName.text = cc.text;
		texCCImage.mainTexture = cc.ccTexture;
	}

	public void Open( int _holeCount ) {
		ccCount = GameDataModel.i.GetCourseCount( _holeCount );
		// The index resets to 0 only when the hole count changes, so reopening with the same count
		// keeps the last course.
		if ( holeCount != _holeCount ) {
			holeCount = _holeCount;
			ccIndex = 0;
		}

		SetCCInfo();

		gameObject.SetActive( true );
	}
	
	public void btnBack() {
		gameObject.SetActive( false );
	}

	public void btnStart() {
		ProjectUI.i.SetActive( ProjectUI.UI.Intro );
		GameDataModel.i.SelectModeCourseAll( ccIndex, holeCount );
		GameDataModel.i.SetPlayerData( UI_PlayerSetting_VC.i.playerDataList );
		GameDataModel.i.OnClickNextButtonMultiPlay();

		gameObject.SetActive( false );
	}

	public void btnPrevCC() {
		ccIndex--;
		if ( ccIndex < 0 ) {
			// Wraps to the last course; with ccCount 3, index 0 becomes 2.
			ccIndex = ccCount - 1;
		}

		SetCCInfo();
	}

	public void btnNextCC() {
		ccIndex++;
		if ( ccIndex >= ccCount ) {
			ccIndex = 0;
		}

		SetCCInfo();
	}
}
