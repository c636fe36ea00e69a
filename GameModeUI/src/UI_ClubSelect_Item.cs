/*
 * One club entry writes the same text into every label in its list and shows its selected icon
 * only when told it is current.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_ClubSelect_Item : MonoBehaviour {
	[SerializeField]
	private List<UILabel> clubLabel;

	[SerializeField]
	private GameObject selectedIcon;

	public void UpdateUI (string text, bool bNowSelected) {
		for (int i = 0, iMax = clubLabel.Count; i < iMax; i++) {
			clubLabel [i].text = text;
		}

		if (selectedIcon != null)
			selectedIcon.SetActive (bNowSelected);
	}
}
