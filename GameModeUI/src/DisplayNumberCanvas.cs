/*
 * Points the attached Canvas at display index 0 when it wakes, and logs an error and stops if the
 * object has no Canvas.
 */
using UnityEngine;

public class DisplayNumberCanvas : MonoBehaviour {

    public bool bKioskCamera = false;

    public int targetDisplayNumber = 2;

    void Awake()
    {
        var canvas = GetComponent<Canvas>();
        if(null == canvas) {
            Debug.LogError("Error...  if(null == canvas)...");
            return;
        }
        canvas.targetDisplay = 0;
    }

	// Use this for initialization
	void Start () {
	
	}
}
