/*
 * Keeps a distance marker on a flat circle around a hole cup. Init or SetDummyPosition records the
 * cup, base point and radius; the other methods move, turn and ground the marker, and they do
 * nothing until bInit is set.
 */
using UnityEngine;

public class FieldTrainingDummy : MonoBehaviour
{
    public bool bInit = false;

    Vector3 vBase;
    public float range = 0.0f;
    public Transform holeCup;

    public void Init(Transform _holeCup, Vector3 _posBase, float _range)
    {
        bInit = true;

        this.range = _range;
        this.holeCup = _holeCup;
        this.vBase = _posBase;
    }

    /// <summary>
    /// Puts the marker range units from the cup, on the flat line from the cup toward the base, at
    /// the cup's height. Example: cup (0,0,0), base (30,5,40) and range 10 give (6,0,8).
    /// </summary>
    public void SetDummyPosition(Transform _holeCup, Vector3 _posBase, float _range)
    {
        bInit = true;

        this.range = _range;
        this.holeCup = _holeCup;
        this.vBase = _posBase;

        Vector3 vec = this.vBase - this.holeCup.position;
        vec.y = 0;
        vec.Normalize();

        Vector3 posNew = holeCup.position + vec * this.range;

        this.transform.position = posNew;
    }

    public void SetChangePosition()
    {
        if (!bInit)
        {
            return;
        }
        // Keeps the marker's current bearing from the cup but resets its flat distance to range.
        // It then faces the cup and drops to the ground.
        Vector3 vec = this.transform.position - this.holeCup.position;
        vec.y = 0;
        vec.Normalize();

        Vector3 posNew = holeCup.position + vec * this.range;
        this.transform.position = posNew;
        SetRotationToHoleCup();
        SetHeightFromTerrain();
    }

    public void SetRotationToHoleCup()
    {
        if (!bInit)
        {
            return;
        }
        this.transform.LookAt(this.holeCup.position);
    }

    public void SetHeightFromTerrain()
    {
        if (!bInit)
        {
            return;
        }
        Vector3 nowPos = this.transform.position;
        // Casts down from y = 1000 over 2000 units, so the first collider hit between y = 1000 and
        // y = -1000 sets the height.
        nowPos.y = 1000;
        Vector3 down = new Vector3(0, -1.0f, 0);
        Ray ray = new Ray();
        ray.origin = nowPos;
        ray.direction = down;
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(ray, out hit, 2000))
        {
            nowPos.y = hit.point.y;
            this.transform.position = nowPos;
            return;
        }
        Debug.LogError("Error find terrain... " + this.gameObject.name);
    }
}
