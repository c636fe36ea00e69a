using System.Collections;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Sign-in through the shop: opens the shop's login page in the browser for a new sign-in, then asks
/// the shop whether that sign-in's customer holds an active subscription and reports the result to
/// the login screen (NewUILogin.eloginState): Success with an active subscription, Fail without one
/// (the login screen sends the user to the shop), Error when the shop does not answer. A
/// subscription is a purchase: nothing else passes this check.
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
        string login = System.Guid.NewGuid().ToString("N");
        Application.OpenURL(NewUILogin.I.strShopURL + "account/login?login=" + login);
        StopAllCoroutines();
        StartCoroutine(WaitLoginResult(login));
    }

    // The result comes after the login screen has set its Wait state.
    IEnumerator WaitLoginResult(string login)
    {
        bHasActiveSubscription = false;
        using (var request = UnityWebRequest.Get(NewUILogin.I.strShopURL + "apps/subscription/status?login=" + login))
        {
            yield return request.SendWebRequest();
            if (request.result != UnityWebRequest.Result.Success)
            {
                Debug.LogWarning("SubscriptionManager : the shop did not answer : " + request.error);
                NewUILogin.I.eloginState = NewUILogin.eLoginState.eLoginState_Error;
                yield break;
            }
            JObject answer = JObject.Parse(request.downloadHandler.text);
            bHasActiveSubscription = (string)answer["subscription"] == "active";
            // The signed-in customer's token goes with the program's later server calls.
            if (bHasActiveSubscription)
                GameInfo.UserToken = (string)answer["token"];
        }
        Debug.Log("SubscriptionManager : active subscription " + bHasActiveSubscription);
        NewUILogin.I.eloginState = bHasActiveSubscription ? NewUILogin.eLoginState.eLoginState_Success : NewUILogin.eLoginState.eLoginState_Fail;
    }
}
