/*
 * Shows a running shot count in a label; SetShotCount sets the number and AddShotCount increments
 * it, and each rewrites the text.
 */
using UnityEngine;

/// <summary> 현재 샷 횟수 UI </summary>
public class UiShotCount : MonoBehaviour {
	public static UiShotCount i;
	
	public UILabel lblText;
	
	private int shotCount;

	void Awake() {
		i = this;

		// Draws the initial count of 0 before hiding the panel.
		SetShotCount(shotCount);
        gameObject.SetActive(false);
    }

    public void SetActive( bool show ) {
		gameObject.SetActive( show );
	}

	public void SetShotCount( int count ) {
        shotCount = count;
        lblText.text = shotCount.ToString();
	}

	public void AddShotCount() {
		shotCount++;
		SetShotCount(shotCount);
	}
}
