/*
 * Shows a tee height reading when an AutoTeeUp_TeeHeight event arrives by moving this object to
 * local position zero. After two seconds it moves the object back to the local position recorded
 * at Start.
 */
using System.Collections.Generic;
using UnityEngine;
using BRAVATIA.Event;

public class TeeHeight : MonoBehaviour
{
	public UILabel lblTeeHeight; 

	Dictionary<int, string> dicTeeHeight = new Dictionary<int, string>();

	Vector3 localPosition;

	void Start () 
	{
		// Keys are the values shown with " mm"; each maps to the string shown with " inch" on
		// English systems.
		dicTeeHeight.Clear();
		dicTeeHeight.Add(0, "0");
		dicTeeHeight.Add(5, "0.2");
		dicTeeHeight.Add(10, "0.4");
		dicTeeHeight.Add(15, "0.6");
		dicTeeHeight.Add(20, "0.8");
		dicTeeHeight.Add(25, "1.0");
		dicTeeHeight.Add(30, "1.2");
		dicTeeHeight.Add(35, "1.4");
		dicTeeHeight.Add(40, "1.6");
		dicTeeHeight.Add(45, "1.8");
		dicTeeHeight.Add(50, "2.0");
		dicTeeHeight.Add(55, "2.2");
		dicTeeHeight.Add(60, "2.4");
		dicTeeHeight.Add(65, "2.6");

		localPosition = transform.localPosition;

		EventManager.Remove(EventEnum.AutoTeeUp_TeeHeight, Event_TeeHeight);
		EventManager.Register(EventEnum.AutoTeeUp_TeeHeight, Event_TeeHeight);
	}

	void OnDestroy()
	{
		EventManager.Remove(EventEnum.AutoTeeUp_TeeHeight, Event_TeeHeight);
	}
	
	public void Event_TeeHeight(object[] args)
	{
		// The event is ignored unless the tee height setting is 1, a ball and sensor exist, and
		// the club is an iron.
		if(1 != VSE_Setting.i.vse_data.TeeHeight_OnOff)
			return;
		if(null == Ball.Instance)
			return;
		if(null == HWSensor.Instance)
			return;
		if(HWSensor.Instance.nowClubType != Define.ClubTypeZentetix.Iron)
			return;

		transform.localPosition = Vector3.zero;
		int teeHeight = (int)args[0];
		Debug.Log("Tee Height : " + teeHeight.ToString());
		// An unlisted value such as 12 leaves the previous label text but still shows it. A value
		// of 25 shows "1.0 inch" in English and "25 mm" otherwise.
		if(dicTeeHeight.ContainsKey(teeHeight))
		{
			if(Application.systemLanguage == SystemLanguage.English)
			{
				lblTeeHeight.text = dicTeeHeight[teeHeight] + " inch";
			}
			else
			{
				lblTeeHeight.text = teeHeight.ToString() + " mm";
			}
		}
		// Cancelling first restarts the two-second timer on each reading, so quick successive
		// readings keep it shown.
		CancelInvoke("Invoke_Hide");
		Invoke("Invoke_Hide", 2.0f);
	}
	
	void Invoke_Hide()
	{
		transform.localPosition = localPosition;
	}
}
