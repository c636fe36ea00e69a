/// <summary>
/// Server request codes grouped by tens per area, with HTTPType naming the request method as 0–3.
/// </summary>
public enum APIType
{
    LOGIN_NORMAL = 10,
    SESSION_CREATE = 20,
    CREATE_ROUNDING = 21,
    SHOT_CREATE = 30,
    SHOT_UPDATE = 31,
    CREATE_CHAMPIONSHIP = 40,
    GET_CHAMPIONSHIP = 41,
    GET_PAYMENT = 42,
    MINUS_PAYMENT = 43,
}

public enum HTTPType
{
    GET = 0,
    POST = 1,
    PUT = 2,
    DELETE = 3,
}
