/*
 * Shows either the meter or the yard set of driving-range lines according to UtilUnit.Meter_Yard,
 * and switches on MeterYardChange events. It also animates the lines' depth scale: Init stretches
 * each line along z to its configured scale, and ShotBegin tweens all of them back to 1 after a
 * delay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using BRAVATIA.Event;

public class DrivingRangeLineScale : MonoBehaviour
{
    public static DrivingRangeLineScale i;

    [Serializable]
    public class LineScale
    {
        public Transform tf;
        public float scale;
    }

    public List<LineScale> listLineScale = new List<LineScale>();

    public List<LineScale> listLineScaleYard = new List<LineScale>();

    public GameObject rootMeter;
    public GameObject rootYard;

    void Awake()
    {
        i = this;

        // Removing before registering keeps a single subscription for this callback if Awake runs
        // again.
        EventManager.Remove(EventEnum.MeterYardChange, new ObjectCallback(Event_MeterYardChange));
        EventManager.Register(EventEnum.MeterYardChange, new ObjectCallback(Event_MeterYardChange));
    }

    void Start()
    {
        Init();

        // Called once with null at start, so the roots match the current unit before any change
        // event arrives.
        Event_MeterYardChange(null);
    }

    void OnDestroy()
    {
        EventManager.Remove(EventEnum.MeterYardChange, new ObjectCallback(Event_MeterYardChange));
    }

    public void Event_MeterYardChange(object[] args) {
		int m_y = UtilUnit.Meter_Yard;
        if(0 == m_y) {
            rootMeter.SetActive(true);
            rootYard.SetActive(false);
        } else if(1 == m_y) {
            rootMeter.SetActive(false);
            rootYard.SetActive(true);
        } else {
			Debug.LogError("Error... Event_MeterYardChange()...");
		}
	}

    public void ShotBegin()
    {
        Invoke("BeginChangeScale", 1.0f);
    }

    public void Init()
    {
        Vector3 scale = Vector3.one;
        Vector3 scaleyard = Vector3.one;
        // listLineScaleYard is indexed using the meter list's count, so it needs at least as many
        // entries.
        for (int i = 0; i < listLineScale.Count; ++i)
        {
            scale.z = listLineScale[i].scale;
            listLineScale[i].tf.localScale = scale;

            scaleyard.z = listLineScaleYard[i].scale;
            listLineScaleYard[i].tf.localScale = scaleyard;
        }
    }

    void BeginChangeScale()
    {
        for (int i = 0; i < listLineScale.Count; ++i)
        {
            // After ShotBegin's 1-second delay, each line tweens to scale 1 over 3 seconds with
            // DOTween.
            listLineScale[i].tf.DOScale(Vector3.one, 3.0f);
            listLineScaleYard[i].tf.DOScale(Vector3.one, 3.0f);
        }
    }
}
