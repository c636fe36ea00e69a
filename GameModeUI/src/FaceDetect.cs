/*
 * Declares a component type whose only member is a static field typed as itself.
 */
using UnityEngine;

public class FaceDetect : MonoBehaviour {

	public static FaceDetect i;
}
