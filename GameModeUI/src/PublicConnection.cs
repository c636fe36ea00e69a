/*
 * Keeps a static reference to the first instance awakened; the attribute makes Unity require a
 * PublicHandle on the same GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(PublicHandle))]
public class PublicConnection : MonoBehaviour
{
    //--> Singleton
    public static PublicConnection Instance;
    //<-- Singleton

    const int maxErrorCount = 20;
    int currErrorCount = 0;

    PublicHandle publicHandle;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
}
