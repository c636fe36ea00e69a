/// <summary>
/// Game-wide choices: payment kinds, player skill levels, and tee colors.
/// </summary>
public enum PAYMENT_TYPE
{
    WON = 0,
    CADDY = 1,
    MULLIGAN = 2,
}

public enum PlayerLevel
{
    BEGINNER = 0,
    AMATEUR = 1,
    PRO = 2,
    TOURPRO = 3,
}

public enum TeePositon
{
    WHITE = 0,
    BLUE = 1,
    BLACK = 2,
    RED = 3,
}
