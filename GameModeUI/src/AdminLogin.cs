/*
 * Admin login panel: a password input is checked against a fixed string, and the result is
 * reported through callbacks that the owning UI sets. Closing the panel reports through a third
 * callback and shows a message object, and a separate call hides it again. The setters must run
 * before the button handlers, because the callbacks are invoked without null checks.
 */
using UnityEngine;
using System;
using static Define;

/// <summary>
/// 간편 로그인 UI
/// </summary>
public class AdminLogin : IGUI
{
    private UIInput AdminPW = null;
    private System.Action LoginSuccessCallback = null;
    private System.Action LoginWindowCloseCallback = null;
    private System.Action LoginFailureCallback = null;
    public GameObject JalvitixMessage;

    // ------------------------------------------------------------------------------------------------

    void Awake()
    {
    }

    void Start()
    {
        // The input is found by object name across the scene, so the first active object named
        // input_Password is the one used.
        AdminPW = GameObject.Find("input_Password").GetComponent<UIInput>();
    }

    public void SetLoginSuccessCallback(System.Action cb)
    {
        LoginSuccessCallback = cb;
    }

    public void SetLoginFailureCallback(System.Action cb)
    {
        LoginFailureCallback = cb;
    }

    public void SetLoginWindowCloseCallback(System.Action cb)
    {
        LoginWindowCloseCallback = cb;
    }

    public void OnAdminLogin()
    {
        if (AdminPW.value == "ADMIN_PASSWORD_PLACEHOLDER")
        {
            Singleton<SoundManager>.Instance.PlayClickUI();
            this.LoginSuccessCallback();
        }
        else
            LoginFailureCallback();
    }

    public void CloseLoginWindow()
    {
        this.LoginWindowCloseCallback();
        JalvitixMessage.SetActive(true);
    }

    public void HideJalviTixMessage()
    {
        JalvitixMessage.SetActive(false);
    }
}
