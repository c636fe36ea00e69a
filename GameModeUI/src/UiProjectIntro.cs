/*
 * On every enable, the intro screen sets the frame rate to 60, raises OnEnable_UiProjectIntro,
 * hides both shot range overlays when they exist and calls ShowLogo. Disabling raises the matching
 * OnDisable event.
 */
using UnityEngine;
using BRAVATIA.Event;

public class UiProjectIntro : MonoBehaviour
{
    public static UiProjectIntro i;
    public GameObject vse_logo;
    public GameObject vse_logo_secretMode;


    void Awake()
    {
        i = this;
        vse_logo_secretMode.SetActive(false);
    }

    void Start()
    {
        ShowLogo();
    }

    void OnEnable()
    {
        Application.targetFrameRate = 60;

        EventManager.Notify(EventEnum.OnEnable_UiProjectIntro);
        if(UiShotRange.i != null)
        {
            UiShotRange.i.SetActive(false);
        }
        if (UiShotCarryRange.i != null)
        {
            UiShotCarryRange.i.SetActive(false);
        }
        ShowLogo();
    }

    void OnDisable()
    {
        EventManager.Notify(EventEnum.OnDisable_UiProjectIntro);
    }

    public void ShowLogo()
    {
    }

}
