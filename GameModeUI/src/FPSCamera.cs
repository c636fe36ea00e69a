/*
 * ExcuteCam shows a large centred button that starts an external executable and then loads the
 * Intro scene. FPSCameraScript moves and aims its transform and shows or hides everything under
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExcuteCam : MonoBehaviour
{
    private void OnGUI()
    {
        // The button covers the middle half of the screen in each direction.
        if (GUI.Button(new Rect(Screen.width / 4, Screen.height / 4, Screen.width / 2, Screen.height / 2), "Execute Camera"))
        {
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            process.EnableRaisingEvents = true;
            process.StartInfo.FileName = "..\\Camera\\Camera.exe";
            process.Start();

            UnityEngine.SceneManagement.SceneManager.LoadScene("Intro");
        }
    }
}

public class FPSCameraScript : MonoBehaviour
{
    List<GameObject> CameraChildren = new List<GameObject>();

    public bool ShowHide;

    void Awake()
    {
        // GetComponentsInChildren also returns this object's own Transform, so Hide deactivates
        // this GameObject too, and children inactive at Awake are not cached.
        foreach (Transform child in GetComponentsInChildren<Transform>())
        {
            CameraChildren.Add(child.gameObject);
        }
    }

    public void Show()
    {
        // ShowHide records the last Show or Hide call.
        ShowHide = true;
        foreach (GameObject child in CameraChildren)
        {
            child.SetActive(true);
        }
    }

    public void Hide()
    {
        ShowHide = false;
        foreach (GameObject child in CameraChildren)
        {
            child.SetActive(false);
        }
    }

    public void SetPosition(Vector3 pos)
    {
        transform.position = pos;
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public void SetForward(Vector3 forward)
    {
        transform.forward = forward;
    }

    public Vector3 GetForward()
    {
        return transform.forward;
    }
}
