/*
 * Holds an Inspector-set switch that lets CourseTeeShot skip flying balls between shots.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using static Define;
using BRAVATIA.Event;

public class DrivingRangeController : MonoBehaviour
{
    [SerializeField]
    bool bShotSuccessive = false;

    public bool IsPossibleToShotSuccessively()
    {
        return bShotSuccessive;
    }
}
