/*
 * Keeps two sets of distance markers, one in meters and one in yards, at growing distances from a
 * hole cup, and hands out their positions as ball start spots. CreateChildDummy builds and places
 * the markers, and Init sets up existing ones without moving them. SetLookAtHoleCup and
 * SetHeightFromTerrain adjust all of them. Element 0 of each list is measured from
 * rangeshot_hole_cup_0 and every later one from rangeshot_hole_cup. The component stays active
 * only in GreenAttack mode, where it also registers itself as i.
 */
using System.Collections.Generic;
using UnityEngine;

public class RangeShotTeeManager : MonoBehaviour
{
    /// <summary>
    /// Set in Start only in GreenAttack mode; stays null otherwise.
    /// </summary>
    public static RangeShotTeeManager i = null;

    public int hole_number = 1;
    public GameObject org_hole_cup = null;
    public GameObject rangeshot_hole_cup = null;     // 고정된 홀컵.(tf_pos와 방향만 참조됨...)
    public GameObject rangeshot_hole_cup_0 = null;
    public Transform rootMeter = null;
    public Transform rootYard = null;
    /// <summary>
    /// Bounds used to count markers in CreateChildDummy: 10 to 200 in steps of 10, giving 20 per
    /// list.
    /// </summary>
    private int _minRange = 10;
    private int _maxRange = 200;
    /// @biref. 단위 meter
    public List<RangeShotTeeDummy> childMeter = new List<RangeShotTeeDummy>();
    /// @biref. 단위 yard
    public List<RangeShotTeeDummy> childYard = new List<RangeShotTeeDummy>();

    void Start()
    {
        // In any other mode the object is disabled and i is not set.
        if (NewUIModeSelect.I.mode != NewUIModeSelect.MODE.GreenAttack)
        {
            this.gameObject.SetActive(false);
            return;
        }

        i = this;
        Init();

        // The original hole cup is hidden while both range-shot cups are shown.
        org_hole_cup.SetActive(false);

        // [ <- 홀컵 ] -> 이런 방향인데, 여기에 원래 홀컵 있으면, 거리 불러오는 데 오류가 있다.
        rangeshot_hole_cup.SetActive(true);

        /// [ <- 홀컵_0 ]
        rangeshot_hole_cup_0.SetActive(true);
    }

    public void Init()
    {
        if (null == rangeshot_hole_cup)
        {
            Debug.LogError("Error.. Init()  hole_cup is null...");
            return;
        }

        // Meter markers step by 10, and yard markers step by 9.144, the length of 10 yards in
        // meters. Init only stores these values and does not move any marker.
        float range = 10.0f;

        Vector3 base_pos = this.transform.position;
        Vector3 hole_cup_pos = rangeshot_hole_cup.transform.position;
        Vector3 hole_cup_pos_0 = rangeshot_hole_cup_0.transform.position;
        // Element 0 is measured from rangeshot_hole_cup_0 at one step out; both lists are expected
        // to hold at least one element here.
        if (null != childMeter[0].gameObject)
            childMeter[0].Init(hole_cup_pos_0, base_pos, 10.0f);
        if (null != childYard[0].gameObject)
            childYard[0].Init(hole_cup_pos_0, base_pos, 9.144f);

        range = 20.0f;
        // Element k gets 10(k+1) meters from rangeshot_hole_cup: 20 for k = 1, 30 for k = 2, and
        // so on.
        for (int i = 1; i < childMeter.Count; i++)
        {
            if (null != childMeter[i].gameObject)
                childMeter[i].Init(hole_cup_pos, base_pos, range);
            range += 10.0f;
        }

        range = (9.144f * 2.0f);
        for (int i = 1; i < childYard.Count; i++)
        {
            if (null != childYard[i].gameObject)
                childYard[i].Init(hole_cup_pos, base_pos, range);
            range += 9.144f;
        }
        return;
    }

    /// <summary>
    /// index. zero-base
    /// </summary>
    public Vector3 GetBallPosition(int index)
    {
        Vector3 v = Vector3.zero;
        // The list is chosen by the Meter_Yard option: 0 uses the meter markers, any other value
        // the yard markers. The index must be within 0 to Count - 1 of the chosen list.
        if (0 == (int)UiOptionDR.Meter_Yard)   // meter
        {
            v = childMeter[index].transform.position;
        }
        else     // yard
        {
            v = childYard[index].transform.position;
        }
        return v;
    }

