/*
 * Device reconnect prompt that registers itself, hidden, with NewUIManager and shows a reconnect
 * message with its button. Its OK button opens the device settings, first opening the in-game
 * options when not on the mode page. It also closes itself on any frame where VSEBLEManager
 * reports a connection.
 */
using UnityEngine;

public class NewUIReConeect : MonoBehaviour
{
    #region INIT : this is singleton
    protected static NewUIReConeect instance;
    public static NewUIReConeect I { get { return GetInstance(); } }
    protected static NewUIReConeect GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<NewUIReConeect>();
            if (instance == null)
            {
                instance = new GameObject(typeof(NewUIReConeect).Name).AddComponent<NewUIReConeect>(); //make instance if it is not found
            }

        }
        return instance;

    }
    private void Awake()
    {
        instance = this;
        NewUIManager.I.ui = NewUIManager.eUI.DeviceReConnect;
        NewUIManager.I.AddUIDic(NewUIManager.eUI.DeviceReConnect, this.gameObject);
        NewUIManager.I.UISetActive(NewUIManager.eUI.DeviceReConnect, false);
    }
    #endregion

    public UILabel lbMSG;
    public GameObject objBtn;

    /// <summary>
    /// Resets the prompt: fixed message, indicator off, OK button visible.
    /// </summary>
    public void Init()
    {
        lbMSG.text = "Re Connect Device?";
        ProjectUI.i.SetIndicator(false);
        objBtn.SetActive(true);
    }

    public void btnOk()
    {
        // Off the mode page, the in-game options open before device settings. Both paths then hide
        // this prompt.
        if(!VSEBLEManager.I.bIsModePage)
        {
            NewUIInGame.I.btnOption();
            NewUIManager.I.ShowUI(NewUIManager.eUI.DeviceSettings, false);
            NewUIManager.I.UISetActive(NewUIManager.eUI.DeviceReConnect, false);
            return;
        }
        NewUIManager.I.ShowUI(NewUIManager.eUI.DeviceSettings, false);
        NewUIManager.I.UISetActive(NewUIManager.eUI.DeviceReConnect, false);
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame, so a reconnection hides the prompt without a button press.
        if(VSEBLEManager.I.IsConnected)
            NewUIManager.I.UISetActive(NewUIManager.eUI.DeviceReConnect, false);
    }
}
