/*
 * Loads the mode selection scene through the asset bundle system on Start, and hides the loading
 * screen once that scene has loaded.
 */
using System.Collections;
using System.Collections.Generic;
using TAssetBundle;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PassLogin : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // The handler is subscribed before the load starts so the event cannot be missed. It
        // unsubscribes itself, so it runs only once.
        SceneManager.sceneLoaded += AfterLoadedScene;
        StartCoroutine(LoadScene());
	}

    void AfterLoadedScene(Scene scene, LoadSceneMode mode) {
        SceneManager.sceneLoaded -= AfterLoadedScene;
        VectorCanvasScreen.i.Loading.SetActive(false);
    }

	IEnumerator LoadScene () {
        yield return null;

        SceneAssetRef curScene = AssetBundleInfo.i.GetSceneAssetRef("1.ChooseMode");

        TAsyncOperation async = TAssetBundles.LoadSceneAsync(curScene);
        while (async.IsDone == false) {
            yield return null;
        }

        yield return null;
    }
}
