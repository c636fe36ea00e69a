/*
 * Presents power-off, exit, restart and update choices. Each confirmed choice disables all four
 * buttons, and nothing here turns them back on. Power-off hands over to the NoticePowerOff UI.
 * Update first asks for confirmation through UiPopupOkCancel, then deletes a VseSPA folder beside
 * the data directory and appends a reset marker to a file in Unity's write cache.
 */
using System.IO;
using UnityEngine;

public class UiPowerOffPopup : UiRoot
{
    public static UiPowerOffPopup i;
    public UIButton bPowerOff;
    public UIButton bExitVSE;
    public UIButton bRestart;
    public UIButton bUpdate;

    protected override void Awake()
    {
        ui = UI.PowerOffPopup;
        base.Awake();
        i = this;
        this.gameObject.SetActive(false);
        dicStopMotionUi.Add(this, this.gameObject);
    }

    public void btnPowerOff()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        bPowerOff.isEnabled = false;
        bExitVSE.isEnabled = false;
        bRestart.isEnabled = false;
        bUpdate.isEnabled = false;

        ShowUI(UI.NoticePowerOff, true);
        UiNoticePowerOff.i.ShowMessageEndGame();
    }

    public void btnExitVSA()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        bPowerOff.isEnabled = false;
        bExitVSE.isEnabled = false;
        bRestart.isEnabled = false;
        bUpdate.isEnabled = false;
    }

    public void btnRestart()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        bPowerOff.isEnabled = false;
        bExitVSE.isEnabled = false;
        bRestart.isEnabled = false;
        bUpdate.isEnabled = false;
    }
    public void btnUpdate()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        string msg = TermModel.GetTermFromKey("VC_POPUP_UPDATE");
        // Only the OK callback is passed, so Cancel just closes the confirmation and the buttons
        // stay enabled.
        UiPopupOkCancel.i.OpenOkCancelPopup(msg, cbUpdateOk);
    }

    public void cbUpdateOk()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        ResetVSESPA();

        bPowerOff.isEnabled = false;
        bExitVSE.isEnabled = false;
        bRestart.isEnabled = false;
        bUpdate.isEnabled = false;

        // AppendAllText creates reset.txt if it is missing and otherwise appends another "reset"
        // to it.
        string resetPath = Caching.currentCacheForWriting.path + "/reset.txt";
        File.AppendAllText(resetPath, "reset");
    }

    public void ResetVSESPA()
    {
        Debug.LogWarning("VSESPA ResetVSESPA");
        // The path is resolved from Application.dataPath. Delete(true) removes the folder
        // recursively and is skipped when the folder does not exist.
        var resourceDirectory = new DirectoryInfo(Application.dataPath + "/../VseSPA/");
        if (resourceDirectory.Exists)
        {
            resourceDirectory.Delete(true);
        }
    }

    public void Quit()
    {
    }

    public void btnResult()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        ShowUI(UI.Result, false);
        SetActive(false);
    }

    public void btnCancel()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        SetActive(false);
    }
}