    public void SetLookAtHoleCup()
    {
        if (null != childMeter[0].gameObject)
            childMeter[0].SetRotationToHoleCup();
        if (null != childYard[0].gameObject)
            childYard[0].SetRotationToHoleCup();

        // Loops start at 1 because element 0 was handled above.
        for (int i = 1; i < childMeter.Count; i++)
        {
            if (null != childMeter[i].gameObject)
                childMeter[i].SetRotationToHoleCup();
        }
        for (int i = 1; i < childYard.Count; i++)
        {
            if (null != childYard[i].gameObject)
                childYard[i].SetRotationToHoleCup();
        }
    }

    public void SetHeightFromTerrain()
    {
        if (null != childMeter[0] && null != childMeter[0].gameObject)
            childMeter[0].SetHeightFromTerrain();

        if (null != childYard[0] && null != childYard[0].gameObject)
            childYard[0].SetHeightFromTerrain();

        for (int i = 1; i < childMeter.Count; i++)
        {
            if (null != childMeter[i] && null != childMeter[i].gameObject)
                childMeter[i].SetHeightFromTerrain();
        }

        for (int i = 1; i < childYard.Count; i++)
        {
            if (null != childYard[i] && null != childYard[i].gameObject)
                childYard[i].SetHeightFromTerrain();
        }
    }

    public void DeleteAllDummy()
    {
        // DestroyImmediate removes the marker objects at once, which also works outside play mode.
        // Both lists are cleared at the end either way.
        if (null != childMeter && 0 < childMeter.Count)
        {
            if (null != childMeter[0] && null != childMeter[0].gameObject)
                DestroyImmediate(childMeter[0].gameObject);

            if (null != childYard[0] && null != childYard[0].gameObject)
                DestroyImmediate(childYard[0].gameObject);

            for (int i = 1; i < childMeter.Count; i++)
            {
                if (null != childMeter[i] && null != childMeter[i].gameObject)
                    DestroyImmediate(childMeter[i].gameObject);
            }

            for (int i = 1; i < childYard.Count; i++)
            {
                if (null != childYard[i] && null != childYard[i].gameObject)
                    DestroyImmediate(childYard[i].gameObject);
            }
        }
        childMeter.Clear();
        childYard.Clear();
    }

    public void CreateChildDummy()
    {
        if (null == rangeshot_hole_cup)
        {
            Debug.LogError("Error... Set Hole_Cup....");
            return;
        }

        // Counts steps from _minRange until the range passes _maxRange: 20 through 200 give 19
        // counts and 210 gives the 20th before the break, so each list gets 20 markers.
        int count = 0;   // 0 ~ 19 : 10 m
        int range = _minRange;
        while (true)
        {
            count++;
            range += 10;
            if (_maxRange < range)
                break;
        }

        // Old markers are destroyed before new ones are made, so repeated calls do not pile them
        // up.
        DeleteAllDummy();
        int index = 0;
        RangeShotTeeDummy go;
        // Each pass makes one meter marker under rootMeter and one yard marker under rootYard,
        // named m_ and y_ with the same index.
        do
        {
            GameObject m_go = new GameObject();
            go = m_go.AddComponent<RangeShotTeeDummy>();
            m_go.transform.parent = rootMeter;
            m_go.name = "m_" + index.ToString();
            childMeter.Add(go);

            GameObject m_go_0 = new GameObject();
            go = m_go_0.AddComponent<RangeShotTeeDummy>();
            m_go_0.transform.parent = rootYard;
            m_go_0.name = "y_" + index.ToString();
            childYard.Add(go);

            index++;
        } while (index < count);

        Vector3 base_pos = this.transform.position;
        Vector3 hole_cup_pos = rangeshot_hole_cup.transform.position;
        Vector3 hole_cup_pos_0 = rangeshot_hole_cup_0.transform.position;
        float range_m = 10.0f;
        float range_y = 9.144f;
        // Unlike Init, SetDummyPosition also moves each marker. Meter markers end up 10 to 200 m
        // from their cup, and yard markers 9.144 to 182.88 m (10 to 200 yards).
        childMeter[0].SetDummyPosition(hole_cup_pos_0, base_pos, range_m);
        childYard[0].SetDummyPosition(hole_cup_pos_0, base_pos, range_y);

        for (int i = 1; i < childMeter.Count; i++)
        {
            range_m += 10.0f;
            childMeter[i].SetDummyPosition(hole_cup_pos, base_pos, range_m);
        }

        for (int i = 1; i < childYard.Count; i++)
        {
            range_y += 9.144f;
            childYard[i].SetDummyPosition(hole_cup_pos, base_pos, range_y);
        }
        return;
    }
}
