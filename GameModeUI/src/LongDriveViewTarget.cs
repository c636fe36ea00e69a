/*
 * Empty MonoBehaviour with no state or logic, usable only as an attached component.
 */
using UnityEngine;
using static Define;

public class LongDriveViewTarget : MonoBehaviour
{
    public LongDriveViewTarget()
    {
    }
}
