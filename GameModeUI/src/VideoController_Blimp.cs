/*
 * Shows the VideoPlayer's texture on this object's material and starts playback.
 */
using UnityEngine;
using UnityEngine.Video;

public class VideoController_Blimp : MonoBehaviour {
    public VideoPlayer movTexture;

    void Start () {
        GetComponent<Renderer>().material.mainTexture = movTexture.texture;
        movTexture.Play();
    }
}
