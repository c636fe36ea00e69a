/*
 * Keeps a static reference to the first instance awakened and has an empty disconnect receiver.
 */
using UnityEngine;

public class NetworkHandle : MonoBehaviour
{
    // --> Singleton
    public static NetworkHandle Instance;
    // <-- Singleton

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void Recv_Disconnect()
    {
    }
}
