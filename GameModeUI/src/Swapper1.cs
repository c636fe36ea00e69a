/*
 * Shows the first of several objects, then a top-right button hides the current one and shows the
 * next, wrapping around.
 */
using UnityEngine;

public class Swapper1 : MonoBehaviour {

	public GameObject[] character;
	public int index;
	public Texture btn_tex;

	void Awake () {
		foreach(GameObject child in character) {
			child.SetActive(false);
		}
		character[0].SetActive(true);
}

    void OnGUI () {
if (GUI.Button(new Rect(Screen.width - 70, 0, 70, 70), btn_tex)) {
			character[index].SetActive(false);
			// loop index within character array range:
			index++;
			// With three objects, index 2 wraps to 0.
			index %= character.Length;
			character[index].SetActive(true);
		}
	}
}
