/*
 * A per-hole root that owns two lists of putting markers laid along the line from the hole cup
 * through the root. Meter markers are spaced 1 apart and yard markers 0.9144 apart, and the root
 * supplies ball start positions by list index. Start records the initial local transform, disables
 * the object outside putting mode and calls Init. SetRotate swings the root around the cup, while
 * SetInitPosition restores it. Both then re-lay the markers, recount the meter markers on green
 * into _maxRange, and push that count to the putting UI. CreateChildDummy builds the marker
 * objects in the editor from the _minRange.._maxRange span.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GreenPuttingDummyRoot : MonoBehaviour {

    public static GreenPuttingDummyRoot i = null;

    int _minRange = 1;
    /// <summary>
    /// Starts at 20, but SetDummyGreenAttribute overwrites it with the green-marker count.
    /// CreateChildDummy reads it as the number of markers to build, so the count it builds depends
    /// on whether a recount has already run.
    /// </summary>
    int _maxRange = 20;

    public int hole_number = 0;
    public GameObject org_hole_cup;

    public List<GreenPuttingDummy> childMeter = new List<GreenPuttingDummy>();
    public List<GreenPuttingDummy> childYard = new List<GreenPuttingDummy>();

    public Transform rootMeter;
    public Transform rootYard;

    public Vector3 initLocalPosition;
    public Vector3 initLocalRotate;

    public void SetInitPosition()
    {
        this.transform.localPosition = initLocalPosition;
        this.transform.localEulerAngles = initLocalRotate;

        SetDummyPosition();
        SetDummyGreenAttribute();
        ScreenLog.i.Log4("Max Lenght : " + _maxRange.ToString() );
        UiPuttingSetting.i.SetMaxRange(GetMaxRange() );
    }

    public void SetRotate(int angleY)
    {
        // Resetting to the recorded transform first makes each angle absolute, so repeated calls
        // do not accumulate.
        this.transform.localPosition = initLocalPosition;
        this.transform.localEulerAngles = initLocalRotate;


        Vector3 vDir = this.transform.position - org_hole_cup.transform.position;
        vDir.y = 0f;

        // Rotates the flattened cup-to-root offset about the vertical axis and re-adds the cup.
        // With Unity's Euler rotation, an offset of (5,0,0) at 90 becomes (0,0,-5). Because y is
        // zeroed, the root ends up at the cup's height.
        Vector3 rotatePos = Quaternion.Euler( new Vector3( 0f, (float)angleY, 0f )) * vDir + org_hole_cup.transform.position;

        this.transform.position = rotatePos;

        SetDummyPosition();
        SetDummyGreenAttribute();
        ScreenLog.i.Log4("Max Lenght : " + _maxRange.ToString() );
        UiPuttingSetting.i.SetMaxRange(GetMaxRange() );
    }
    
    public int GetMaxRange()
    {
        return _maxRange;
    }

    void Start()
    {
        initLocalPosition = this.transform.localPosition;
        initLocalRotate = this.transform.localEulerAngles;

        if (NewUIModeSelect.I.mode != NewUIModeSelect.MODE.Putting)
        {
            gameObject.SetActive(false);
            return;
        }

        i = this;
        Init();
    }

    public void Init()
    {
        if (null == org_hole_cup)
        {
            Debug.LogError("Error.. Init()  hole_cup is null...");
            return;
        }

        float fRange = 10f;

        Vector3 vBase = this.transform.position;        
        Vector3 vHoleCup = org_hole_cup.transform.position;

        // Meter marker i gets a distance of i + 1. The distance grows even when an entry is
        // skipped, so the index always matches the distance.
        fRange = 1f;
        for (int i = 0; i < childMeter.Count; ++i)
        {
            if(null != (childMeter[i].gameObject ) )
            {
                childMeter[i].Init( vHoleCup, vBase, fRange);
            }

            fRange += 1f;
        }

        // Yard marker i gets (i + 1) * 0.9144, the metre length of one yard, for example 0.9144,
        // 1.8288 and 2.7432.
        fRange = 0.9144f;
        for (int i = 0; i < childYard.Count; ++i)
        {
            if(null != (childYard[i].gameObject ) ) 
            {
                childYard[i].Init( vHoleCup, vBase, fRange );
            }
            fRange += (0.9144f);
        }



    }

    public Vector3 GetBallPosition( int index )
    {
        Vector3 ret;
        // Index i is the marker (i + 1) units from the cup, and the list is chosen by the
        // meter/yard option. The index must be below that list's count.
        if( UiOptionDR.Meter_Yard == UiOptionDR.MeterYard.Meter )
        {
            ret = childMeter[index].transform.position;
        }
        else
        {
            ret = childYard[index].transform.position;
        }

        return ret;
    }

    public int GetDummyGreenMaxLenght()
    {
        return 0;
    }

    public void SetDummyGreenAttribute()
    {
        // Counts every meter marker that lands on green, not just a contiguous run. If markers 1-6
        // and 8 are green, the result is 7. Yard markers are not checked.
        _maxRange = 0;
        for (int i = 0; i < childMeter.Count; ++i)
        {
            if (null != childMeter[i])
            {
                if(childMeter[i].SetGreenAttribute() )
                {
                    _maxRange ++;                    
                }
            }
        }

    }

    public void SetLookAtHoleCup()
    {
        for (int i = 0; i < childMeter.Count; ++i)
        {
            if (null != (childMeter[i].gameObject ) )
            {
                childMeter[i].SetRotationToHoleCup();
            }           
        }

        for (int i = 0; i < childYard.Count; ++i)
        {
            if (null != (childYard[i].gameObject ) )
            {
                childYard[i].SetRotationToHoleCup();
            }            
        }
    }

    public void SetHeightFromTerrain()
    {
        for (int i = 0; i < childMeter.Count; ++i)
        {
            if (null != childMeter[i] && null != (childMeter[i].gameObject ) )
            {
                childMeter[i].SetHeightFromTerrain();
            }            
        }

        for (int i = 0; i < childYard.Count; ++i)
        {
            if (null != childYard[i] && null != (childYard[i].gameObject ) )
            {
                childYard[i].SetHeightFromTerrain();
            }            
        }
    }

	public void DeleteAllDummy()
	{
		if(childMeter != null && childMeter.Count > 0)
		{
			for (int i = 0; i < childMeter.Count; ++i)
			{
				if (null != childMeter[i] && null != (childMeter[i].gameObject ) )
				{
					// DestroyImmediate lets this run outside play mode. Both lists are cleared
					// afterwards regardless.
					DestroyImmediate((childMeter[i].gameObject));
				}
			}
			
			for (int i = 0; i < childYard.Count; ++i)
			{
				if (null != childYard[i] && null != (childYard[i].gameObject ) )
				{
					DestroyImmediate((childYard[i].gameObject));
				}
			}
		}



		childMeter.Clear();
		childYard.Clear();

	}

    void SetDummyPosition()
    {
        Vector3 vBase = this.transform.position;        
        Vector3 vHoleCup = org_hole_cup.transform.position;

        float range = 1f;

        for (int i = 0; i < childMeter.Count; ++i)
        {
            // SetChangePosition re-projects, faces the cup and snaps height only in edit mode; in
            // play mode only the line placement from SetDummyPosition applies.
            childMeter[i].SetDummyPosition( vHoleCup, vBase, range);
            childMeter[i].SetChangePosition();
            range += 1f;
        }

        range = 0.9144f;
        for (int i = 0; i < childYard.Count; ++i)
        {
            childYard[i].SetDummyPosition( vHoleCup, vBase, range);
            childYard[i].SetChangePosition();
            range += ( 0.9144f );
        }
        
    }

    
    public void CreateChildDummy()
    {
        if (null == org_hole_cup)
        {
            Debug.LogError("Error... Set Hole_Cup....");
            return;
        }

        // The root faces the cup before children are made, giving the new objects a consistent
        // orientation under it.
        this.transform.LookAt( org_hole_cup.transform.position );

        // Counts the inclusive span, so the defaults 1..20 give 20 meter markers and 20 yard
        // markers.
        int count = 0;
        for (int range = _minRange; range <= _maxRange; range++ )
        {
            count ++;
        }

		DeleteAllDummy();

        for (int i = 0; i < count; ++i)
        {
            // meter
            {
                GameObject go = new GameObject();
                GreenPuttingDummy com = go.AddComponent<GreenPuttingDummy>();
                go.transform.SetParent( rootMeter );
                // Names run from m_0 and y_0, so the name index is one less than the marker's
                // distance.
                go.name = "m_" + i.ToString();

                childMeter.Add( com );
            }

            // yard
            {
                GameObject go = new GameObject();
                GreenPuttingDummy com = go.AddComponent<GreenPuttingDummy>();
                go.transform.SetParent( rootYard);
                go.name = "y_" + i.ToString();

                childYard.Add( com );
            }
        }

        SetDummyPosition();
    }
}
