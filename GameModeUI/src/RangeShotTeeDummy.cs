/*
 * Places a marker at a fixed horizontal distance from a hole cup, on the line from the cup toward
 * a base point. It can then turn the marker to face the cup and drop it onto the ground below.
 * Init only stores the cup, base and range, while SetDummyPosition also moves the marker; the
 * other methods do nothing until one of those two has run.
 */
using UnityEngine;

/// <summary>
/// @brief. 
/// [  방향!   ********************  <- 볼  
///                  * 홀컵 * 
///    ------------------------------
///     y축(수평선)을 제외한 방향!  이야!
/// </summary>
public class RangeShotTeeDummy : MonoBehaviour
{
    private bool bInit = false;
    private Vector3 vHoleCup;
    private Vector3 vBase;
    private float range;
    public void Init(Vector3 _posHoleCup, Vector3 _posBase, float _range)
    {
        bInit = true;
        range = _range;
        this.vHoleCup = _posHoleCup;
        this.vBase = _posBase;
    }

    public void SetDummyPosition(Vector3 _posHoleCup, Vector3 _posBase, float _range)
    {
        bInit = true;
        range = _range;
        this.vHoleCup = _posHoleCup;
        this.vBase = _posBase;

        // Dropping y makes range a horizontal distance; if base and cup share x and z, Normalize
        // yields zero and the marker lands on the cup.
        Vector3 dir = vBase - vHoleCup; // [ " ), 홀컵 ] , " => "(홀컵이 더 가까우니까)
        dir.y = 0;
        dir.Normalize();

        Vector3 pos = vHoleCup + (dir * range);
        this.transform.position = pos;
    }
    /// <summary>
    /// 턱샷 2번째 움직인 경우 처리 위함....
    /// </summary>
    public void SetChangePosition()
    {
        if (false == bInit)
            return;

        // Projects again from wherever the marker now stands, keeping its direction from the cup
        // but restoring the stored range.
        Vector3 dir = transform.position - vHoleCup; // [ " ), 홀컵 ] , " => "(홀컵이 더 가까우니까)
        dir.y = 0;
        dir.Normalize();

        Vector3 pos = vHoleCup + (dir * range);
        this.transform.position = pos;
        SetRotationToHoleCup();
        SetHeightFromTerrain();
    }
    public void SetRotationToHoleCup()
    {
        if (false == bInit)
            return;

        this.transform.LookAt(vHoleCup);
    }
    public void SetHeightFromTerrain()
    {
        if (false == bInit)
            return;

        Vector3 pos = this.transform.position;
        // The ray starts at height 1000 and reaches 2000 down, covering ground between 1000 and
        // -1000. On a miss the position is left unchanged and an error is logged.
        pos.y = 1000.0f;
        Vector3 dir = new Vector3(0.0f, -1.0f, 0.0f);
        Ray ray = new Ray(pos, dir);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 2000.0f))
        {
            pos.y = hit.point.y;
            this.transform.position = pos;
            return;
        }

        Debug.LogError("Error find terrain... " + this.gameObject.name);
        return;
    }
}
