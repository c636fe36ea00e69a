using UnityEngine;

public class VCLauncherUpdate : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        // The object survives scene loads but destroys itself after 300 seconds.
        Invoke("InvokeDestroy", 300f);
    }

    void InvokeDestroy()
    {
        Destroy(gameObject);
    }
}
