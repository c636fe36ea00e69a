using System.Collections;
using UnityEngine;

/// <summary>
/// Sign-in through the shop: opens the shop's login page in the browser and then reports the
/// result of the subscription check to the login screen (NewUILogin.eloginState). A subscription
/// is a purchase: only a confirmed active subscription may pass, and none is confirmed here, so
/// the result is Fail and the login screen sends the user to the shop.
/// </summary>
public class SubscriptionManager : MonoBehaviour
{
    static SubscriptionManager instance;

    public static SubscriptionManager I
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SubscriptionManager>();
                if (instance == null)
                    instance = new GameObject(typeof(SubscriptionManager).Name).AddComponent<SubscriptionManager>();
            }
            return instance;
        }
    }

    public bool bHasActiveSubscription { get; private set; }

    public void OpenShopifyLoginBrowser()
    {
        Application.OpenURL(NewUILogin.I.strShopURL + "account/login");
        StopCoroutine("WaitLoginResult");
        StartCoroutine("WaitLoginResult");
    }

    // The result comes after the login screen has set its Wait state.
    IEnumerator WaitLoginResult()
    {
        yield return null;
        bHasActiveSubscription = false;
        Debug.LogWarning("SubscriptionManager : no active subscription confirmed");
        NewUILogin.I.eloginState = bHasActiveSubscription ? NewUILogin.eLoginState.eLoginState_Success : NewUILogin.eLoginState.eLoginState_Fail;
    }
}
