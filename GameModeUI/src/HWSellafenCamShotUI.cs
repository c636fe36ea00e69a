/*
 * On a GoodShot event this object shows itself, plays the 16 playImage frames on the texture at
 * 0.2 seconds each, then hides again. While a playback runs, index and playCoroutine both block a
 * restart.
 */
using System.Collections;
using System.Collections.Generic;
using TAssetBundle;
using UnityEngine;
using BRAVATIA.Event;

public class HWSellafenCamShotUI : MonoBehaviour {
	public static HWSellafenCamShotUI i;
	public UITexture texture;
	Texture2D[] playImage = new Texture2D[16];
	int index = -1;

	Coroutine playCoroutine;

	void Start () {
		i = this;
		// Removing first stops this handler from being registered twice.
		EventManager.Remove(EventEnum.GoodShot, Event_GoodShot);
		EventManager.Register(EventEnum.GoodShot, Event_GoodShot);
		Hide ();
	}

	void Show(){
		gameObject.SetActive (true);
	}

	void Hide(){
		gameObject.SetActive (false);
	}

	public void Event_GoodShot(object [] args){
		if (index > -1)
			return;

		if (playCoroutine != null)
			return;

		Show ();
		index = 0;
		playCoroutine = StartCoroutine (PlayHWSellafenShotImage ());
	}

	IEnumerator PlayHWSellafenShotImage(){
		while (index < 16) {
			texture.mainTexture = playImage [index++];
			yield return new WaitForSeconds (0.2f);
		}
		playCoroutine = null;
		index = -1;
		Hide ();
	}
}
