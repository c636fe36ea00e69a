/*
 * Puts the attached Collider into trigger mode at Start and exposes its isTrigger flag as a
 * property. Each access looks the Collider up again.
 */
using UnityEngine;

public class TriggerEvent : MonoBehaviour
{
    public bool Trigger
    {
        get
        {
            return (GetComponent<Collider>().isTrigger);
        }
        set
        {
            GetComponent<Collider>().isTrigger = value;
        }
    }
    // Use this for initialization
    void Start()
    {
        Trigger = true;
    }

    void OnTriggerEnter(Collider other)
    {
    }
    void OnTrigger(CollisionInfo other)
    {
    }
}
