/*
 * Base for bottom bars. The menu button runs a callback set by the owner, club selection refreshes
 * the subclass's club display once a club is chosen, and exiting the game asks for confirmation in
 * a shared popup.
 */
using System;
using UnityEngine;

public abstract class UI_Bottom : IGUI {
	private Action onClickMenuBtnCallback;

	public abstract void UpdateClubUI();

	public void SetOnClickMenuBtn (Action callback) {
		onClickMenuBtnCallback = callback;
	}

	private void ShowChangeClubUI() {
		GUIManager.Instance.ShowUI<UI_ClubSelect>();
		GUIManager.Instance.GetUI<UI_ClubSelect>().SetChangeClubCallback(() => {
			UpdateClubUI();
		});
	}

	public void OnClickClubUI() {
		ShowChangeClubUI();
	}

	public void OnClickMenu () {
		if (onClickMenuBtnCallback != null)
			onClickMenuBtnCallback ();
	}

	public void OnClickGameExit () {
		GUIManager.Instance.ShowUI<UI_Common_Popup> ();
		// The confirm action calls ExitGame(false); the cancel action is null.
		GUIManager.Instance.GetUI<UI_Common_Popup> ().SetUI (TextLoader.Get (20007), () => {
			Singleton<GameSystem>.Instance.ExitGame (false);
		}, null);
	}

	protected string GetClubText(Define.ClubTypeZentetix type) {
		return type.ToString();
	}
}
