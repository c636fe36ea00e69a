/*
 * Base for server requests: it adds the timezone, service code and token headers, sends through
 * the HTTP layer and runs each reply through one shared check chain. That chain rejects transport
 * failures, a fixed error body, unparsable JSON and an inner status other than 200, reporting them
 * through the error callback. Subclasses call the three-argument OnRequestFinished with
 * returnDirectly false and post-process the string data it returns. The default handler passes
 * true, so the whole body goes straight to the callback.
 */
using System;
using BestHTTP;
using Newtonsoft.Json;
using UnityEngine;

public class MSCBaseResponseData : AbstractResponseData
{
    public int status;
    public object data;
}

public class MSCBaseProtocol : AbstractProtocol
{
    /// <summary>
    /// Sent as the vcinc-token header; stays null when the constructor got an empty token.
    /// </summary>
    protected readonly string _accessToken;    // in Request Header
    protected MSCBaseResponseData _response;

    /// <summary>
    /// Path relative to the base URL, used in log and error messages; SetUrl keeps it in step with
    /// the real target.
    /// </summary>
    string _requestUrl = string.Empty;

    /// <summary>
    /// Constructor MSCBaseProtocol
    /// </summary>
    /// <param name="token">MSC Access Token</param>
    /// <param name="requestUrl">MSC Base URL</param>
    /// <param name="method">MSC request method</param>
    public MSCBaseProtocol(string token, string requestUrl, HTTPMethods method) 
        : base(VCMSCConstants.MSCBaseUrl, requestUrl, method)
    {
        // An empty token skips storing both the token and the path, so error messages then carry
        // an empty URL.
        if (token == null || token == string.Empty)
            return;

        this._accessToken = token;
        this._requestUrl = requestUrl;
    }

    protected void SetUrl(string targetUrl)
    {
        this._requestUrl = targetUrl;
        SetUrl(VCMSCConstants.MSCBaseUrl, targetUrl);
    }

    /// <summary>
    /// Both callbacks are stored before sending because OnRequestFinished reads them when the reply
    /// arrives.
    /// </summary>
    public override bool Request(Action<AbstractResponseData> action, Action<AbstractResponseError> actionError)
    {
        this._actionResponse = action;
        this._actionError = actionError;
        return Request(new OnRequestFinishedDelegate(OnRequestFinished));
    }

    protected override void ComposeFields(HTTPRequest request)
    {
    }

    protected override void ComposeHeaders(HTTPRequest request)
    {
        Debug.LogWarning(" MSCBaseProtocol : ComposeHeaders _accessToken set = " + !string.IsNullOrEmpty(_accessToken));
        if (request == null)
            return;

        request.AddHeader("timezone", GetTimeZone());
        request.AddHeader("service-code", VCMSCConstants.MSCPlatformCode);
        request.AddHeader("vcinc-token", _accessToken);

        base.ComposeHeaders(request);
    }

    /// <summary>
    /// Always reports the same zone, whatever the device setting.
    /// </summary>
    public static string GetTimeZone()
    {
        return "Asia/Seoul";
    }

    /// <summary>
    /// Returns null on every failure path after reporting through _actionError, except a missing
    /// response with retries left, which is not reported.
    /// </summary>
    protected MSCBaseResponseData OnRequestFinished(HTTPRequest request, HTTPResponse response, bool returnDirectly)
    {
        var errorType = CheckResponse(request, response, out var msg);
        if (errorType != Constants.InternalError.None) {
            Debug.LogWarning("OnRequestFinished ERROR ! " + _requestUrl + ", msg = " + msg);
            if (response == null)
            {
                Debug.LogError("request.State: " + request.State + " Retries: " + request.Retries + " MaxRetries: " + request.MaxRetries + " Exception: " + request.Exception);
                // While Retries is below MaxRetries nothing is reported; once they are used up the
                // error carries 99 as its code, since there is no HTTP status.
                if (request.Retries >= request.MaxRetries)
                {
                    _actionError?.Invoke(new AbstractResponseError(errorType, 99, msg + "|" + request.Exception?.Message, _requestUrl));
                }
            }
            else
            {
                _actionError?.Invoke(new AbstractResponseError(errorType, response.StatusCode, msg, _requestUrl));
            }
            
            return null;
        }

        Debug.Log("   --- OnRequestFinished[3] : response.DataAsText = " + response.DataAsText);
        // The server can answer with this plain-text body instead of JSON, so it is caught before
        // JSON parsing.
        if (response.DataAsText == "vc api service is error")
        {
            Debug.LogError(_requestUrl + " => vc api service is error!!!");
            _actionError?.Invoke(new AbstractResponseError(Constants.InternalError.UnKnown, response.StatusCode,
                "vc api service is error", _requestUrl));
            return null;
        }

        var respJson = JsonConvert.DeserializeObject<MSCBaseResponseData>(response.DataAsText);
        Debug.Log("   --- OnRequestFinished[4] : respJson.data " + respJson?.data);

        if (respJson == null) {
            _actionError?.Invoke(new AbstractResponseError(Constants.InternalError.UnKnown, response.StatusCode,
                "Failed to parse the response data!", _requestUrl));
            return null;
        }

        // The HTTP call can succeed while the JSON status field carries a failure; only 200
        // passes.
        if (respJson.status != 200) {
            _actionError?.Invoke(new AbstractResponseError(Constants.InternalError.UnKnown, response.StatusCode,
                "MSC Server internal error status = " + respJson.status, _requestUrl));
            return null;
        }

        // The callback fires here, before the null check below, with data holding the full
        // response text rather than its data field.
        if (returnDirectly)
        {
            respJson.data = response.DataAsText;
            _actionResponse?.Invoke(respJson);
        }

        // Data is turned into its JSON text so subclasses can deserialize it into their own type;
        // a missing data field ends with null and no error callback.
        if (respJson.data != null)
            respJson.data = respJson.data.ToString();
        else
        {
            return null;
        }
        
        
        return respJson;
    }

    /// <summary>
    /// Default path for protocols that do no post-processing: the caller gets the raw body text.
    /// </summary>
    protected override void OnRequestFinished(HTTPRequest request, HTTPResponse response)
    {
        OnRequestFinished(request, response, true);
    }

    protected override bool Validation()
    {
        return true;
    }
}
