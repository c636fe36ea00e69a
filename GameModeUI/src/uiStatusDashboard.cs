/*
 * Status panel that, while enabled, refreshes every half second. The sensor icon follows
 * UtilUnit.CheckSensorConnect, both camera icons are set to "icoProblem", and the labels are
 * filled from UiSerialRegister.i. Start hides the panel, so polling only lasts until then and
 * resumes after Show(true).
 */
using UnityEngine;

public class UiStatusDashboard : MonoBehaviour
{
    public static UiStatusDashboard i;
    public UISprite sprFrontCamera;
    public UISprite sprBackCamera;
    public UISprite sprSensorNetwork;

    public UILabel lblVersion;
    public UILabel lblSerialNumber;
    public UILabel lblLicenseKey;

    void Awake()
    {
        i = this;
        // Puts the panel at its parent's origin whatever its scene position.
        transform.localPosition = Vector3.zero;
    }

    // Start is called before the first frame update
    void Start()
    {
        Show(false);
    }

    private void OnEnable()
    {
        // The labels are still filled each tick but stay hidden after each enable.
        lblSerialNumber.gameObject.SetActive(false);
        lblLicenseKey.gameObject.SetActive(false);

        // Cancelling first keeps a single repeating call when the panel is enabled again.
        CancelInvoke("UpdateStatus");
        InvokeRepeating("UpdateStatus", 0f, 0.5f);
    }

    private void OnDisable()
    {
        CancelInvoke("UpdateStatus");
    }

    public void Show(bool active)
    {
        gameObject.SetActive(active);
    }

    public void UpdateStatus()
    {
        if (UtilUnit.CheckSensorConnect())
        {
            sprSensorNetwork.spriteName = "icoAvailable";
        }
        else
        {
            sprSensorNetwork.spriteName = "icoProblem";
        }

        sprFrontCamera.spriteName = "icoProblem";
        sprBackCamera.spriteName = "icoProblem";

        lblSerialNumber.text = "Serial Number : " + UiSerialRegister.i.strSerialNumber;
        // Reads indexes 0 to 3, so arrLicenseKey needs at least four entries.
        lblLicenseKey.text = "License Key : " + UiSerialRegister.i.arrLicenseKey[0] + "-" + UiSerialRegister.i.arrLicenseKey[1] +
            "-" + UiSerialRegister.i.arrLicenseKey[2] + "-" + UiSerialRegister.i.arrLicenseKey[3];
    }

    public void OnBtnBack()
    {
        Show(false);
    }
}
