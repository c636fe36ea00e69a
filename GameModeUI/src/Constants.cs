using System;

public static class Constants
{
    public enum InternalError
    {
        None,
        Aborted,          // 요청 중이나 요청취소(Request Aborted)일 상황
        Error,            // 프로토콜 처리중 오류가 있는 경우(Fair game Error)
        TimedOut,         // 요청시간이 초과되었을 때
        ServerError,
        UnKnown             // MSC정의 되지 않은 알수 없는 응답 데이터
    }

    /// <summary>
    /// Throws for null, and for a string longer than size; a string exactly size long passes.
    /// </summary>
    public static void CheckStringLength(string value, int size)
    {
        if (value == null) {
            throw new ArgumentNullException("ERROR : the length of value is Null !!");
        }

        if (value != null && value.Length > size) {
            throw new ArgumentOutOfRangeException("ERROR : the length of value is bigger than " + size);
        }
    }
}
