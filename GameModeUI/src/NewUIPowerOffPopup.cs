/*
 * Kiosk power-off popup that registers itself, hidden, with NewUIManager. Its buttons show the
 * power-off notice, quit the application, or close the popup. After an OK/Cancel confirmation, the
 * update button deletes the VseSPA folder, appends a reset marker in the cache folder and quits.
 * Every action that leaves the screen first blocks kiosk input and disables the exit and update
 * buttons, so they cannot be pressed again.
 */
using UnityEngine;

public class NewUIPowerOffPopup : MonoBehaviour
{
    #region INIT : this is singleton
    protected static NewUIPowerOffPopup instance;
    public static NewUIPowerOffPopup I { get { return GetInstance(); } }
    protected static NewUIPowerOffPopup GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<NewUIPowerOffPopup>();
            if (instance == null)
            {
                instance = new GameObject(typeof(NewUIPowerOffPopup).Name).AddComponent<NewUIPowerOffPopup>(); //make instance if it is not found
            }

        }
        return instance;

    }
    /// <summary>
    /// Registers under PowerOffPopup with NewUIManager and stays hidden until shown.
    /// </summary>
    private void Awake()
    {
        NewUIManager.I.ui = NewUIManager.eUI.PowerOffPopup;
        NewUIManager.I.AddUIDic(NewUIManager.eUI.PowerOffPopup, this.gameObject);
        NewUIManager.I.UISetActive(NewUIManager.eUI.PowerOffPopup, false);
    }
    #endregion

    public UIButton bExitVSE;
    public UIButton bUpdate;
    public void btnPowerOff()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        NewUIKioskInputBlock.I.SetActive(true);
        bExitVSE.isEnabled = false;
        bUpdate.isEnabled = false;
        NewUIManager.I.ShowUI(NewUIManager.eUI.NoticePowerOff, true);
        UiNoticePowerOff.i.ShowMessageEndGame();
    }

    public void btnExitVSA()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        NewUIKioskInputBlock.I.SetActive(true);
        bExitVSE.isEnabled = false;
        bUpdate.isEnabled = false;
        NewUIManager.I.Quit();
    }

    public void btnCancel()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        NewUIManager.I.UISetActive(NewUIManager.eUI.PowerOffPopup, false);
    }

    public void btnUpdate()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        string title = TermModel.GetTermFromKey("VC_POPUP_UPDATE");

        // Only OK has a handler; Cancel passes null.
        UiPopupOkCancel.i.OpenOkCancelPopup(title, cbUpdateOk, null);
    }

    public void cbUpdateOk()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        NewUIKioskInputBlock.I.SetActive(true);

        // The folder is deleted and the marker is written before Quit runs.
        ResetVSESPA();

        bExitVSE.isEnabled = false;
        bUpdate.isEnabled = false;

        // Appends, so each confirmed update adds "reset" to the same file again.
        System.IO.File.AppendAllText(Caching.currentCacheForWriting.path + "/reset.txt", "reset");

        NewUIManager.I.Quit();
    }

    public void ResetVSESPA()
    {
        Debug.LogWarning("VSESPA ResetVSESPA");
        // VseSPA sits one level above the data folder. Delete(true) removes it with all its
        // contents, and a missing folder is skipped.
        var dirPath = Application.dataPath + "/../VseSPA/";

        var dir = new System.IO.DirectoryInfo(dirPath);
        if (dir.Exists)
            dir.Delete(true);
    }
}
