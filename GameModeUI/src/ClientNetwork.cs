using UnityEngine;

/// <summary>
/// The game's link to the private server (ClientConfig.Local_Server, PacketType messages). Like
/// PublicConnection, nothing in the program opens it: IsConnected stays false and each message is
/// only logged as not sent.
/// </summary>
public class ClientNetwork : MonoBehaviour
{
    //--> Singleton
    public static ClientNetwork Instance;
    //<-- Singleton

    public static bool IsConnected = false;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void Send_Disconnect()
    {
        Send(PacketType.DISCONNECT);
    }

    public void Send_GameEnd()
    {
        Send(PacketType.FINISHGAME);
    }

    public void Send_HeleNoUpdated()
    {
        Send(PacketType.HOLENUMBERUPDATED);
    }

    private void Send(PacketType type)
    {
        Debug.Log("ClientNetwork : " + type + " not sent, connected : " + IsConnected);
    }
}
