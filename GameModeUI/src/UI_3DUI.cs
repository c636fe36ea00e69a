/*
 * Each LateUpdate moves uiRoot to the 2D UI position of a fixed point, or of a followed
 * Transform's current position while one is set.
 */
using UnityEngine;
using BRAVATIA.Event;

public class UI_3DUI : IGUI {
	[SerializeField]
	private Transform uiRoot;

	private Vector3 targetPos;
	private Transform target;

	public void SetTarget(Vector3 pos){
		targetPos = pos;
		target = null;
	}

	public void SetTarget(Transform target){
		this.target = target;
	}

	private void LateUpdate () {
		if (target != null) {
			targetPos = target.position;
		}
		uiRoot.localPosition = Util.GetPositionTo2DUI (targetPos);
	}
}
