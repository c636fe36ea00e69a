/*
 * Keeps a list of every transform under this object and switches each one's fishes on or off by
 * horizontal distance from a given point, talking to them only through SendMessage so a receiver
 * is optional. Init fills the list, so it must run before ActiveFished.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishManager : MonoBehaviour {
	List<Transform>	fishControllerList = new List<Transform>();

	public void Init() {
		fishControllerList.Clear();

		// Returns descendants at any depth plus this transform itself, which the loop skips.
		Transform[] fishController = transform.GetComponentsInChildren<Transform>();
		for( int i = 0; i < fishController.Length; i++ ) {
			Transform controller = fishController[i];

			//자신은 제외한다.
			if( controller == transform ) continue;

			fishControllerList.Add( controller );

			controller.SendMessage( "Init", SendMessageOptions.DontRequireReceiver );
		}
	}

	//ball 에서 distance 거리 안에 들어있는 FishController 는 active한다. 나머지는 deactive 한다.
	public void ActiveFished( Vector3 basePos, float distance ) {

		for( int i = 0, icnt = fishControllerList.Count; i < icnt; i++ ) {
			Transform fishObject = fishControllerList[i];

			// Matching heights makes the test horizontal: with distance 10, a fish at (6,3,8) and
			// base (0,0,0) differ by (6,0,8), squared length 100, not below 100, so it is
			// deactivated.
			basePos.y = fishObject.position.y;

			if( ( fishObject.position - basePos ).sqrMagnitude < distance * distance ) {
				fishControllerList[i].SendMessage( "ActivateFishes", SendMessageOptions.DontRequireReceiver );
			}
			else {
				fishControllerList[i].SendMessage( "DeactivateFIshes", SendMessageOptions.DontRequireReceiver );
			}
		}
	}

}
