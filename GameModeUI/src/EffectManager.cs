/*
 * Plays short-lived visual effects from object pools and hands each instance back after a fixed
 * delay. Init makes sure a hidden parent transform exists, then fills one pool per built-in effect
 * type from prefabs under Resources. Callers can also register named pools at runtime. PlayEffect
 * and PlayCustomEffect take an item from the matching pool, place it, and start a coroutine that
 * returns it ten seconds later, or destroys it if that pool is gone by then. PlayEffect reads the
 * built-in table, so Init has to have run before it is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectManager : Singleton<EffectManager> {

	/// <summary>
	/// Parent for pooled items while they are idle; when left unassigned, Init creates one.
	/// </summary>
	[SerializeField]
	private Transform hideRoot 	= null;

	// effect type , effect obj pool
	private Dictionary<Define.EffectType, MiniPool> effectPool = null;

	// custom effect type(name), effect obj pool
	private Dictionary<string, MiniPool> customEffectPool = null;


	// Use this for initialization
	protected override void Init () {
		// Without an assigned root, an empty child named HideRoot is made under this object with
		// identity local position and scale, and every pool below is given it.
		if( hideRoot == null ) {
			GameObject hideRootObj = new GameObject("HideRoot");
			hideRootObj.transform.parent 			= transform;
			hideRootObj.transform.localPosition 	= Vector3.zero;
			hideRootObj.transform.localScale 		= Vector3.one;

			hideRoot = hideRootObj.transform;
		}

		SetEffects ();

	}

	protected override void Destructor () {
	}
	
	/// <summary>
	/// Replaces the table on each call, so the Add calls cannot meet an existing key. The bunker
	/// shot and rough shot prefabs are each loaded for two types, yet every type still gets its own
	/// pool.
	/// </summary>
	void SetEffects () {
		effectPool = new Dictionary<Define.EffectType, MiniPool>();

		effectPool.Add( Define.EffectType.ShotBunker, 			MiniPool.MakeMiniPool( hideRoot, Resources.Load("Effect/Impact_bunker_shot") 	as GameObject ) );
		effectPool.Add( Define.EffectType.ShotFairway,		MiniPool.MakeMiniPool( hideRoot, Resources.Load("Effect/Impact_Bounce")			as GameObject ) );
		effectPool.Add( Define.EffectType.ShotRough,	MiniPool.MakeMiniPool( hideRoot, Resources.Load("Effect/Impact_RG_shot")			as GameObject ) );
		effectPool.Add( Define.EffectType.HitWater, 			MiniPool.MakeMiniPool( hideRoot, Resources.Load("Effect/Impact_water")				as GameObject ) );

		effectPool.Add( Define.EffectType.HitBunker, 		MiniPool.MakeMiniPool( hideRoot, Resources.Load("Effect/Impact_bunker_shot") 	as GameObject ) );
		effectPool.Add( Define.EffectType.HitFairway, 	MiniPool.MakeMiniPool( hideRoot, Resources.Load("Effect/Impact_FW_shot")		as GameObject ) );
		effectPool.Add( Define.EffectType.HitRough, 		MiniPool.MakeMiniPool( hideRoot, Resources.Load("Effect/Impact_RG_shot")		as GameObject ) );
		effectPool.Add( Define.EffectType.ShotTee,		 	MiniPool.MakeMiniPool( hideRoot, Resources.Load("Effect/Impact_tee_shot")		as GameObject ) );

	}

	/// <summary>
	/// Creates the named table on first use; a name that is already registered is ignored, so the
	/// first prefab given for a name is kept.
	/// </summary>
	public void AddCustomEffect( string effectName, GameObject effect ) {
		if( customEffectPool == null ) {
			customEffectPool = new Dictionary<string, MiniPool>();
		}

		if( !customEffectPool.ContainsKey( effectName ) ) {
			customEffectPool.Add( effectName, MiniPool.MakeMiniPool( hideRoot, effect ) );
		}
	}

	public void RemoveCustomEffect( string effectName ) {
		if( customEffectPool != null && customEffectPool.ContainsKey( effectName ) ) {
			Destroy( customEffectPool[effectName] );
			customEffectPool.Remove( effectName );
		}
	}

	/// <summary>
	/// pos is applied as a local position, so with the default null parent it lands in world space
	/// and with a parent it is relative to that transform.
	/// </summary>
	public void PlayCustomEffect( string name, Vector3 pos, Transform parent = null ) {
		if( customEffectPool == null || !customEffectPool.ContainsKey( name ) ) {
			Debug.LogError( "no effect type : " + name );
			return;
		}
		
		GameObject item = customEffectPool[name].GetItem () as GameObject;
		item.transform.parent 			= parent;
		item.transform.localScale 		= Vector3.one;
		item.transform.localPosition 	= pos;

		StartCoroutine( ReturnEffect( name, item , 10.0f ) );

	}

	/// <summary>
	/// Waits delayTime seconds, then gives the item back to the named pool, or destroys it when
	/// RemoveCustomEffect dropped that name during the wait.
	/// </summary>
	IEnumerator ReturnEffect( string name, GameObject item, float delayTime ) {
		yield return new WaitForSeconds( delayTime );

		if( customEffectPool.ContainsKey( name ) ) {
			customEffectPool[name].ReturnItem( item );
		}
		else {
			Destroy( item.gameObject );
		}
	}

	/// <summary>
	/// Skips slow bounces: for vel (3,4,0) the magnitude is 5, not below the threshold, so the
	/// effect plays; for (3,3,0) it is about 4.24 and nothing is shown.
	/// </summary>
	public void ShowBoundingEffect( Define.EffectType type, Vector3 pos, Vector3 vel ) {
		if( vel.magnitude < 5.0f ) {
			return;
		}
		
		PlayEffect( type, pos );
	}

	public void ShowShotEffect( Define.EffectType type, Vector3 pos, Vector3 vel ) {
		PlayEffect( type, pos );
	}

	/// <summary>
	/// Unknown types are logged and ignored; each call asks the pool for an item and starts its own
	/// ten-second return timer.
	/// </summary>
	public void PlayEffect( Define.EffectType type, Vector3 pos, Transform parent = null ) {
		if( !effectPool.ContainsKey( type ) ) {
			Debug.LogError( "no effect type : " + type.ToString() );
			return;
		}

		GameObject item = effectPool[type].GetItem () as GameObject;
		item.transform.parent 			= parent;
		item.transform.localScale 		= Vector3.one;
		item.transform.localPosition 	= pos;

		StartCoroutine( ReturnEffect( type, item , 10.0f ) );

	}

	/// <summary>
	/// Overload of the named version keyed by effect type; an item whose type is no longer in the
	/// table is destroyed instead of returned.
	/// </summary>
	IEnumerator ReturnEffect( Define.EffectType type, GameObject item, float delayTime ) {
		yield return new WaitForSeconds( delayTime );

		if( effectPool.ContainsKey( type ) ) {
			effectPool[type].ReturnItem( item );
		}
		else {
			Destroy( item.gameObject );
		}
	}

}
