/*
 * Stores the latest instance in the static field i during Awake, so other code can reach it.
 */
using BTM;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Rect = UnityEngine.Rect;

public class FaceDetect2 : MonoBehaviour {
	public static FaceDetect2 i;

	void Awake(){
		i = this;
	}

	void Start () {
	}

	void InitThread(){
	}

	void Update () {
	}
}
