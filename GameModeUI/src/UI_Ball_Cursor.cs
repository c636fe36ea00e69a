/*
 * Every frame this pins a flashing marker to the ball's 2D UI position, widening the screen width
 * by the projector side shift.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BRAVATIA.Event;

public class UI_Ball_Cursor : IGUI {
	[SerializeField]
	private Transform target;

	private void OnEnable() {
		ShowUI (false);
		StartCoroutine (FlickerUI ());
	}

	private void LateUpdate() {
		SetPosition (Ball.Instance.Position);
	}

	private IEnumerator FlickerUI () {
		// Stays hidden for 1.5 seconds after enabling, then toggles visibility every 0.5 seconds.
		yield return new WaitForSeconds (1.5f);
		while (true) {
			ShowUI (!target.gameObject.activeSelf);
			yield return new WaitForSeconds (0.5f);
		}
	}

	private void ShowUI(bool bShow) {
		target.gameObject.SetActive (bShow);
	}

	private void SetPosition (Vector3 ballPos) {
		Vector2 screenSize = GUIManager.Instance.GetRealScreenSize ();
		Vector2 projectorSize = GUIManager.Instance.GetProjectorSize ();
		float fSideMoveLength = ProjectUI_RenderTexture.sideMoveLength;
		// Converts the shift into screen units. For example, a shift of 100 with screen 1920 and
		// projector 960 gives 200, which widens the width to 2320.
		fSideMoveLength = fSideMoveLength * screenSize.x / projectorSize.x;
		screenSize.x = screenSize.x + Mathf.Abs(2f * fSideMoveLength);

		Vector3 tmp = Util.GetPositionTo2DUI (ballPos, screenSize, fSideMoveLength);
		target.localPosition = tmp;
	}
}
