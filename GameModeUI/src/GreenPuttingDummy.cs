/*
 * A single putting-distance marker that sits on the straight line from a hole cup at a fixed
 * horizontal distance. It is snapped onto whatever a downward ray hits and flagged as green or
 * not. Init only stores the cup, base and distance. SetDummyPosition also places the marker along
 * the base's direction from the cup. SetChangePosition re-projects the marker's current direction
 * onto the stored distance, but only outside play mode. The height and green checks both cast from
 * y 1000 downward for 2000 units.
 */
using UnityEngine;
using UnityEngine.UI;

public class GreenPuttingDummy : MonoBehaviour {

    bool bInit;

    Vector3 vHoleCup;
    Vector3 vBase;
    float range;   

    public bool bIsGreen;

    public void Init( Vector3 _posHoleCup, Vector3 _posBase, float _range )
    {
        bInit = true;
        range = _range;

        vHoleCup = _posHoleCup;
        vBase = _posBase;
    }

    public void SetDummyPosition(Vector3 _posHoleCup, Vector3 _posBase, float _range)
    {
        bInit = true;
        range = _range;

        vHoleCup = _posHoleCup;
        vBase = _posBase;

        Vector3 vDir = vBase - vHoleCup;
        vDir.y = 0f;
        vDir.Normalize();
            
        // Example: cup at (0,0,0), base at (3,5,4) and range 2. The flattened direction is
        // (0.6,0,0.8), giving a position of (1.2,0,1.6). If base and cup share x and z, the
        // direction normalizes to zero and the marker lands on the cup.
        Vector3 vCalcPos = vHoleCup + ( vDir * range);

        this.transform.position = vCalcPos;
    }

    public void SetChangePosition()
    {
        // In play mode this returns immediately, so the re-projection, facing and height snap
        // happen only while editing.
        if(Application.isPlaying)
        {
            return;
        }

        if (bInit == false) return;

        Vector3 vDir = this.transform.position - vHoleCup;
        vDir.y = 0f;
        vDir.Normalize();
            
        Vector3 vCalcPos = vHoleCup + ( vDir * range);

        this.transform.position = vCalcPos;

        SetRotationToHoleCup();
        SetHeightFromTerrain();

    }


    public void SetRotationToHoleCup()
    {
        if (bInit == false) return;
        this.transform.LookAt(vHoleCup);

    }

    public void SetHeightFromTerrain()
    {
        if (bInit == false) return;

        // Terrain이랑 충돌하는지 존재여부만 확인함
        Vector3 vRayDir = this.transform.position;
        // Starting at y 1000 with a 2000 length means only surfaces between y 1000 and -1000 are
        // found.
        vRayDir.y = 1000f;

        Vector3 orgDir = new Vector3(0, -1, 0);
        Ray ray = new Ray(vRayDir, orgDir);

        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 2000f))
        {
            vRayDir.y = hit.point.y;
            this.transform.position = vRayDir;
        }
        
        else
        {
            Debug.LogError("Error find terrain... " + this.gameObject.name );
        }
    }


    public bool SetGreenAttribute()
    {
        // Reset first, so a missed ray or a non-green hit reports false. A hit also moves the
        // marker onto the surface. Relies on GreenPuttingDummyManager.i being set.
        bIsGreen = false;
        // Terrain이랑 충돌하는지 존재여부만 확인함
        Vector3 vRayDir = this.transform.position;
        vRayDir.y = 1000f;

        Vector3 orgDir = new Vector3(0, -1, 0);
        Ray ray = new Ray(vRayDir, orgDir);

        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 2000f))
        {
            vRayDir.y = hit.point.y;
            this.transform.position = vRayDir;

            if ( GreenPuttingDummyManager.i.GetGreenAttribute( hit ) == Define.GroundAttributes.green )
            {
                bIsGreen = true;
            }
        }

        return bIsGreen;
    }



	    
}
