// Stand-in for the BestHTTP asset's HTTPResponse: the status line and the body of one HTTP answer.
using System.Text;

namespace BestHTTP
{
    public class HTTPResponse
    {
        private readonly byte[] data;
        private string text;

        internal HTTPResponse(int statusCode, string message, byte[] data)
        {
            StatusCode = statusCode;
            Message = message;
            this.data = data;
        }

        public int StatusCode { get; }
        public string Message { get; }
        public bool IsSuccess => StatusCode >= 200 && StatusCode < 300;
        public string DataAsText => text ?? (text = Encoding.UTF8.GetString(data));
    }
}
