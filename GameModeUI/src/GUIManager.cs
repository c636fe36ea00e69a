/*
 * Registers every IGUI found under this object at startup, sorted into plain GUIs and popups keyed
 * by their concrete type, and shows or hides them by type on request. Only one popup can be open
 * at a time: opening one turns on the popup blocker and disables ball shots, closing it does the
 * reverse, and openedPopupType is the shared state all popup calls check. Awake activates extra
 * displays, runs Init and hooks the projector intro events; Init also works out screen,
 * real-screen and projector sizes from the UIRoot and the displays. Other members handle the intro
 * camera, font swaps, the secondary display window and a Windows-only check of the installed torch
 * build that rewrites a settings file.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Screen = UnityEngine.Screen;
using Debug = UnityEngine.Debug;

using BRAVATIA.Event;

/// <summary>
/// Use this class when you create new UI and put under the GUIManager.
/// You need to do 2 things.
/// When you create new script for ur UI, extends your class with IGUI and override abstract methods from the IGUI
/// Call ShowUI, HideUI functions in IGUI if you want the change visible only
/// </summary>

public class GUIManager : MonoBehaviour
{
    /// <summary>
    /// Decides which table Init puts a component in and whether the single-popup rules apply to it.
    /// </summary>
    public enum UIType
    {
        GUI,
        Popup
    }

    /// <summary>
    /// Plain GUIs keyed by concrete runtime type, so at most one instance per class is reachable
    /// through the generic calls.
    /// </summary>
    private Dictionary<Type, IGUI> guiDic = new Dictionary<Type, IGUI>();

    /// <summary>
    /// Popups, keyed the same way; only these take part in the single-open-popup rule.
    /// </summary>
    private Dictionary<Type, IGUI> popupDic = new Dictionary<Type, IGUI>();

    /// <summary>
    /// Every IGUI found under this object by Init, including any left out of the tables as
    /// duplicates; AllHidePopup walks this list.
    /// </summary>
    private List<IGUI> uiList;

    /// <summary>
    /// When set, Init hides every registered UI and leaves no popup marked open.
    /// </summary>
    [SerializeField]
    private bool bHideAllGUI = false;

	/// <summary>
	/// Active exactly while a popup is recorded as open; see ShowPopupBlocker.
	/// </summary>
	[SerializeField]
	private GameObject popupBlocker;

    [SerializeField]
    private List<BoxCollider> uiInputBlocker;

    //현재 보여지는 팝업 (현재 보여지는 팝업은 하나임)
    private Type openedPopupType = null;

    /// <summary>
    /// Design size taken from the UIRoot manual width and height.
    /// </summary>
    private Vector2 screenSize;

    /// <summary>
    /// Width fitted to the aspect of the screen or of the first landscape display at the root's
    /// active height; the height is that active height.
    /// </summary>
    private Vector2 realScreenSize;

    /// <summary>
    /// Pixel size of the first landscape display, or screenSize when there is none.
    /// </summary>
    private Vector2 projectorSize;

    /// <summary>
    /// Number of input blockers taken once in Init; SetInputBlocker loops up to this value.
    /// </summary>
    private int inputBlockCount;

    //VC use
    public Camera _uiCamera;
    public GameObject _rootGUI;
    public GameObject _root3DUI;
    public GameObject _ProjectUI;
    public GameObject _KioskUI;
    public GameObject _VCCamController;
    public GameObject _UiUndistoration;
    public GameObject _VectorCanvansKiosk;
    public GameObject _VectorCanvansScreen;
    public GameObject _VCLauncherUpdate;
    public GameObject goSecretModeUI; // 프로젝터 히든 모드 활성화 시 쓰는 안 보이는 투명 UI
    int SM_CMONITORS = 80; //The number of display monitors on a desktop in  : https://learn.microsoft.com/en-us/windows/win32/api/winuser/nf-winuser-getsystemmetrics
    static bool bIsFirstLauncherUpdate = true;
    public GameObject[] objTempObject = new GameObject[3];


    [DllImport("user32.dll")]
    static extern int GetSystemMetrics(int nIndex);

    [DllImport("user32.dll")]
    public static extern IntPtr FindWindow(string className, string windowName);

    [DllImport("user32.dll")]
    internal static extern IntPtr SetForegroundWindow(IntPtr hWnd);

    [DllImport("user32.dll")]
    internal static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

    /// <summary>
    /// Handle of the secondary display window, looked up by its title the first time
    /// InvokeUpdateDisplay needs it and kept afterwards.
    /// </summary>
    private IntPtr hWndVC;
    #region Awake, OnDestroy, Start
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it refers to the most recently awakened instance
    /// until that one is destroyed.
    /// </summary>
    public static GUIManager Instance { get; private set; }

    void Awake()
    {
        // With two or more displays every one is activated; with a single display nothing is done
        // here.
        if (Display.displays.Length >= 2)
        {
            for (int i = 0; i < Display.displays.Length; i++)
            {
                Display.displays[i].Activate();
            }
        }

        Instance = this;
        Init();

		if( popupBlocker != null ) {
			UISprite[] uiSprites = popupBlocker.GetComponentsInChildren<UISprite>( true );
			for( int i = 0; i < uiSprites.Length; i++ ) {

				// Blocker sprites with depth 0 or more drop by 10, so 5 becomes -5; sprites
				// already below zero keep their depth, and inactive children are included.
				if( uiSprites[i].depth >= 0 ) {
					uiSprites[i].depth = uiSprites[i].depth - 10;
				}
			}
		}

        //VC events
        EventManager.Remove(EventEnum.OnEnable_UiProjectIntro, Event_OnEnable_UiProjectIntro);
        // Removing before registering keeps a single subscription of each handler even if Awake
        // runs again.
        EventManager.Register(EventEnum.OnEnable_UiProjectIntro, Event_OnEnable_UiProjectIntro);

        EventManager.Remove(EventEnum.OnDisable_UiProjectIntro, Event_OnDisable_UiProjectIntro);
        EventManager.Register(EventEnum.OnDisable_UiProjectIntro, Event_OnDisable_UiProjectIntro);
    }

    /// <summary>
    /// Drops the instance reference and unhooks both handlers that Awake registered.
    /// </summary>
    void OnDestroy()
    {
        Instance = null;

        //VC events
        EventManager.Remove(EventEnum.OnEnable_UiProjectIntro, Event_OnEnable_UiProjectIntro);
        EventManager.Remove(EventEnum.OnDisable_UiProjectIntro, Event_OnDisable_UiProjectIntro);
    }

    //VC
    public void Event_OnEnable_UiProjectIntro(System.Object[] args)
    {
        // The UI camera is off while the projector intro is enabled and back on when it is
        // disabled; without an assigned camera nothing happens.
        if (null != _uiCamera)
        {
            _uiCamera.enabled = false;

        }
    }
    public void Event_OnDisable_UiProjectIntro(System.Object[] args)
    {
        if (null != _uiCamera)
        {
            _uiCamera.enabled = true;
        }
    }
    /// <summary>
    /// Gives every UILabel under obj, active or not, the font loaded from Resources by name; when
    /// loading fails it logs an error and changes nothing.
    /// </summary>
    public void ChangeAllFont( GameObject obj, string font_name )
    {
        UILabel[] uiLabels = obj.transform.GetComponentsInChildren<UILabel>( true );
        var font = Resources.Load( font_name ) as Font;
        if( font == null )
        {
            Debug.LogError( "We failed to load font." );
            return;
        }
        Debug.Log( "Loaded font." );
        foreach( var label in uiLabels )
        {
            label.trueTypeFont = font;

        }
    }
    void Start()
    {
        // Turns the UI camera off when the projector intro is already active at start, matching
        // the enable handler.
        if (null != UiProjectIntro.i && UiProjectIntro.i.gameObject.activeSelf)
        {
            if(null != _uiCamera)
                _uiCamera.enabled = false;
        }

        // Each prefab is instantiated only when assigned and its singleton is not already present,
        // so a second copy is not created.
        if (null != _VectorCanvansScreen && null == VectorCanvasScreen.i)
        {
            Instantiate(_VectorCanvansScreen);
        }
        if (null != _ProjectUI && null == ProjectUI.i)
        {
            Instantiate(_ProjectUI);
            // English uses the Roboto font and Japanese the Meiryo font; any other system language
            // keeps the fonts in the prefab.
            if (Application.systemLanguage == SystemLanguage.English)
                ChangeAllFont(ProjectUI.i.gameObject, "Fonts/Roboto/Roboto-Regular");
            else if(Application.systemLanguage == SystemLanguage.Japanese)
                ChangeAllFont(ProjectUI.i.gameObject, "Fonts/Meiryo/Meiryo-01");
        }
    }

	/// <summary>
	/// Asks Windows for the monitor count; when only one is left, the secondary display window is
	/// minimized with show command 6, using the cached handle or first finding it by title. With
	/// more monitors nothing happens.
	/// </summary>
	private void InvokeUpdateDisplay()
	{
		var num = GetSystemMetrics(SM_CMONITORS);
		UnityEngine.Debug.LogWarning("InvokeUpdateDisplay() nCurDisplayCnt: " + num.ToString());

		if ( num == 1 )

		{
			UnityEngine.Debug.LogWarning("InvokeUpdateDisplay() Call ReqKioskErrorCode()");
			if( hWndVC != IntPtr.Zero)
			{
				UnityEngine.Debug.LogWarning("Secondary display window minimize!!!");
				ShowWindow( hWndVC, 0x06 );
				return;
			}
			else
			{
				UnityEngine.Debug.LogWarning("hWndVC is 0!");
				hWndVC = FindWindow(null, "Unity Secondary Display");
				if( hWndVC != IntPtr.Zero)
				{
					ShowWindow( hWndVC, 0x06 );
				}
			}
		}

	}

    private void Init()
    {
        // Both tables are emptied and the list replaced, so a repeated call starts from scratch.
        guiDic.Clear();
        popupDic.Clear();

        uiList = new List<IGUI>();

        // The true argument includes inactive children, so hidden UIs are registered too.
        foreach (var widget in transform.GetComponentsInChildren<IGUI>(true))
            uiList.Add(widget);

        for (int i = 0, imax = uiList.Count; i < imax; ++i)
        {
            var guiType = uiList[i].GetType();
            var uiType = uiList[i].GetUIType();
            var dic = (uiType == UIType.GUI) ? guiDic : popupDic;

            // A second component of an already registered type is logged and skipped without
            // SetLink or Init; only the first one found is used.
            if (dic.ContainsKey(guiType))
            {
                Debug.Log("something is wrong : " + guiType);
                continue;
            }

            // SetLink runs before Init for each UI, and both run before it goes into its table.
            uiList[i].SetLink();
            uiList[i].Init();

            dic.Add(guiType, uiList[i]);

            if (bHideAllGUI)
            {
                uiList[i].HideGUI();
                openedPopupType = null;
            }
            else if (uiType == UIType.Popup && openedPopupType == null && uiList[i].IsShow())
            {
                // Without bHideAllGUI, the first popup found showing becomes the open popup; later
                // visible popups are not recorded.
                openedPopupType = guiType;
            }
        }

        // Sets the blocker and the open-popup field to what the loop found.
        ShowPopupBlocker(openedPopupType);

        UIRoot root = GetComponent<UIRoot>();
        if (root)
        {
            screenSize = new Vector2(root.manualWidth, root.manualHeight);

            // A 1920x1080 screen with active height 1080 gives a ratio of about 1.778 and a real
            // width of 1920.
            var currentScreenRatio = (float)Screen.width / (float)Screen.height;
            realScreenSize.x = Mathf.RoundToInt(currentScreenRatio * root.activeHeight);

            projectorSize = screenSize;
            // The first display wider than tall overrides both the projector size and the real
            // width; a 1280x800 display at active height 1080 gives 1.6 * 1080 = 1728.
            for (int i = 0; i < Display.displays.Length; i++)
            {
                if (Display.displays[i].systemWidth > Display.displays[i].systemHeight)
                {
                    Debug.Log("Display.displays[" + i.ToString() + "] size: " + Display.displays[i].systemWidth + ", " + Display.displays[i].systemHeight);
                    projectorSize = new Vector2(Display.displays[i].systemWidth, Display.displays[i].systemHeight);
                    realScreenSize.x = Mathf.RoundToInt((float)Display.displays[i].systemWidth / (float)Display.displays[i].systemHeight * root.activeHeight);
                    break;
                }
            }

            realScreenSize.y = root.activeHeight;
        }

        // With no blocker list the count stays 0.
        if (uiInputBlocker != null)
            inputBlockCount = uiInputBlocker.Count;
    }
    #endregion Awake, OnDestroy, Start

    /// <summary>
    /// GUIs are shown without checks. A popup opens only when no popup is open, itself included; it
    /// then becomes the recorded popup, the blocker shows and ball shots are disabled. Unregistered
    /// types are only logged.
    /// </summary>
    public void ShowUI<T>() where T : IGUI
    {
        Type guiType = typeof(T);
        if (guiDic.ContainsKey(guiType))
        {
            guiDic[guiType].ShowGUI();
        }
        else if (popupDic.ContainsKey(guiType))
        {
            if (openedPopupType == guiType)
            {
                Debug.LogError("It's already opened!");
                return;
            }

            if (openedPopupType != null)
            {
                Debug.LogError("There is a popup what already opened!!");
                return;
            }

            popupDic[guiType].ShowGUI();
            ShowPopupBlocker(guiType);

            Ball.SetEnableShot(false);
        }
        else
        {
            Debug.Log("there is no ui - " + guiType);
        }
    }

    /// <summary>
    /// Same rules as ShowUI, but calls ShowGUIImmediately on the UI.
    /// </summary>
    public void ShowUIImmediately<T>() where T : IGUI
    {
        Type guiType = typeof(T);
        if (guiDic.ContainsKey(guiType))
        {
            guiDic[guiType].ShowGUIImmediately();
        }
        else if (popupDic.ContainsKey(guiType))
        {
            if (openedPopupType == guiType)
            {
                Debug.LogError("It's already opened!");
                return;
            }

            if (openedPopupType != null)
            {
                Debug.LogError("There is a popup what already opened!!");
                return;
            }

            popupDic[guiType].ShowGUIImmediately();
            ShowPopupBlocker(guiType);

            Ball.SetEnableShot(false);
        }
        else
        {
            Debug.Log("there is no ui - " + guiType);
        }
    }

    /// <summary>
    /// A popup is hidden only when it is the one recorded as open; the record and blocker are then
    /// cleared and ball shots are enabled again. GUIs are hidden without checks.
    /// </summary>
    public void HideUI<T>() where T : IGUI
    {
        Type guiType = typeof(T);
        if (guiDic.ContainsKey(guiType))
        {
            guiDic[guiType].HideGUI();
        }
        else if (popupDic.ContainsKey(guiType))
        {
            if (openedPopupType == null)
            {
                Debug.LogError("any popup is not opened now. check it please. : " + typeof(T));
                return;
            }

            if (openedPopupType != guiType)
            {
                Debug.LogError("It's not the popup what is opened now");
                return;
            }

            popupDic[guiType].HideGUI();
            ShowPopupBlocker(null);

            Ball.SetEnableShot(true);
        }
        else
        {
            Debug.Log("there is no ui - " + guiType);
        }
    }

    /// <summary>
    /// Same rules as HideUI, but calls HideGUIImmediately on the UI.
    /// </summary>
    public void HideUIImmediately<T>() where T : IGUI
    {
        Type guiType = typeof(T);
        if (guiDic.ContainsKey(guiType))
        {
            guiDic[guiType].HideGUIImmediately();
        }
        else if (popupDic.ContainsKey(guiType))
        {
            if (openedPopupType == null)
            {
                Debug.LogError("any popup is not opened now. check it please. : " + typeof(T));
                return;
            }

            if (openedPopupType != guiType)
            {
                Debug.LogError("It's not the popup what is opened now");
                return;
            }

            popupDic[guiType].HideGUIImmediately();
            ShowPopupBlocker(null);

            Ball.SetEnableShot(true);
        }
        else
        {
            Debug.Log("there is no ui - " + guiType);
        }
    }

    /// <summary>
    /// Looks in the GUI table, then the popup table; returns null when Init did not register the
    /// type.
    /// </summary>
    public T GetUI<T>() where T : IGUI
    {
        Type guiType = typeof(T);
        if (guiDic.ContainsKey(guiType))
        {
            return guiDic[guiType] as T;
        }
        else if (popupDic.ContainsKey(guiType))
        {
            return popupDic[guiType] as T;
        } 

        return default(T);
    }

    /// <summary>
    /// False for a type Init did not register.
    /// </summary>
    public bool IsShow<T>() where T : IGUI
    {
        Type guiType = typeof(T);
        if (guiDic.ContainsKey(guiType))
        {
            return guiDic[guiType].IsShow();
        }
        else if (popupDic.ContainsKey(guiType))
        {
            return popupDic[guiType].IsShow();

        }
        return false;
    }

    /// <summary>
    /// Hides every popup in uiList that reports itself shown, then clears the open record and
    /// blocker and re-enables shots even when no popup was open.
    /// </summary>
    public void AllHidePopup() {

        for (int i = 0, imax = uiList.Count; i < imax; ++i)
        {
            if (uiList[i].GetUIType() == UIType.Popup && uiList[i].IsShow())
            {
                uiList[i].HideGUI();
            }
        }

        ShowPopupBlocker(null);

        Ball.SetEnableShot(true);
    }

    /// <summary>
    /// The parameter shadows the field: whatever type is passed becomes the recorded open popup,
    /// and the blocker is active exactly when it is not null, so passing null clears the record.
    /// </summary>
    public void ShowPopupBlocker(Type openedPopupType)
    {
        this.openedPopupType = openedPopupType;

		if( popupBlocker != null ) {
			popupBlocker.SetActive( openedPopupType != null );
		}
    }

    public Vector2 GetScreenSize()
    {
        return screenSize;
    }

    public Vector2 GetRealScreenSize()
    {
        return realScreenSize;
    }

    public Vector2 GetProjectorSize()
    {
        return projectorSize;
    }

    /// <summary>
    /// Sets enabled on the first inputBlockCount colliders, using the count taken in Init.
    /// </summary>
    public void SetInputBlocker(bool bActive)
    {
        if (uiInputBlocker != null && uiInputBlocker.Count > 0)
        {
            for (int i = 0; i < inputBlockCount; i++)
                uiInputBlocker[i].enabled = bActive;
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Works inversely on the secret-mode object: showing the GUI deactivates it and hiding the GUI
    /// activates it. Nothing else is shown or hidden, and without that object the call does
    /// nothing.
    /// </summary>
    public void ShowGUI(bool bShow)
    {
        if(bShow)
        {
            if(null != goSecretModeUI)
            {
                goSecretModeUI.SetActive(false);
                return;
            }
        }
        else
        {
            if(null != goSecretModeUI)
            {
                goSecretModeUI.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Copies rather than moves, so the old file stays in place; the copy is made only when the new
    /// name is free and the old file exists, and an existing new file is only logged.
    /// </summary>
    void Rename(string filePath, string oldFile, string newFile)
    {
        oldFile = filePath + "\\" + oldFile;
        newFile = filePath + "\\" + newFile;

        if (File.Exists(newFile) == false)
        {
            if (File.Exists(oldFile) == true)
            {
                File.Copy(oldFile, newFile);
                Debug.Log("Rename : " + newFile);
            }
        }
        else
        {
            Debug.Log("File exists : " + newFile);
        }
    }
    /// <summary>
    /// Runs only in the Windows player. It asks pip for installed torch packages, picks a device
    /// direction from the output, and rewrites each line of the settings file that contains the
    /// source word.
    /// </summary>
    public void CheckTorchVer()
    {
        Debug.Log("CheckTorchVer()");

        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            string pythonPath = Environment.GetEnvironmentVariable("PYTHON");
            Debug.Log("GetEnvironmentVariable: " + pythonPath);

            // When PYTHON is unset it is set for this process before the shell starts, so the
            // child shell inherits it.
            if (pythonPath == null)
            {
                Environment.SetEnvironmentVariable("PYTHON", @"C:\Users\USER\AppData\Local\Programs\Python\Python38");

                pythonPath = Environment.GetEnvironmentVariable("PYTHON");
                Debug.Log("222 GetEnvironmentVariable: " + pythonPath);
            }

            Process process = Process.Start(new ProcessStartInfo()
            {
                FileName = "cmd.exe",
                CreateNoWindow = true,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,//cmd창에서 값을 가져오겠다는 옵션.
                RedirectStandardError = true
            });
            // The command is sent through the shell's standard input; ReadToEnd then blocks until
            // the shell exits.
            process.StandardInput.Write("pip list | findstr torch" + Environment.NewLine);
            process.StandardInput.Close();//close 안해주면 결과값 받아오는 것이 늦어진다.

            string ret = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            process.Close();

            Debug.Log(ret);

            bool bFind = false;
            List<string> newLineList = new List<string>();
            string modelPath = Application.dataPath + "/../xga/xd_setting.yaml";
            string src = "cuda";
            string tar = "cpu";

            // Output naming cu117 switches the file from cpu to cuda. Otherwise the CPU flag is
            // set, the two wheels are copied to names with +cpu, and the file is switched from
            // cuda to cpu.
            if (ret.Contains("cu117") == true)
            {
                Debug.Log("ret.Contains(cu117)");
                src = "cpu";
                tar = "cuda";
            }
            else
            {
                VSE_Setting.i.bTorchCpu = true;
                Rename(Application.dataPath + "/../xga/whl", "torch-1.6.0-cpu-cp38-cp38-win_amd64.whl", "torch-1.6.0+cpu-cp38-cp38-win_amd64.whl");
                Rename(Application.dataPath + "/../xga/whl", "torchvision-0.7.0-cpu-cp38-cp38-win_amd64.whl", "torchvision-0.7.0+cpu-cp38-cp38-win_amd64.whl");
            }

            try
            {
                // When the output names neither cu117 nor cpu, the CPU install batch file is
                // started without waiting for it; a start failure is logged rather than thrown.
                if (ret.Contains("cu117") == false && ret.Contains("cpu") == false)
                {
                    Debug.Log("ret.Contains(cu101)");
                    Process.Start(new ProcessStartInfo()
                    {
                        CreateNoWindow = true,
                        UseShellExecute = false,
                        FileName = "XD_python_lib_install_CPU.bat"
                    });
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("CheckTorchVer() " + ex);
            }

            if (File.Exists(modelPath) == true)
            {
                // Every occurrence in a matching line is replaced; with no cu117 in the output, a
                // line "device: cuda" becomes "device: cpu".
                foreach (string line in File.ReadLines(modelPath))
                {
                    if (line.Contains(src) == true)
                    {
                        bFind = true;
                        string newLine = line.Replace(src, tar);
                        newLineList.Add(newLine);
                    }
                    else
                    {
                        newLineList.Add(line);
                    }
                }
            }
            else
            {
                Debug.LogError("File not exists : " + modelPath);
            }

            //yaml file update(src -> tar)
            if (bFind == true)
            {
                // The file is written back only when some line matched, so a file with no source
                // word is left untouched.
                File.WriteAllLines(modelPath, newLineList);
            }
        }
    }
}
