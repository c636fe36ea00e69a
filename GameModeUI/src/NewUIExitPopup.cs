/*
 * Confirmation popup for leaving a game. OK raises the eOpenPopup_ExitGame event and returns to
 * the intro UI, Cancel just hides the popup, and the result button hides it and shows the result
 * screen.
 */
using UnityEngine;
using BRAVATIA.Event;

public class NewUIExitPopup : MonoBehaviour
{
    protected static NewUIExitPopup instance = null;
    public static NewUIExitPopup I
    {
        get { return GetInstance(); }
    }

    protected static NewUIExitPopup GetInstance()
    {
        if(instance == null)
        {
            instance = FindObjectOfType<NewUIExitPopup>();

            if(instance == null)
            {
                instance = new GameObject(typeof(NewUIExitPopup).Name).AddComponent<NewUIExitPopup>();
            }
        }
        return instance;
    }

    /// <summary>
    /// Starts far in the past so the first OK press always passes the two-second guard.
    /// </summary>
    private float clickTime = -999f;

    void Awake()
    {
        NewUIManager.I.ui = NewUIManager.eUI.ExitPopup;

        NewUIManager.I.AddUIDic(NewUIManager.eUI.ExitPopup, gameObject);
        NewUIManager.I.UISetActive(NewUIManager.eUI.ExitPopup, false);
    }
    
    public void btnOk()
    {
        // realtimeSinceStartup ignores Time.timeScale. For example, a press at 10.0 s stores
        // clickTime, and a second press at 11.5 s gives 1.5 < 2, so it is ignored.
        if(Time.realtimeSinceStartup - clickTime < 2f)
            return;

		EventManager.Notify( EventEnum.eOpenPopup_ExitGame );
        clickTime = Time.realtimeSinceStartup;

        Singleton<SoundManager>.Instance.PlayClickUI();

        ProjectUI.i.SetActive(ProjectUI.UI.Intro);
        NewUIManager.I.ShowUI(NewUIManager.eUI.Intro, false);
    }

    public void btnCancel()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        NewUIManager.I.UISetActive(NewUIManager.eUI.ExitPopup, false);
    }
    
    public void btnResult()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        NewUIManager.I.UISetActive(NewUIManager.eUI.ExitPopup, false);
        NewUIManager.I.ShowUI(NewUIManager.eUI.Result, false);
    }
}
