/*
 * Club picker with four items, each marked when it matches HWSensor's current club. Choosing one
 * sets the club on HWSensor, runs the callback registered by the opener, then hides this UI
 * through GUIManager. Labels and marks refresh whenever the UI is enabled.
 */
using System;
using UnityEngine;
using BRAVATIA.Event;

public class UI_ClubSelect : IGUI {
	[SerializeField] private UI_ClubSelect_Item driverItem;
	[SerializeField] private UI_ClubSelect_Item ironItem;
	[SerializeField] private UI_ClubSelect_Item wedgeItem;
	[SerializeField] private UI_ClubSelect_Item putterItem;

	[SerializeField] private UILabel titleLabel;
	[SerializeField] private UILabel closeBtnLabel;

	/// <summary>
	/// Set by the opener, such as UI_Bottom, and kept until replaced; when it is null the call is
	/// skipped.
	/// </summary>
	private Action	changeClubCallback;

	public override void Init () {
		base.Init ();
		titleLabel.text = TextLoader.Get(20066);
		closeBtnLabel.text = TextLoader.Get (20005);
	}

	private void OnEnable () {
		UpdateUI ();
	}

	private void UpdateUI () {
		driverItem.UpdateUI ("Driver", HWSensor.Instance.nowClubType == Define.ClubTypeZentetix.DOVER);
		ironItem.UpdateUI ("Iron", HWSensor.Instance.nowClubType == Define.ClubTypeZentetix.Iron7);
		wedgeItem.UpdateUI ("Wedge", HWSensor.Instance.nowClubType == Define.ClubTypeZentetix.SW);
		putterItem.UpdateUI ("Putter", HWSensor.Instance.nowClubType == Define.ClubTypeZentetix.Putter);
	}

	public void OnClose () {
		GUIManager.Instance.HideUI<UI_ClubSelect> ();
	}

	public void OnClickDriver () {
		ChangeClub (Define.ClubTypeZentetix.DOVER);
	}

	public void OnClickIron () {
		ChangeClub (Define.ClubTypeZentetix.Iron7);
	}

	public void OnClickWedge () {
		ChangeClub (Define.ClubTypeZentetix.SW);
	}

	public void OnClickPutter () {
		ChangeClub (Define.ClubTypeZentetix.Putter);
	}

	private void ChangeClub (Define.ClubTypeZentetix club) {
		// The club is set before the callback runs and the UI closes, so the callback already sees
		// the new club type.
		HWSensor.Instance.SetClubType(club);
		if (changeClubCallback != null)
			changeClubCallback ();
		OnClose ();
	}

	public void SetChangeClubCallback (Action callback) {
		this.changeClubCallback = callback;
	}
}
