/*
 * Keeps a registry from each eUI screen id to that screen's GameObject, and shows or hides screens
 * through it. Screens register themselves with AddUIDic, usually in their own Awake, and are then
 * toggled by id through UISetActive or ShowUI. The manager is reached through I, which finds an
 * existing component or creates one. Awake keeps the object across scene loads, so registrations
 * survive. ExitGameScene separately unloads the scene named "2.Strokes" with a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NewUIManager : MonoBehaviour
{
	/// <summary>
	/// One GameObject per id; AddUIDic keeps the first object registered for an id.
	/// </summary>
	public Dictionary<eUI, GameObject> dicUi = new Dictionary<eUI, GameObject>();
	protected static NewUIManager instance;
	public static NewUIManager I {
		get {
			return GetInstance();
		}
	}
	/// <summary>
	/// FindObjectOfType only returns active objects; when it finds none, a new bare GameObject
	/// named "NewUIManager" with an empty registry is created. Unity's overloaded == also reports a
	/// destroyed instance as null, so a destroyed manager is looked up again.
	/// </summary>
	protected static NewUIManager GetInstance() {
		if(instance == null) {
			instance = FindObjectOfType(typeof(NewUIManager)) as NewUIManager;
			if(instance == null) {
				instance = (new GameObject(typeof(NewUIManager).Name)).AddComponent<NewUIManager>();
			}
		}
		return instance;
	}

	public enum eUI {
		None		,
		Mirror		,
		Replay		,
		Intro		,
		Login		,
		ModeSelect	,
		ModeSelectCourse,
		ModeSelectCourseMultiPlay,
		InGame		,
		DR_ClubSetting,
		DR_OptionSetting,
		GA_RangeSelect,
		FT_RangeSelect,
		PuttingSetting,
		ExitPopup,
		PowerOffPopup,
		InputBlock,
		Result,
		Loading,
		Notice,
		NoticePowerOff,
		SecretMode,
		GoHomePopup,
		StatusDR,
		DeviceConnect,
		DeviceReConnect,
		DeviceBattery,
		DeviceUpdate,
		DeviceSettings,
	};
	/// <summary>
	/// Each registering screen writes its own id here in its Awake, so this holds the id of
	/// whichever screen woke last.
	/// </summary>
	public eUI ui;

	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
	}

	void Start() {
	
	}
	
	void Update() {
	
	}

	/// <summary>
	/// Null objects and repeated ids are ignored. Registering ModeSelect twice keeps the first
	/// object, and the second call does nothing.
	/// </summary>
	public void AddUIDic(eUI ui, GameObject obj) {
		if(obj == null) {
			return;
		}

		if(dicUi.ContainsKey(ui) == false) {
			dicUi.Add(ui, obj);
		}
	}

	/// <summary>
	/// Does nothing for an id that was never registered, so a screen must call AddUIDic before it
	/// can be toggled here.
	/// </summary>
	public void UISetActive(eUI ui, bool bIs) {
		if(dicUi.ContainsKey(ui) == true) {
            dicUi[ui].SetActive(bIs);
		}
    }
    public void ExitGameScene()
    {
        StartCoroutine(UnloadGameSceneRoutine());
    }
    /// <summary>
    /// Checks isLoaded before unloading, then polls the AsyncOperation once per frame until the
    /// unload reports done.
    /// </summary>
    IEnumerator UnloadGameSceneRoutine()
    {
        // 씬이 실제로 로딩되어 있을 때만 Unload 진행
        if (UnityEngine.SceneManagement.SceneManager.GetSceneByName("2.Strokes").isLoaded)
        {
            // UnloadSceneAsync는 AsyncOperation을 반환합니다.
            AsyncOperation asyncUnload = UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync("2.Strokes");

            // Unload가 완전히 끝날 때까지 기다립니다.
            while (!asyncUnload.isDone)
            {
                yield return null;
            }
            Debug.Log("SAM SYSTEM : 2.Strokes 씬이 완벽하게 파괴되었습니다.");
        }
    }
    /// <summary>
    /// With hideAll, every registered object is deactivated first, the target included, and the
    /// switch then turns the target back on. Ids without a case (Mirror, Replay, PuttingSetting,
    /// PowerOffPopup, InputBlock and others) reach default, only log, and leave everything hidden
    /// if hideAll was set.
    /// </summary>
    public void ShowUI(NewUIManager.eUI ui, bool hideAll = false)
	{
		if(hideAll)
		{
			foreach(KeyValuePair<NewUIManager.eUI, GameObject> pair in dicUi)
				pair.Value.SetActive(false);
		}
		
		switch(ui)
		{
            // Intro also switches the ProjectUI view before activating the registered object.
            case NewUIManager.eUI.Intro         : ProjectUI.i.SetActive(ProjectUI.UI.Intro);										UISetActive(ui, true);      break;
            case NewUIManager.eUI.Login         :																					UISetActive(ui, true);      break;
            case NewUIManager.eUI.Notice        :																					UISetActive(ui, true);      break;
            // Shown through the UiNoticePowerOff component, not through the registry.
            case NewUIManager.eUI.NoticePowerOff:																					UiNoticePowerOff.i.SetActive(true);      break;

            case NewUIManager.eUI.ModeSelect    :																					UISetActive(ui, true);      break;
            // Goes through the course screen's own SetActive, which also resets its selections
            // with Init.
            case NewUIManager.eUI.ModeSelectCourse:																					NewUIModeSelectCourse.I.SetActive(true);   break;
            case NewUIManager.eUI.InGame		:																					UISetActive(ui, true);      break;
            case NewUIManager.eUI.DR_ClubSetting:
                UISetActive(ui, true);
                break;
            case NewUIManager.eUI.ModeSelectCourseMultiPlay:																					UISetActive(ui, true);       break;
            case NewUIManager.eUI.DR_OptionSetting:																				    UISetActive(ui, true);   break;
            case NewUIManager.eUI.GA_RangeSelect:                                                                                   UISetActive(ui, true);         break;
            case NewUIManager.eUI.FT_RangeSelect:                                                                                   UISetActive(ui, true);   break;
            case NewUIManager.eUI.ExitPopup                        :                                                                UISetActive(ui, true);       break;
            case NewUIManager.eUI.Result                        :                                                                   UISetActive(ui, true);       break;
            case NewUIManager.eUI.Loading                        :                                                                  UISetActive(ui, true);       break;
            case NewUIManager.eUI.GoHomePopup :                     			                                                        UISetActive(ui, true);       break;
            case NewUIManager.eUI.DeviceConnect: UISetActive(ui, true); break;
            case NewUIManager.eUI.DeviceReConnect: UISetActive(ui, true); break;
            case NewUIManager.eUI.DeviceBattery: UISetActive(ui, true); break;
            case NewUIManager.eUI.DeviceUpdate: UISetActive(ui, true); break;
            case NewUIManager.eUI.DeviceSettings: UISetActive(ui, true); break;

            default:
                Debug.LogError("Error...  ShowUI() : " + ui.ToString());
                break;
		}
	}

    public void Quit()
    {
        // Application.Quit is ignored when running inside the Unity editor.
        Application.Quit();
    }

    public class VSE_UPDATER_TYPE
    {
        public string type;
    }
    public VSE_UPDATER_TYPE vse_updater_type;
      public bool bIsLoading;
      public bool bIsCourseSelectOn;
      public eUI eNowUIState;

}
