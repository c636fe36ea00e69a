/*
 * Shows the pressed object while the button is held, and restores the normal one on release or
 * when the component is disabled.
 */
using UnityEngine;

public class JayBtnChange : MonoBehaviour
{
    public GameObject objNormal;
    public GameObject objClick;

    private void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            objNormal.SetActive(false);
            objClick.SetActive(true);
        }
        else
            ResetButtonState();
    }

    private void OnDisable()
    {
        ResetButtonState();
    }

    private void ResetButtonState()
    {
        if (objNormal != null) objNormal.SetActive(true);
        if (objClick != null) objClick.SetActive(false);
    }
}
