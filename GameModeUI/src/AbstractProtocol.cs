using UnityEngine;
using BestHTTP;
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// Request 별로 상속받아서 구현되어야 한다.
/// </summary>
public abstract class AbstractProtocol
{    
    private string _baseUrl;   
    
    private string _url;                   
    
    private Uri _uri;
    
    private readonly HTTPMethods _method;
    
    private HTTPRequest _request;
    
    protected Action<AbstractResponseData> _actionResponse;
    
    protected Action<AbstractResponseError> _actionError;


    /// <summary>
    /// The URI is built by plain concatenation, so baseUrl must supply any separator; an invalid
    /// result throws UriFormatException.
    /// </summary>
    public AbstractProtocol(string baseUrl, string targetUrl, HTTPMethods httpMethod)
    {
        this._baseUrl = baseUrl;
        this._url = targetUrl;
        this._method = httpMethod;
        this._uri = new Uri(baseUrl + _url);
    }

    
    protected virtual void SetUrl(string baseUrl, string targetUrl)
    {
        _baseUrl = baseUrl;
        _url = targetUrl;
        _uri = new Uri(baseUrl + targetUrl);
    }    

    /// <summary>
    /// 요청하고자 하는 값은 검증되어 있는지 체크한다.
    /// </summary>
    protected abstract bool Validation();
    
    /// <summary>
    /// Compose Request fields
    /// </summary>
    /// <param name="request"></param>
    protected abstract void ComposeFields(HTTPRequest request);
    
    protected virtual void ComposeHeaders(HTTPRequest request)
    {
        Debug.LogWarning("AbstractProtocol ComposeHeaders");
        // 폼구조의 데이터 전송임을 명시!
        request.FormUsage = BestHTTP.Forms.HTTPFormUsage.UrlEncoded;
    }
    /// <summary>
    /// Request JSON으로 Serialize 한 다음에 HTTPRequest.RawData(byte[]) 에 할당하는 구조
    /// </summary>
    /// <param name="jsonData"></param>
    protected virtual void ComposeFields(Dictionary<string, object> jsonData)
    {
        if (_request == null) return;

        string jsonStr = JsonConvert.SerializeObject(jsonData);
        // This condition is always true, because any string is non-null or non-empty, so an empty
        // string is still encoded.
        if (jsonStr != null || jsonStr != string.Empty)
        {
            _request.RawData = Encoding.UTF8.GetBytes(jsonStr);
            Debug.LogWarning("AbstractProtocol ComposeFields json = " + jsonStr);
        }
    }

    /// <summary>
    /// HTTP Request 를 통한 전송은 여기서 진행한다.    
    /// </summary>
    /// <returns></returns>
    public abstract bool Request(Action<AbstractResponseData> action, Action<AbstractResponseError> actionError);

    /// <summary>
    /// Req. Abstract 클래스에서 구현된 함수
    /// </summary>    
    protected virtual bool Request(OnRequestFinishedDelegate callback)
    {
        if (!Validation())
            return false;

        _request = new HTTPRequest(_uri, callback);

        _request.MethodType = _method;

        ComposeHeaders(_request);

        ComposeFields(_request);
        
        Debug.LogWarning("  ++ Request[1] : " + _request.Uri + " | methodType = " + _request.MethodType);        

        _request.UseAlternateSSL = true;

        // The body is built here only for logging, before Send.
        byte[] body = _request.GetEntityBody();

        if (body != null)
            Debug.LogWarning("  ++ Request[2] body\n" + Encoding.Default.GetString(body));
        
        Debug.LogWarning("  ++ Request[3] header = " + _request.DumpHeaders());

        _request.Send();

        return true;
    }

    protected abstract void OnRequestFinished(HTTPRequest request, HTTPResponse response);

    /// <summary>
    /// Maps the request state to an internal error code; msg is empty on success and for aborts.
    /// </summary>
    protected Constants.InternalError CheckResponse(HTTPRequest req, HTTPResponse resp, out string msg)
    {
        msg = string.Empty;
        if (req == null)
        {
            msg = "request is null!";
            return Constants.InternalError.UnKnown;
        }

        // An empty body counts as an error even when the status indicates success.
        if (req.State == HTTPRequestStates.Finished && (resp == null || resp.DataAsText.Length == 0))
        {
            msg = "response is null or empty!";
            return Constants.InternalError.UnKnown;
        }

        // States that are not handled remain UnKnown.
        var err = Constants.InternalError.UnKnown;
        switch (req.State)
        {
            // The request finished without any problem.
            case HTTPRequestStates.Finished:
                if (resp.IsSuccess)
                    err = Constants.InternalError.None;
                else
                {
                    err = Constants.InternalError.ServerError;
                    msg = $"Request finished Successfully, but the server sent an error. Status Code: {resp.StatusCode}-{resp.Message} Message: {resp.DataAsText}";
                }
                break;

            // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
            case HTTPRequestStates.Error:
                err = Constants.InternalError.Error;
                msg = "Request Finished with Error! " + (req.Exception != null ? req.Exception.Message + "\n" + req.Exception.StackTrace : "No Exception");
                break;

            // The request aborted, initiated by the user.
            case HTTPRequestStates.Aborted:
                err = Constants.InternalError.Aborted;
                break;

            // Connecting to the server is timed out. 
            case HTTPRequestStates.ConnectionTimedOut:
                err = Constants.InternalError.TimedOut;
                msg = "Connection Timed Out!";
                break;

            // The request didn't finished in the given time.
            case HTTPRequestStates.TimedOut:
                err = Constants.InternalError.TimedOut;
                msg = "The request Timed Out!";
                break;
        }

        return err;
    }
}
