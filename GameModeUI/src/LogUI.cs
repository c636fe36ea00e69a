/*
 * Collects Unity's Error, Assert and Exception log messages into a list while the component is
 * enabled, and shows one of them at a time with its stack trace, coloured type and an "n/total"
 * counter. NextLog and PreLog move an index through the list, and UpdateUI clamps that index,
 * hiding the panel when the list is empty. Delete and DeleteAll remove entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class LogUI : MonoBehaviour
{
	public class LogData
	{
		public LogType logType;
		public string logString;
		public string stackTrace;

		public LogData(LogType type, string log, string trace)
		{
			logType = type;
			logString = log;
			stackTrace = trace;
		}
	}
	[SerializeField]
	private GameObject uiRoot;
	[SerializeField]
	private UILabel logStringLabel;
	[SerializeField]
	private UILabel stackTraceLabel;
	[SerializeField]
	private UILabel logTypeLabel;
	[SerializeField]
	private UILabel countLabel;
	private LogData nowLogData;
	private List<LogData> logList = new List<LogData>();
	private int nowLogIdx = -1;
	/// <summary>
	/// Once 100 entries have been captured, new errors are dropped rather than replacing old ones,
	/// until Delete or DeleteAll frees space.
	/// </summary>
	private const int MaxCount = 100;

	private static LogUI instance;
	private void Awake()
	{

	}	

	private void OnEnable()
	{
		// Subscribing in OnEnable and unsubscribing in OnDisable means a disabled panel collects
		// nothing and leaves no handler attached.
		Application.logMessageReceived += HandleLog;
	}

	private void OnDisable()
	{
		Application.logMessageReceived -= HandleLog;
	}

	private	void HandleLog(string logString, string stackTrace, LogType type)
	{
		if (logList.Count < MaxCount)
		{
			if (type == LogType.Error || type == LogType.Assert || type == LogType.Exception)
			{
				LogData data = new LogData(type, logString, stackTrace);
				logList.Add(data);
				UpdateUI();
			}
		}
	}	
	private void Update()
	{
		// N redisplays the current entry without advancing, which reopens the panel after Close.
		if (Input.GetKeyDown(KeyCode.N))
		{
			UpdateUI();
		}
	}
	private void UpdateUI()
	{
		// The index is clamped into range. For example, with 3 entries, NextLog at index 2 gives
		// 3, which is clamped back to 2. With an empty list the index ends at -1, which hides the
		// panel.
		if (nowLogIdx < 0)
		{
			nowLogIdx = 0;
		}

		if (logList.Count <= nowLogIdx)
		{
			nowLogIdx = logList.Count - 1;
		}
		if (nowLogIdx < 0)
		{
			HideUI();
			return;
		}
		nowLogData = logList[nowLogIdx];

		if (!uiRoot.activeSelf)
		{
			uiRoot.SetActive(true);
		}

		logStringLabel.text = nowLogData.logString;
		stackTraceLabel.text = nowLogData.stackTrace;
		UpdateLogType(nowLogData.logType);
		countLabel.text = (nowLogIdx + 1).ToString() + "/" + logList.Count.ToString();
	}
	private void HideUI()
	{
		nowLogData = null;
		uiRoot.SetActive(false);
	}

	private void UpdateLogType(LogType type)
	{
		logTypeLabel.text = type.ToString();
		switch (type)
		{
			case LogType.Assert:
				logTypeLabel.color = Color.black;
				break;
			case LogType.Error:
				logTypeLabel.color = Color.red;
				break;
			case LogType.Exception:
				logTypeLabel.color = Color.cyan;
				break;
			case LogType.Log:
				logTypeLabel.color = Color.gray;
				break;
			case LogType.Warning:
				logTypeLabel.color = Color.yellow;
				break;
		}
	}

	public void NextLog()
	{
		nowLogIdx++;
		UpdateUI();
	}

	public void PreLog()
	{
		nowLogIdx--;
		UpdateUI();
	}

	public void Close()
	{
		HideUI();
	}

	public void Delete()
	{
		// Only the displayed entry is removed. If it was the last one, UpdateUI moves the index to
		// the new last entry.
		if (nowLogData == logList[nowLogIdx])
		{
			logList.RemoveAt(nowLogIdx);
		}
		UpdateUI();
	}

	public void DeleteAll()
	{
		logList.Clear();
		nowLogIdx = -1;
		HideUI();
	}
}
