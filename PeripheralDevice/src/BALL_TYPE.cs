/*
 * Names nine ball kinds, from golf ball trajectories to softballs, with NoBall as value 8.
 */
using UnityEngine;
using BRAVATIA;
using UnityEngine.SceneManagement;

internal enum BALL_TYPE
{
    NormalTrajGolfBall = 0,
    RangeGolfBall = 1,
    HiTrajGolfBall = 2,
    LoTrajGolfBall = 3,
    Baseball = 4,
    RubberBaseball = 5,
    CorkSoftball = 6,
    Softball = 7,
    NoBall = 8,
}
