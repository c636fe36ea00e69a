using System;
using System.Collections.Generic;
using BestHTTP;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The shot service's sign-in, record and payment calls. Each is a JSON POST under
/// VCMSCConstants.MSCBaseUrl carrying the signed-in user's token (GameInfo.UserToken); the
/// service answers {"status":200,"data":{...}} and the data goes where the program waits for it.
/// </summary>
public class APIService
{
    static APIService instance;
    public static APIService Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new APIService();
            }
            return instance;
        }
    }

    /// <summary>
    /// One JSON POST to the shot service.
    /// </summary>
    private class APIProtocol : MSCBaseProtocol
    {
        private readonly Dictionary<string, object> body;

        public APIProtocol(string url, Dictionary<string, object> body)
            : base(GameInfo.UserToken, url, HTTPMethods.Post)
        {
            this.body = body;
        }

        protected override void ComposeHeaders(HTTPRequest request)
        {
            base.ComposeHeaders(request);
            request.AddHeader("Content-Type", "application/json");
        }

        protected override void ComposeFields(HTTPRequest request)
        {
            ComposeFields(body);
        }
    }

    /// <summary>
    /// Sends body (a dictionary, or a model whose public fields are sent) and hands the answer's
    /// data to onData; a failure is only logged.
    /// </summary>
    private void Post(APIType type, string url, object body, Action<JToken> onData)
    {
        var fields = body as Dictionary<string, object> ?? JObject.FromObject(body).ToObject<Dictionary<string, object>>();
        new APIProtocol(url, fields).Request(
            response => onData(JObject.Parse((string)((MSCBaseResponseData)response).data)["data"]),
            error => Debug.LogError("APIService " + type + " error : " + error));
    }

    /// <summary>
    /// Signs the user in; the token is kept for later calls and the user goes to the screen that
    /// waits for a login (APIHandle).
    /// </summary>
    public void Login(string id, string pw)
    {
        var body = new Dictionary<string, object> { { "id", id }, { "password", pw } };
        Post(APIType.LOGIN_NORMAL, "/v2/user/login", body, data =>
        {
            GameInfo.UserToken = (string)data["token"];
            if (APIHandle.Instance != null)
            {
                APIHandle.Instance.Recv_Login(new JSONObject(data.ToString()));
            }
        });
    }

    /// <summary>
    /// Records a session; its id is kept on the session, then the shot waiting for it is posted
    /// (OnlineServiceManager.OnSessionCreated).
    /// </summary>
    public void SessionRecord(SessionModel session)
    {
        Post(APIType.SESSION_CREATE, "/v2/session", session, data =>
        {
            session.SessionId = (string)data["sessionId"];
            OnlineServiceManager.Instance.OnSessionCreated();
        });
    }

    public void ShotRecord(ShotModel shot)
    {
        Post(APIType.SHOT_CREATE, "/v2/shot", shot, data =>
        {
            Debug.Log("APIService ShotRecord : " + data);
        });
    }

    /// <summary>
    /// Charges a member for count uses of type; the answer is only logged, since the caller does
    /// not wait for it.
    /// </summary>
    public void MinusPayment(string id, PAYMENT_TYPE type, int count)
    {
        var body = new Dictionary<string, object> { { "userId", id }, { "paymentType", (int)type }, { "count", count } };
        Post(APIType.MINUS_PAYMENT, "/v2/payment/minus", body, data =>
        {
            Debug.Log("APIService MinusPayment : " + data);
        });
    }
}
