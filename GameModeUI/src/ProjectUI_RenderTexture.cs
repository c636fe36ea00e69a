/*
 * Owns the render texture shown by a UITexture on this object, sizes it from the first landscape
 * display and the current settings, and shifts the object sideways. Event_VSE_SettingDataChange
 * recomputes the size and the shift. It runs from Start, from each OnEnable and on every
 * settings-change event registered in Awake. Callers push frames in with SetRenderTexture. Start
 * deactivates the object, so it stays hidden until SetActiveRenderTexture(true) is called.
 */
using UnityEngine;
using BRAVATIA.Event;

public class ProjectUI_RenderTexture : MonoBehaviour {

    public static ProjectUI_RenderTexture i;
    /// <summary>
    /// Owned here: it is destroyed on reallocation and in OnDestroy.
    /// </summary>
    Texture backBuffer; // Render Texture

    int screenW = 1024;
    int screenH = 768;

    // 샷 인포 / TV 화면의 중앙 정렬을 위한 변수
    public static int sideMoveLength = 0;			// 부족한 화면 폭을 채우기 위해 이동한 거리

    void Awake() {
        i = this;

        for (int i = 0; i < Display.displays.Length; ++i) {
            if (Display.displays[i].systemWidth > Display.displays[i].systemHeight) {
                screenW = Display.displays[i].systemWidth;
                screenH = Display.displays[i].systemHeight;
                break;
            }
        }

        // Removing before registering keeps the handler from being attached twice.
        EventManager.Remove(EventEnum.VSE_SettingDataChange, Event_VSE_SettingDataChange);
        EventManager.Register(EventEnum.VSE_SettingDataChange, Event_VSE_SettingDataChange, false);
    }

    // Use this for initialization
    void Start() {
        Event_VSE_SettingDataChange(null);
        gameObject.SetActive(false);
    }

    void OnEnable() {
        Event_VSE_SettingDataChange(null);
    }

    void OnDestroy() {
        EventManager.Remove(EventEnum.VSE_SettingDataChange, Event_VSE_SettingDataChange);
        Destroy(backBuffer);
    }

    public void Event_VSE_SettingDataChange(object[] args) {
        //설정값에 따라서 랜더링 타켓 해상도 수정
        int targetW = screenW;
        int targetH = screenH;

        if (VSE_Setting.i != null && VSE_Setting.i.vse_data != null) {
            // Secret mode, or pro mode while UiShotInfo exists, replaces the display size with a
            // 1024x768 base.
            if (VSE_Setting.i.GetSecretMode()) {
                targetW = 1024;
                targetH = 768;
            }

            if (UiShotInfo.i != null) {
                if (VSE_Setting.i.GetProModeOn()) {
                    targetW = 1024;
                    targetH = 768;
                }
            }

            if (VSE_Setting.i.GetProModeOn()) {
                sideMoveLength = 0;
            } else {
                sideMoveLength = VSE_Setting.i.GetScreenMoveLength();
            }

            // The width grows by twice the absolute shift so the shifted image still covers both
            // sides: a shift of -100 on a 1920-wide target gives 2120.
            targetW += Mathf.Abs(2 * sideMoveLength);
        }

        // Only a width change reallocates the texture; a change of height alone keeps the existing
        // texture and UITexture size.
        if (backBuffer == null || backBuffer.width != targetW) {
            if (backBuffer != null) {
                // DestroyImmediate frees the old texture at once, before the replacement is
                // created.
                DestroyImmediate(backBuffer);
            }
            // The third argument requests a 32-bit depth buffer for the new render texture.
            backBuffer = new RenderTexture(targetW, targetH, 32, Define.ScreenRenderTextureFormat);

            var texture = GetComponent<UITexture>();
            texture.mainTexture = backBuffer;
            texture.width = targetW;
            texture.height = targetH;
        }

        //x축 이동
        Vector3 v = new Vector3(sideMoveLength, 0.0f, 0.0f);
        // The whole UITexture is moved along x by the shift, for example 100 units right when
        // sideMoveLength is 100.
        gameObject.transform.localPosition = v;
    }

    public void SetRenderTexture(RenderTexture rt) {
        // For a whole-texture copy, Graphics.CopyTexture needs the source to match backBuffer's
        // size and a compatible format.
        Graphics.CopyTexture(rt, backBuffer);
    }

    public void SetActiveRenderTexture(bool active) {
        if (null != gameObject) {
            gameObject.SetActive(active);
        }
    }
}
