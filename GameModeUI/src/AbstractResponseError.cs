using System.Reflection;
using static AbstractResponseData;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// 요청을 전송하는 동안
/// 일어나는 에러의 종류와 데이터들을 감싸는 래퍼 클래스
/// 
/// 텔레그램에서 보낸 에러도 포함, 서버에서 보낸 에러도 포함, HTTP 프로토콜 응답 에러도 포함
/// </summary>
public class AbstractResponseError
{
    public string requestUrl;

    public Constants.InternalError errorType;

    /// <summary>
    /// HttpStatus Code
    /// These codes can be in class AbstractResponseError
    /// </summary> 
    public int statusCode;

    /// <summary>
    /// 실제 SERVER에서 보내진 메시지 
    /// 텔레그램에서 보낸 에러도 포함, 서버에서 보낸 에러도 포함, HTTP 프로토콜 응답 에러도 포함
    /// | {Error message}
    /// </summary>
    public string errorMessage;       

    public AbstractResponseError(Constants.InternalError type, int code, string msg, string url)
    {
        errorType = type;
        statusCode = code;
        errorMessage = msg;
        requestUrl = url;
    }

    public void SetRequestUrl(string url)
    {
        requestUrl = url;
    }

    /// <summary>
    /// Lists every public field as "name: value" lines through reflection, so new public fields
    /// appear automatically.
    /// </summary>
    public override string ToString()
    {                
        var returnStr = "\n";
        foreach (FieldInfo property in typeof(AbstractResponseError).GetFields())
        {
            returnStr += property.Name + ": " + property.GetValue(this)?.ToString() + "\n";
        }

        return returnStr;
    }
}
