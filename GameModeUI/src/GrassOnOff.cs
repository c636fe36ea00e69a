/*
 * Keeps a static registry of every awakened GrassOnOff so one call can show or hide them all; each
 * one hides itself on Awake and leaves the registry when destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GrassOnOff : MonoBehaviour
{
    /// <summary>
    /// Keyed by the component itself, so each instance appears once; Add would throw if the same
    /// one registered twice.
    /// </summary>
    public static Dictionary< GrassOnOff, GrassOnOff > list_grass = new Dictionary< GrassOnOff, GrassOnOff >( );

    public static void SetActive( bool active )
    {
        foreach ( KeyValuePair< GrassOnOff, GrassOnOff > kvp in list_grass )
        {
            kvp.Value.gameObject.SetActive( active );
        }
        Debug.Log( "### GrassOnOff SetActive() count : " + list_grass.Count );
    }

    void Add( )
    {
        list_grass.Add( this, this );
        Debug.Log( "### GrassOnOff Add() count : " + list_grass.Count );
    }

    void Delete( )
    {
        list_grass.Remove( this );
        Debug.Log( "### GrassOnOff Delete() count : " + list_grass.Count );
    }

    void Awake( )
    {
        Add( );
        gameObject.SetActive( false );
    }

    void OnDestroy( )
    {
        Delete( );
    }
}
