/*
 * Manages field-training targets: 23 dummy hole-cup slots mapped through dummyHoleCupIndex onto
 * hole_list, plus slot 23 for the real tee shot to org_hole_cup. Each slot has a meter marker and
 * a yard marker whose position becomes the ball position, chosen by the unit option.
 * CreateChildDummy builds and places the markers, Init reassigns their ranges, and
 * SetActiveHoleCup shows one cup and stores its index and distance text in static fields. The
 * object stays active, and sets i, only in FieldTraining mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class FieldTrainingManager : MonoBehaviour
{
    public static FieldTrainingManager i;

    /// <summary>
    /// Flat distance between org_hole_cup and teeShotDummy, set in Awake; -999 until then.
    /// </summary>
    public static float tee_hole_Distance = -999.0f;

    public static bool IsTeeShot()
    {
        // Index 23 (dummyHoleCupIndex.Length) is the tee-shot slot.
        if (FieldTrainingManager.dummy_hole_Index == 9+14)
        {
            return true;
        }
        return false;
    }

    int _minRange = 10;
    int _maxCount = 23;

    public int hole_number = 0;

    public GameObject org_hole_cup;

    /// <summary>
    /// Maps slots 0 to 22 onto hole_list entries, and several slots share a cup. CreateChildDummy
    /// indexes it up to _maxCount - 1, so its 23 entries must cover _maxCount.
    /// </summary>
    int[] dummyHoleCupIndex = new int[] { 5, 1, 7, 0, 2, 3, 5, 6, 7, 8, 5, 2, 1, 0, 3, 5, 4, 3, 6, 7, 8, 5, 4, };

    public GameObject teeShotDummy;
    public List<GameObject> hole_list;
    /// <summary>
    /// Current slot; it starts at 9 and SetActiveHoleCup updates it.
    /// </summary>
    public static int dummy_hole_Index = 9;

    public Vector3 GetHoleCupPosition(int index)
    {
        Debug.Log("FieldTrainingManager::GetHoleCupPosition() index : " + index);
        // Index 23 returns the real cup and 0 to 22 go through dummyHoleCupIndex; any other index
        // logs and returns Vector3.zero.
        if (index == dummyHoleCupIndex.Length)
        {
            return org_hole_cup.transform.position;
        }
        if (index < 0 || index > dummyHoleCupIndex.Length)
        {
            Debug.LogError("Error..  FieldTrainingManager::GetHoleCupPosition() index : " + index);
            return Vector3.zero;
        }
        return this.hole_list[dummyHoleCupIndex[index]].transform.position;
    }

    public static string strDummyHoleDistance = "100";

    /// <summary>
    /// Hides every cup, then shows the one for index. A dummy slot gets distance text 10 +
    /// 10·index, so index 4 gives "50". The tee slot shows the real cup with the UtilUnit.GetRange
    /// value of tee_hole_Distance to two decimals.
    /// </summary>
    public void SetActiveHoleCup(int index)
    {
        FieldTrainingManager.dummy_hole_Index = index;

        org_hole_cup.SetActive(false);
        for (int i = 0; i < hole_list.Count; i++)
        {
            this.hole_list[i].SetActive(false);
        }
        if (index == dummyHoleCupIndex.Length)
        {
            this.org_hole_cup.SetActive(true);
            float range = UtilUnit.GetRange(FieldTrainingManager.tee_hole_Distance);
            FieldTrainingManager.strDummyHoleDistance = string.Format( "{0:0.00}", range);
            return;
        }
        this.hole_list[dummyHoleCupIndex[index]].SetActive(true);
        FieldTrainingManager.strDummyHoleDistance = (10 + index * 10).ToString();
    }

    private void Awake()
    {
        Vector3 v1 = this.org_hole_cup.transform.position;
        Vector3 v2 = this.teeShotDummy.transform.position;
        // Heights are zeroed so the distance is measured on the ground plane only.
        v1.y = v2.y = 0;
        FieldTrainingManager.tee_hole_Distance = Vector3.Distance(v1, v2);
    }

    // Use this for initialization
    void Start()
    {
        // Outside FieldTraining mode the object disables itself before i is assigned.
        if(NewUIModeSelect.I.mode != NewUIModeSelect.MODE.FieldTraining)
        {
            this.gameObject.SetActive(false);
            return;
        }
        FieldTrainingManager.i = this;
        Init();
        this.org_hole_cup.SetActive(false);
    }

    /// <summary>
    /// Marks each existing marker initialised and gives it a distance without moving it. Meter
    /// markers get 10, 20, 30 and so on; yard markers get multiples of 9.144, which is 10 yards in
    /// metres. holeCup is left unchanged.
    /// </summary>
    public void Init()
    {
        float range = _minRange;
        Vector3 v = this.transform.position;
        range = 10;
        for (int i = 0; i < this.childMeter.Count; i++)
        {
            if (null != this.childMeter[i].gameObject)
            {
                this.childMeter[i].bInit = true;
                this.childMeter[i].range = range;
            }
            range = range + 10;
        }
        range = 9.144f;
        for (int i = 0; i < this.childYard.Count; i++)
        {
            if (null != this.childYard[i].gameObject)
            {
                this.childYard[i].bInit = true;
                this.childYard[i].range = range;
            }
            range = range + 9.144f;
        }
    }

    public Vector3 GetBallPosition(int index)
    {
        if (index == dummyHoleCupIndex.Length)
        {
            return teeShotDummy.transform.position;
        }
        
        Vector3 v;

        // The two marker rows sit at different spots, so the ball position depends on the unit
        // option; index 23 always uses the tee-shot dummy.
        if (NewUIOptionDR.Meter_Yard == NewUIOptionDR.MeterYard.Meter)
        {
            v = this.childMeter[index].transform.position;
        }
        else
        {
            v = this.childYard[index].transform.position;
        }
        return v;
    }

    public void SetLookAtHoleCup()
    {
        for (int i = 0; i < this.childMeter.Count; i++)
        {
            if (null != this.childMeter[i].gameObject)
            {
                this.childMeter[i].SetRotationToHoleCup();
            }
        }
        for (int i = 0; i < this.childYard.Count; i++)
        {
            if (null != this.childYard[i].gameObject)
            {
                this.childYard[i].SetRotationToHoleCup();
            }
        }
    }

    public void SetHeightFromTerrain()
    {
        for (int i = 0; i < this.childMeter.Count; i++)
        {
            if (null != this.childMeter[i] && null != this.childMeter[i].gameObject)
            {
                this.childMeter[i].SetHeightFromTerrain();
            }
        }
        for (int i = 0; i < this.childYard.Count; i++)
        {
            if (null != this.childYard[i] && null != this.childYard[i].gameObject)
            {
                this.childYard[i].SetHeightFromTerrain();
            }
        }
    }

    public void DeleteAllDummy()
    {
        if (childMeter != null && this.childMeter.Count > 0)
        {
            for (int i = 0; i < this.childMeter.Count; i++)
            {
                if (null != childMeter[i] && childMeter[i].gameObject)
                    DestroyImmediate(this.childMeter[i].gameObject);
            }

            for (int i = 0; i < this.childYard.Count; i++)
            {
                if (null != childYard[i] && childYard[i].gameObject)
                    DestroyImmediate(this.childYard[i].gameObject);
            }
        }

        // Both lists end empty.
        childMeter.Clear();
        childYard.Clear();
    }

    public Transform rootMeter;
    public Transform rootYard;

    /// <summary>
    /// Rebuilds both marker rows: i runs 1 to 23, so 23 meter and 23 yard markers named m_1…m_23
    /// and y_1…y_23.
    /// </summary>
    public void CreateChildDummy()
    {
        this.DeleteAllDummy();

        for (int i = 1; ; i++)
        {
            GameObject go = new GameObject();
            FieldTrainingDummy ftd = go.AddComponent<FieldTrainingDummy>();
            go.transform.SetParent(this.rootMeter);
            go.name = "m_" + i;
            this.childMeter.Add(ftd);

            go = new GameObject();
            ftd = go.AddComponent<FieldTrainingDummy>();
            go.transform.SetParent(this.rootYard);
            go.name = "y_" + i;
            this.childYard.Add(ftd);

            // After the 23rd pair, every marker is placed from this manager's position toward its
            // slot's cup. Slot i gets 10 + 10i metres or 9.144(i + 1); for example, i = 2 uses
            // hole_list[7] at 30 or 27.432. The outer loop has no condition, so this return is its
            // only exit.
            if (i >= _maxCount)
            {
                Vector3 pos = this.transform.position;
                float range = 0;

                for (i = 0; i < this.childMeter.Count; i++)
                {
                    range = 10 + 10 * i;
                    this.childMeter[i].SetDummyPosition(this.hole_list[this.dummyHoleCupIndex[i]].transform, pos, range);
                }
                for (i = 0; i < this.childYard.Count; i++)
                {
                    range = 9.144f + 9.144f * i;
                    this.childYard[i].SetDummyPosition(this.hole_list[this.dummyHoleCupIndex[i]].transform, pos, range);
                }
                return;
            }
        }
    }

    /// <summary>
    /// Filled by CreateChildDummy; index k holds the marker for slot k in both lists.
    /// </summary>
    public List<FieldTrainingDummy> childMeter = new List<FieldTrainingDummy>();
    public List<FieldTrainingDummy> childYard = new List<FieldTrainingDummy>();
}
