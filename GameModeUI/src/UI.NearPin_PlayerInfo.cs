/// <summary>
/// Near-pin player list; its layout and row updates all come from PlayerInfoUI.
/// </summary>
public class UI_NearPin_PlayerInfo : PlayerInfoUI
{
}
