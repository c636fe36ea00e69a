/*
 * Points the attached camera's output at display index 0 when it wakes.
 */
using UnityEngine;

public class DisplayNumber : MonoBehaviour {

    public bool bKioskCamera = false;

    public int targetDisplayNumber = 2;

    void Awake()
    {
        GetComponent<Camera>().targetDisplay = 0;
    }

	// Use this for initialization
	void Start () {
	
	}
}
