using UnityEngine;

/// <summary>
/// Both Unity message methods are empty, so this component adds no behaviour.
/// </summary>
public class SessionData : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {
    
    }
}
