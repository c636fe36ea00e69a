using UnityEngine;

/// <summary>
/// Hands the shot-service answers that screens wait for to them; APIService calls it.
/// </summary>
public class APIHandle : MonoBehaviour
{
    //--> Singleton
    public static APIHandle Instance;
    //<-- Singleton

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    //Recv_Login CallBack
    System.Action<JSONObject> LoginCB;
    public void SetLoginCallback(System.Action<JSONObject> LoginCallback)
    {
        LoginCB = LoginCallback;
    }

    /// <summary>
    /// data is the signed-in user (_id, nickName, mulligan, concedeDistance, teeHeight,
    /// teePosition, playerLevel).
    /// </summary>
    public void Recv_Login(JSONObject data)
    {
        if (LoginCB != null)
        {
            LoginCB(data);
        }
    }
}
