/*
 * Fetches firmware information for one device model from the server and turns the reply into a
 * typed record. The constructor appends the model number to the fixed path and the base class
 * sends the request with the token headers. The finish handler runs the shared response checks
 * without letting them fire the caller's callback. ExtractData then deserializes the JSON string
 * data into Data before the callback receives the whole response.
 */
using BestHTTP;
using Newtonsoft.Json;
using UnityEngine;

public sealed class DeviceFirmware : MSCBaseProtocol
{
    const string _url = "/v2/device-firmware/model/";
    public sealed class DeviceFirmwareData : MSCBaseResponseData { }

    public class Data
    {
        public string model { get; set; }
        public int firmwareVersion { get; set; }
        public string firmwareUrl { get; set; }
        public int bluetoothVersion { get; set; }
        public string bluetoothUrl { get; set; }
        public int voiceVersion { get; set; }
        public string voiceUrl { get; set; }
        public int radarVersion { get; set; }
        public string radarUrl { get; set; }
        public int spinModel0Version { get; set; }
        public string spinModel0Url { get; set; }
        public int spinModel1Version { get; set; }
        public string spinModel1Url { get; set; }
        public int spinModel2Version { get; set; }
        public string spinModel2Url { get; set; }
        public int spinModel3Version { get; set; }
        public string spinModel3Url { get; set; }
        public int spinModel4Version { get; set; }
        public string spinModel4Url { get; set; }
        public int spinModel5Version { get; set; }
        public string spinModel5Url { get; set; }
        public int spinModel6Version { get; set; }
        public string spinModel6Url { get; set; }
        public int spinModel7Version { get; set; }
        public string spinModel7Url { get; set; }
        public int spinModel8Version { get; set; }
        public string spinModel8Url { get; set; }
        public int spinModel9Version { get; set; }
        public string spinModel9Url { get; set; }

        public override string ToString()
        {
            // Prints the property count, then one name: value line per property found by
            // reflection.
            string sSendData = string.Format("\n[Data] ------------ START {0}\n", typeof(Data).GetProperties().Length);
            foreach (var fieldInfo in typeof(Data).GetProperties()) {
                sSendData += fieldInfo.Name + ": " + fieldInfo.GetValue(this) + "\n";
            }

            sSendData += "[Data] ------------ END";
            return sSendData;
        }
    }

    public DeviceFirmware (string token, string modelNo) 
        : base(token, _url, HTTPMethods.Get)
    {
        // Without a token the constructor stops here, so neither the model path nor the response
        // object is set; Validation also reports false for this case.
        if (token == null || token == string.Empty)
            return;

        if (modelNo != null) {
            // For modelNo "X1" the request path becomes /v2/device-firmware/model/X1; with a null
            // modelNo the bare prefix given to the base constructor stays in use.
            string target = _url + modelNo;
            Debug.Log("DEV FW : DeviceFirmware targetUrl = " + target);
            SetUrl(target);
        }

        _response = new DeviceFirmwareData();
    }

    protected override void ComposeFields(HTTPRequest request)
    {
    }

    protected override bool Validation()
    {
        if (_accessToken == null || _accessToken == string.Empty)
            return false;

        return true;
    }

    protected override void OnRequestFinished(HTTPRequest request, HTTPResponse response)
    {
        // Passing false keeps the shared handler from invoking the callback itself, so the
        // callback fires only below, after the data has been converted to Data.
        var respJson = OnRequestFinished(request, response, false);
        if (respJson != null) {
            _response.status = respJson.status;
            _response.data = respJson.data;
            ExtractData();

            _actionResponse?.Invoke(_response);
        }
    }

    private void ExtractData()
    {
        var newData = new Data();
        // NullValueHandling.Ignore leaves properties at their defaults when the JSON holds null,
        // so a null version reads 0 instead of raising an error for a null int.
        newData = JsonConvert.DeserializeObject<Data>(
            (string)_response.data,
            new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }
        );

        // If deserialization yields null, data keeps the raw JSON string and the caller still
        // receives the response.
        if (newData != null) {
            _response.data = newData;
        } else {
            Debug.LogWarning("ExtractData(3) ERROR ");
        }
    }
}
