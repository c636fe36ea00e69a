/*
 * Sets the static i to this replay panel. On a Japanese system language it resizes the btn_Drawing
 * label to 100 by 48, and a missing child path skips the resize.
 */
using UnityEngine;

public class UiRootReplay : MonoBehaviour {
	public static UiRootReplay i;

	public Transform rootTopMenu;
	public GameObject goBtnFolder;

	void Awake() {
		i = this;

		if (Application.systemLanguage == SystemLanguage.Japanese) {
			UILabel lbl = rootTopMenu.Find("btn_Drawing/text")?.GetComponent<UILabel>();
			if (lbl != null) {
				lbl.width = 100;
				lbl.height = 48;
			}
		}
	}
	
	void OnEnable() {
		
	}

	void OnDisable() {
		
	}
}
