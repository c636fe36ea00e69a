/*
 * Shows up to six lines of debug text on screen, set either directly or through the ScreenLog
 * event. Awake gathers the six Text fields into an indexed list and registers the event handler,
 * and OnDestroy removes it.
 */
using UnityEngine;
using UnityEngine.UI;

using BRAVATIA.Event;

using System.Collections.Generic;

public class ScreenLog : MonoBehaviour
{
    public static ScreenLog i;

    public Text logo, logo1, logo2, logo3, logo4, logo5;
    public GameObject gologo0, gologo1, gologo2, gologo3, gologo4, gologo5;

    List<Text> listLog = new List<Text>();
    void Awake()
    {
        // The newest instance replaces any previous one.
        i = this;
        listLog.Add(logo);
        listLog.Add(logo1);
        listLog.Add(logo2);
        listLog.Add(logo3);
        listLog.Add(logo4);
        listLog.Add(logo5);

        // Removing the handler before registering it prevents a duplicate if Awake runs again.
        EventManager.Remove(EventEnum.ScreenLog, Event_ScreenLog);
        EventManager.Register(EventEnum.ScreenLog, Event_ScreenLog, false);
    }

    void OnDestroy()
    {
        EventManager.Remove(EventEnum.ScreenLog, Event_ScreenLog);
    }

    public void Event_ScreenLog(object[] args)
    {
        // args[0] is the slot index 0–5 and args[1] is the text. Indexes of 6 or more are ignored.
        int nIndex = (int)args[0];
        if (nIndex < listLog.Count)
            listLog[nIndex].text = (string)args[1];
    }

    public void ToggleOnOff()
    {
        bool bShow = true;
        // gologo3's state stands for all six slots: if it is shown, every panel is hidden;
        // otherwise all are shown.
        if (gologo3.activeSelf)
            bShow = false;
        // This toggles each Text's parent object, while SetActive below toggles the Text objects
        // themselves.
        for (int i = 0; i < listLog.Count; i++)
            listLog[i].transform.parent.gameObject.SetActive(bShow);
    }

    public void SetActive(bool bShow)
    {
        for (int i = 0; i < listLog.Count; i++)
            listLog[i].gameObject.SetActive(bShow);
    }

    public void Log(string _log)
    {
        logo1.text = _log;
    }

    public void Log2(string _log)
    {
        logo2.text = _log;
    }

    public void Log3(string _log)
    {
        logo3.text = _log;
    }

    public void Log4(string _log)
    {
        logo4.text = _log;
    }

    public void Log5(string _log)
    {
        logo5.text = _log;
    }
}
