/*
 * Shows one of three mutually exclusive shot-outcome banners. Every time the panel is enabled, a
 * coroutine hides it through GUIManager after 2 s of real time.
 */
using UnityEngine;
using System.Collections;

public class UI_Shot_Result : IGUI
{
    [SerializeField] private GameObject ob;
    [SerializeField] private GameObject waterhazard;
    [SerializeField] private GameObject niceShot;

    public void OB()
    {
        ob.SetActive(true);
        waterhazard.SetActive(false);
        niceShot.SetActive(false);
    }

    public void WaterHazard()
    {
        ob.SetActive(false);
        waterhazard.SetActive(true);
        niceShot.SetActive(false);
    }

    public void NiceShot()
    {
        ob.SetActive(false);
        waterhazard.SetActive(false);
        niceShot.SetActive(true);
    }
    private void OnEnable()
    {
        StartCoroutine(HideUI());
    }

    IEnumerator HideUI()
    {
        // WaitForSecondsRealtime ignores Time.timeScale, so the panel still hides while the game
        // is paused.
        yield return new WaitForSecondsRealtime(2.0f);
        GUIManager.Instance.HideUI<UI_Shot_Result>();
    }
}
