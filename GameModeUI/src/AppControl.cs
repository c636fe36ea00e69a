/*
 * Holds application-level actions for the menu UI: launching and killing the external game client,
 * quitting, device identification and MD5 hashing. NewGame starts the StartGameClient coroutine
 * and then loads the loading scene. That coroutine kills any running client processes and launches
 * the client executable if its file exists. Two seconds later it brings this process's main window
 * to the foreground. On quit, a disconnect is sent if the network client is connected.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

using UnityEngine;
using UnityEngine.SceneManagement;

public class AppControl : MonoBehaviour
{
	/// <summary>
	/// Only the first instance to wake sets this; later instances leave it unchanged.
	/// </summary>
	public static AppControl Instance;

	private const int WM_SYSCOMMAND = 274;

	private const int SC_MOVE = 61456;

	private const int SWP_FRAMECHANGED = 32;

	private WndProcDel WindowProc;

	private IntPtr newWndProcPtr;

	private IntPtr oldWndProcPtr;

	private string PATH;

	[DllImport("User32.dll")]
	public static extern bool SetForegroundWindow(IntPtr hWnd);

	[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
	public static extern void OutputDebugString(string message);

	[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
	public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

	[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
	private static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

	[DllImport("user32.dll", SetLastError = true)]
	public static extern IntPtr SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int Y, int cx, int cy, int uFlags);

	[DllImport("user32.dll")]
	private static extern IntPtr GetForegroundWindow();

	public delegate IntPtr WndProcDel(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	private void Start()
	{
		UnityEngine.Debug.Log(Application.dataPath);
	}

	private IntPtr Window
	{
		get
		{
			return GetForegroundWindow();
		}
	}

	private void SetFullsizeWindowMode()
	{
		// The window is placed 20 pixels above the top of the screen and made 20 pixels taller
		// than the current resolution. The 32 is the SWP_FRAMECHANGED value declared above.
		SetWindowPos(Window, -2, 0, -20, Screen.currentResolution.width, Screen.currentResolution.height + 20, 32);
		Screen.fullScreen = false;
	}

	public IEnumerator StartGameClient()
	{
		yield return new WaitForSeconds(0.2f);
		// Running clients are killed before the new one starts, so only the newly launched process
		// remains.
		StopGameClient();
		if (File.Exists(PATH))
		{
			System.Diagnostics.Process.Start(PATH);
            StartCoroutine(FocusWindow());
        }
	}

	public void StopGameClient()
	{
		// Processes are matched by name alone, so every process with this name is killed.
		Process[] processesByName = System.Diagnostics.Process.GetProcessesByName("BBGameClient");
		Process[] array = processesByName;
		foreach (Process process in array)
		{
			process.Kill();
		}
	}

	public void AppQuit()
	{
		Application.Quit();
	}

	private void OnApplicationQuit()
	{
		if (ClientNetwork.IsConnected)
		{
			ClientNetwork.Instance.Send_Disconnect();
		}
	}

    private IEnumerator FocusWindow()
    {
        // After two seconds, this process's main window is brought to the foreground, over
        // whatever the launched client has opened by then.
        yield return new WaitForSeconds(2f);
        AppControl.SetForegroundWindow(Process.GetCurrentProcess().MainWindowHandle);
    }

	public void NewGame()
	{
		StartCoroutine(StartGameClient());
		SceneManager.LoadScene("1.Loading");
	}

	public void EndGame()
	{
		AppQuit();
	}

	public string GetDeviceUniqueId()
	{
		// ClientConfig.LoadConfig must have run before this. An empty serial number falls back to
		// Unity's device identifier.
		string text = ClientConfig.SerialNumber;
		if (text == "")
		{
			text = SystemInfo.deviceUniqueIdentifier;
		}
		return text;
	}

	public string Md5Sum(string strToEncrypt)
	{
		UTF8Encoding uTF8Encoding = new UTF8Encoding();
		byte[] bytes = uTF8Encoding.GetBytes(strToEncrypt);
		MD5CryptoServiceProvider mD5CryptoServiceProvider = new MD5CryptoServiceProvider();
		byte[] array = mD5CryptoServiceProvider.ComputeHash(bytes);
		string text = "";
		int num = 0;
		while (num < array.Length)
		{
			// Each byte becomes two lowercase hex digits, e.g. 10 becomes "0a", giving 32
			// characters for the 16-byte hash.
			text += Convert.ToString(array[num], 16).PadLeft(2, '0');
			num++;
		}
		return text.PadLeft(32, '0');
	}
}
