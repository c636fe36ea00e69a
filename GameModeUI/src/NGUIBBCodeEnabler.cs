using UnityEngine;

/// <summary>
/// Turns on NGUI BBCode for the label and sets its text again, so markup already in the text is
/// rendered.
/// </summary>
[RequireComponent(typeof(UILabel))] // UILabel 컴포넌트가 필수임을 명시
public class NGUIBBCodeEnabler : MonoBehaviour
{
    [SerializeField] private int unitFontSize = 14; // 1 단위가 실제 몇 픽셀이 되는지 설정 (반드시 초기값 설정 필요)

    void Awake()
    {
        UILabel label = GetComponent<UILabel>();
        if (label != null)
        {
            // 1. 인코딩 켜기
            label.supportEncoding = true;

            // 2. 텍스트 굽기(Baking) 및 크기 갱신 트리거
            string currentText = label.text;
            // Clearing the text first and then setting the same value makes NGUI process it again.
            label.text = ""; // 비운 뒤
            label.text = currentText; // 다시 넣으면 그 시점에 [i] 와 [0.8x) 가 굽혀짐
        }
    }
}
