/*
 * Each time it is enabled, it shows the tee or non-tee text for the sensor's state and hides
 * itself through GUIManager after 1.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_Ball_Position_Change_Message : IGUI {
	[SerializeField] private UILabel messageLabel;

	private void OnEnable () {
		messageLabel.text = GetMessage (HWSensor.Instance.IsTeeshot ());
		StopCoroutine("HideAfterFewSeconds");
		StartCoroutine (HideAfterFewSeconds (1.5f));
	}

	private string GetMessage (bool bUseTee) {
		if (bUseTee) 
			return TextLoader.Get (20029);
		else
			return TextLoader.Get (20030);

	}

	private IEnumerator HideAfterFewSeconds (float seconds) {
		// Realtime waiting keeps the timeout running even when the game's time scale is zero.
		yield return new WaitForSecondsRealtime (seconds);
		GUIManager.Instance.HideUI<UI_Ball_Position_Change_Message> ();
	}

	private void OnDisable () {
		StopCoroutine("HideAfterFewSeconds");
	}
}
