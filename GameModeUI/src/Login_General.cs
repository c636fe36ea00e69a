/*
 * Simple ID and password login. The button handler selects the password input, then sends the ID
 * label's text and the input's value to APIService.Instance.Login.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 간편 로그인 UI
/// </summary>
public class Login_General : MonoBehaviour
{
    UILabel lbl_ID;
    UIInput UI_Input;

    void Start()
    {
        lbl_ID = GameObject.Find("lbl_ID").GetComponent<UILabel>();
        UI_Input = GameObject.Find("input_Password").GetComponent<UIInput>();
    }

    /// <summary>
    /// 로그인하기 버튼 콜백
    /// </summary>
    public void OnLoginButtonHit()
    {
        UI_Input.isSelected = true;

        APIService.Instance.Login(lbl_ID.text, UI_Input.value.ToString());
    }
}
