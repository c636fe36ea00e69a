/*
 * Sets bIsLoaded in Start so other code can tell the object has started, and keeps the first
 * instance in Instance.
 */
using UnityEngine;

public class CheckLoadingEnd : MonoBehaviour
{
    public static CheckLoadingEnd Instance;

    public bool bIsLoaded;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        bIsLoaded = true;
    }
}
