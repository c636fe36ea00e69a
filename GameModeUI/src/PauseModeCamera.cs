/*
 * Freezes game time and lets the user fly the main camera with the mouse, then puts the camera
 * back when play resumes. Pause(true) saves the camera pose, loads speeds from an XML file and
 * starts a coroutine that polls the mouse every frame while the pause flag holds. Because `yield
 * return null` is not scaled by time, that loop keeps running at timeScale 0. Pause(false)
 * restores the saved pose and stops all coroutines on this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class PauseModeCamera : MonoBehaviour
{
    Camera cam;
    
    Vector3 camPos;
    Quaternion camQuat;

    /// <summary>
    /// These defaults apply until InitData reads the XML, and the catch below sets them again if
    /// reading fails.
    /// </summary>
    float moveSpeed = 1;
    float rotateSpeed = 0.1f;

    bool m_bPauseOn;
    /// <summary>
    /// Last sampled mouse position; each drag frame uses the delta from it and then moves it
    /// forward, so motion is per frame rather than cumulative.
    /// </summary>
    Vector3 mousePos;

    public bool bPauseOn
    {
        get { return m_bPauseOn; }
        private set { m_bPauseOn = value; }
    }

    void Awake()
    {
        m_bPauseOn = false;
        cam = Camera.main;
    }
    
    public void Pause(bool bPause)
    {
        m_bPauseOn = bPause;
        
        Time.timeScale = (bPause == true) ? 0 : 1;
        if (bPause == true)
        {
            InitData();
            StartCoroutine(InputProcess());
        }
        else
        {
            // Restores the pose saved by the most recent Pause(true), undoing any flying done
            // while paused.
            cam.transform.position = camPos;
            cam.transform.rotation = camQuat;

            StopAllCoroutines();
        }

    }

    void InitData()
    {
        camPos = cam.transform.position;
        camQuat = cam.transform.rotation;
        mousePos = Input.mousePosition;

        try
        {
            XmlDocument data = new XmlDocument();
            // With no resolver, the load does not fetch external resources such as referenced
            // DTDs.
            data.XmlResolver = null;
            data.Load(Application.streamingAssetsPath + "/Data/test_mode.xml");

            // Expects a TestMode root holding CamMoveSpeed and CamRotateSpeed; a missing node or
            // unparsable text throws, and the catch resets both speeds even if the first one had
            // parsed.
            moveSpeed   = float.Parse(data.SelectSingleNode("TestMode/CamMoveSpeed").InnerText);
            rotateSpeed = float.Parse(data.SelectSingleNode("TestMode/CamRotateSpeed").InnerText);
        } catch (System.Exception e)
        {
            moveSpeed = 1;
            rotateSpeed = 0.1f;
            Debug.Log(e.ToString());
        }


       
    }

    IEnumerator InputProcess()
    {
        while (bPauseOn)
        {
            InputMouse();
            yield return null;
        }

    }

    void InputMouse()
    {
        // Resetting on the press frame makes the first drag delta zero, so the camera does not
        // jump by the distance moved while no button was held.
        if ((Input.GetMouseButtonDown(0) == true) || (Input.GetMouseButtonDown(1) == true) || (Input.GetMouseButtonDown(2) == true))
        {
            mousePos = Input.mousePosition;
        }

        // 카메라 회전
        if (Input.GetMouseButton(0) == true)
        {
                // Example: a 20 px drag to the right with rotateSpeed 0.1 gives rot.x 2, a -2
                // degree turn about the camera's local Y axis.
                Vector3 rot = (Input.mousePosition - mousePos) * rotateSpeed;
                mousePos = Input.mousePosition;
            
                cam.transform.rotation = cam.transform.rotation * Quaternion.Euler(rot.y, -rot.x, 0);
                
                Vector3 forward, right, up;
                
                // Re-levels the camera after the local turn: right is flattened onto the
                // horizontal plane, forward is built perpendicular to it, and up is rebuilt,
                // removing any roll.
                right = cam.transform.right;
                right.y = 0;
                right.Normalize();

                up = Vector3.Cross(right, cam.transform.up.normalized);
                
                forward = up.normalized;
                up = Vector3.Cross(forward, right);

                cam.transform.up = up;
                cam.transform.LookAt(cam.transform.position + forward);

            
            // 카메라 이동
        } else if (Input.GetMouseButton(1) == true)
        {
            // Pans in the camera plane; with moveSpeed 1, a 20 px drag to the right moves the
            // camera 20 world units along its right axis.
            Vector3 moveVector = (Input.mousePosition - mousePos) * moveSpeed;
            mousePos = Input.mousePosition;

            Vector3 vMove = cam.transform.right * moveVector.x;
            vMove = vMove + cam.transform.up * moveVector.y;

            cam.transform.position = cam.transform.position + vMove;
        }
        else if(Input.GetMouseButton(2) == true)
        {
            Vector3 moveVector = (Input.mousePosition - mousePos) * moveSpeed;
            mousePos = Input.mousePosition;

            // Vertical drag dollies along the view direction; horizontal drag is ignored.
            Vector3 vMove = cam.transform.forward * moveVector.y;
            
            cam.transform.position = cam.transform.position + vMove;
        }

    }



}
