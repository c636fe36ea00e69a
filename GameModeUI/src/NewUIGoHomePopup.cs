/*
 * Popup asking whether to leave the game for mode select, and shots through VSEBLEManager are
 * disabled while it is shown. OK switches to the mode-select UI, flags it as opened from in-game,
 * hides the popup and exits the game scene. Cancel re-enables shots and restores the in-game HUD.
 */
using UnityEngine;

public class NewUIGoHomePopup : MonoBehaviour
{
    protected static NewUIGoHomePopup instance = null;
    public static NewUIGoHomePopup I
    {
        get { return GetInstance(); }
    }

    protected static NewUIGoHomePopup GetInstance()
    {
        if(instance == null)
        {
            instance = FindObjectOfType<NewUIGoHomePopup>();

            if(instance == null)
            {
                instance = new GameObject(typeof(NewUIGoHomePopup).Name).AddComponent<NewUIGoHomePopup>();
            }
        }
        return instance;
    }

    void Awake()
    {
        NewUIManager.I.ui = NewUIManager.eUI.GoHomePopup;

        NewUIManager.I.AddUIDic(NewUIManager.eUI.GoHomePopup, gameObject);
        
        // Hidden by deactivating the GameObject directly after registration, rather than through
        // NewUIManager.UISetActive.
        gameObject.SetActive( false );
    }

    private void OnEnable() {
        VSEBLEManager.I.bIsShotEnable = false;
    }

    public void btnOk()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        NewUIManager.I.ShowUI(NewUIManager.eUI.ModeSelect, false);
        NewUIModeSelect.I.isInGameOpen = true;
        NewUIManager.I.UISetActive(NewUIManager.eUI.GoHomePopup, false);
        ProjectUI.i.SetActive(ProjectUI.UI.Intro);
        NewUIManager.I.ExitGameScene();
    }

    public void btnCancel()
    {
        // Undoes the shot block set in OnEnable before the HUD comes back.
        VSEBLEManager.I.bIsShotEnable = true;
        Singleton<SoundManager>.Instance.PlayClickUI();
        GUIManager.Instance.ShowUI<UI_Ball_Point>();
        GUIManager.Instance.GetUI<UI_Ball_Point>().UpdatePos();
        GUIManager.Instance.ShowUI<UI_PlayerInfo>();
        GUIManager.Instance.ShowUI<UI_Minimap>();
        NewUIManager.I.UISetActive(NewUIManager.eUI.GoHomePopup, false);
    }
}
