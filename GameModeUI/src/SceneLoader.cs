/*
 * Loads the map scene for the current round and hands control to a per-mode manager. LoadMapScene
 * reads RoundInfo and adds a manager component chosen by game mode and course name. It then
 * subscribes to sceneLoaded and starts a coroutine that loads the course scene additively from an
 * asset bundle. The first sceneLoaded event unsubscribes and calls the manager's LoadedAllScenes.
 * QuitGame returns to the GUI scene behind a fade.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.SceneManagement;

using TAssetBundle;

public class SceneLoader : MonoBehaviour
{
    public static string oldCCName = string.Empty;

    private IScene sceneManager;

    public void LoadMapScene()
    {
        RoundInfo.Load();
        
        // The manager must exist before the scene loads, because AfterLoadedScene calls it.
        sceneManager = GetSceneManager(RoundInfo.Instance.GameMode, RoundInfo.Instance.CCName);

        // Subscribing before the load starts means the event cannot be missed. However, any other
        // scene load that fires first will trigger the handler instead.
        SceneManager.sceneLoaded += new UnityEngine.Events.UnityAction<Scene, LoadSceneMode>(AfterLoadedScene);

        StartCoroutine(LoadScene());
    }

    private IEnumerator LoadScene()
    {
        // Waits one frame before starting the load.
        yield return null;

        SceneAssetRef sceneRef = AssetBundleInfo.i.GetSceneAssetRef(RoundInfo.Instance.CCName);
        // If there is no scene reference for the course name, nothing loads and the handler stays
        // subscribed.
        if (sceneRef != null)
        {
            TAsyncOperation ao = TAssetBundles.LoadSceneAsync(sceneRef, LoadSceneMode.Additive);
            while (!ao.IsDone)
            {
                yield return null;
            }
        }
        yield return null;
    }

    /// <summary>
    /// Each call adds a new component to this object. NONE, both practice modes and any unlisted
    /// mode get RoundingManager.
    /// </summary>
    public IScene GetSceneManager(Define.GameMode gameMode, string ccName = "")
    {
        switch (gameMode)
        {
            case Define.GameMode.NONE:
            case Define.GameMode.PRACTICE_A:
            case Define.GameMode.PRACTICE_B:
                return gameObject.AddComponent<RoundingManager>();
            case Define.GameMode.DRIVINGRANGE:
                {
                    // An exact, case-sensitive match on the course name selects the new driving
                    // range.
                    if("DrivingrangeNew" == ccName)
                        return gameObject.AddComponent<DrivingRange>();
                    else
                        return gameObject.AddComponent<DrivingRangeCourse>();
                }
            case Define.GameMode.CourseTeeShot:
                return gameObject.AddComponent<CourseTeeShot>();
            case Define.GameMode.GreenAttackRange:
                return gameObject.AddComponent<GreenAttackRange>();
            case Define.GameMode.FieldTraining:
                return gameObject.AddComponent<FieldTrainingRange>();
            case Define.GameMode.Putting:
                return gameObject.AddComponent<PuttingRange>();
            case Define.GameMode.Putting_Near:
                return gameObject.AddComponent<PuttingNearManager>();
            case Define.GameMode.Putting_Stroke:
                return gameObject.AddComponent<PuttingStrokeManager>();
            case Define.GameMode.Approach_Near:
                return gameObject.AddComponent<ApproachNearManager>();
            case Define.GameMode.Approach_Stroke:
                return gameObject.AddComponent<ApproachStrokeManager>();
            case Define.GameMode.NearPin:
                return gameObject.AddComponent<NearPinManager>();
            case Define.GameMode.LongDrive:
                return gameObject.AddComponent<LongDriveManager>();
        }
        return gameObject.AddComponent<RoundingManager>();
    }

    private void AfterLoadedScene(Scene scene, LoadSceneMode mode)
    {
        // Unsubscribing first stops the manager from being notified again on later scene loads.
        SceneManager.sceneLoaded -= AfterLoadedScene;

        sceneManager.LoadedAllScenes();
    }

    public static void QuitGame(Action callback = null)
    {
        SceneBlinder.TryFadeOut(() =>
        {
            if (ClientNetwork.Instance != null)
                ClientNetwork.Instance.Send_GameEnd();

            // Single mode replaces all loaded scenes. The returned operation is not awaited, so
            // the steps that follow run before the load finishes.
            TAssetBundles.LoadSceneAsync(AssetBundleInfo.i.GetSceneAssetRef("3.GUI"), LoadSceneMode.Single);

            HWSensor.QuitSensor();

            if (callback != null)
                callback();

            SceneBlinder.TryFadeIn(() => { });
        });
    }
}
