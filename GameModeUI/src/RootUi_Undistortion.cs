/*
 * Persistent holder for mirror and replay output. It exposes itself through the static i, survives
 * scene loads, and switches between the mirror and replay cameras by activating one and
 * deactivating the other.
 */
using UnityEngine;
using TOZ.ImageFX;

public class RootUi_Undistortion : MonoBehaviour {

    public static RootUi_Undistortion i;
    public Camera cameraMirror;
    public Camera cameraReplay;

    public UITexture uiTextureMirror;
    public UITexture uiTextureReplay;

    private Texture2D textureMirror;

    public PP_RadialUndistortion ud;



    void Awake() {

        // With two or more displays connected, every one of them is activated.
        if (Display.displays.Length >= 2) {
            for (int i = 0; i < Display.displays.Length; ++i) {
                Display.displays[i].Activate();
            }
        }
        

        i = this;

        DontDestroyOnLoad(this.gameObject);

        // The mirror buffer is a fixed 1280 by 720 RGB565 texture. SetMirrorTexture converts
        // whatever it receives into this buffer, while SetReplayTexture assigns the given texture
        // directly.
        textureMirror = new Texture2D(1280, 720, TextureFormat.RGB565, false);

        textureMirror.filterMode = FilterMode.Point;

        uiTextureMirror.mainTexture = textureMirror;
    }

    public void ShowMirror() {
        cameraMirror.gameObject.SetActive(true);
        cameraReplay.gameObject.SetActive(false);
    }

    public void ShowReplay() {
        cameraMirror.gameObject.SetActive(false);
        cameraReplay.gameObject.SetActive(true);
    }

    public void SetMirrorTexture( Texture texture ) {
        Graphics.ConvertTexture(texture, textureMirror);
    }
    
    public void SetReplayTexture( Texture texture ) {
        uiTextureReplay.mainTexture = texture;
    }
}
