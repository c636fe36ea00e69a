/// <summary>
/// Socket message codes: session packets count up from 0, with further groups from 1000; SocketMode
/// picks private or public server.
/// </summary>
public enum PacketType
{
    NONE = 0,
    PING = 1,
    PONG = 2,
    DISCONNECT = 3,
    STARTGAME = 4,
    FINISHGAME = 5,
    HOLENUMBERUPDATED = 6,
    STARTMACHINE = 7,
    ACTIVE = 1000,
    UPDATE_INFORMATION = 1001,
}

public enum PublicPacket
{
    NONE = 0,
    REGIST_QR = 1000,
    USER_LOGIN = 1001,
}

public enum SocketMode
{
    PRIVATE_SERVER = 0,
    PUBLIC_SERVER = 1,
}
