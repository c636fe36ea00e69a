using UnityEngine;

/// <summary>
/// Keeps IME composition turned on the whole time, so text can be entered through an input method.
/// </summary>
public class IMEManager : MonoBehaviour
{
    void Awake() // Start 대신 Awake 호출
    {
        // Turned on in Awake, so it is already on before any Start methods run.
        Input.imeCompositionMode = IMECompositionMode.On;
    }

    void Update()
    {
        // 어떠한 이유로든 IME 모드가 꺼지면 즉시 다시 On으로 강제
        if (Input.imeCompositionMode != IMECompositionMode.On)
        {
            Input.imeCompositionMode = IMECompositionMode.On;
        }
    }
}
