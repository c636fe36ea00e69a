/*
 * Shows the application version in a label, rewriting it every frame.
 */
using UnityEngine;

public class AppVersion : MonoBehaviour {

	public UILabel lblVersion;
	void Start () {
		lblVersion.text = Application.version;
	}

	void Update () {
		lblVersion.text = Application.version;
	}
}
