/*
 * Moves its object to the world origin and scales it to zero when it starts.
 */
using UnityEngine;

public class FadeInOuts : MonoBehaviour
{
    void Start()
    {
        transform.position = Vector3.zero;
        transform.localScale = Vector3.zero;
    }
    void Update()
    {
    }
}
