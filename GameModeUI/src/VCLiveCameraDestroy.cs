/*
 * Component with an empty Awake, so attaching it does nothing.
 */
using UnityEngine;

public class VCLiveCameraDestroy : MonoBehaviour
{
    void Awake()
    {
    }
}
