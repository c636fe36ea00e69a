/*
 * Serves as the shared base for a serial tee-height keypad: on Start it finds the scene's AutoTee
 * component, reads serial settings from an XML file and lets the subclass connect, outside the
 * editor only. Static entry points set the tee height, pause or resume the subclass's listening
 * thread, and step the current player's tee by 10 between 0 and 50. Key presses the subclass
 * reports through InputKey go to per-key stacks of callbacks, and only the top callback runs.
 * Disabling or destroying the component disconnects, clears every callback and drops the static
 * instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

using UnityEngine;

public abstract class AutoTee : MonoBehaviour
{
    public enum KeyType { Grid, Up, Down, Left, Right, Function }

    /// <summary>
    /// These settings are filled by TryGetAutoTeeData before Connect runs, so subclasses can read
    /// them when opening the port.
    /// </summary>
    protected static string model;
    protected static string port;
    protected static int baudRate;
    protected static System.IO.Ports.Parity parity;
    protected static int dataBits;
    protected static System.IO.Ports.StopBits stopBits;
    protected static System.IO.Ports.Handshake handShake;

    protected static int nTeeHeight;
    private static AutoTee Instance = null;

    /// <summary>
    /// Each key maps to a stack, so a screen can push its handler over an earlier one and pop it to
    /// restore the earlier one.
    /// </summary>
    private static Dictionary< KeyType, Stack< Action > > inputCallback 
        = new Dictionary< KeyType, Stack<Action> >();

    public abstract void ChangeTeeHeight(int teeHeight);

    public abstract void PauseProcThread( );
    public abstract void ResumeProcThread( );

    # region Connect     
    public static void ActiveAutoTee()
    {
        // The keypad's object in the scene becomes the instance, connected with the settings file's port.
        Instance = FindObjectOfType<AutoTee>();
        // Short-circuit order matters: the settings file is read only when an instance exists, and
        // in the editor the file is still read but no connection is made.
        if (Instance != null && TryGetAutoTeeData() && Application.isEditor == false)
        {
            Instance.Connect();
        }
    }

    private void Start()
    {
        ActiveAutoTee();
    }

    protected abstract void Connect();
    protected abstract void Disconnect();

    /// <summary>
    /// ReadToFollowing only scans forward, so the elements must appear in the file in this order. A
    /// missing file or a non-integer value throws and returns false, and any fields read before the
    /// failure stay set. Parity, stop bits and handshake are stored as the integer values of the
    /// System.IO.Ports enums.
    /// </summary>
    static private bool TryGetAutoTeeData()
    {
        try
        {
            XmlReader reader = XmlReader.Create(Application.dataPath + "/../XML/autoteeup.xml");
            reader.Read();
            reader.MoveToContent();

            reader.ReadToFollowing("model");
            model = reader.ReadElementContentAsString();

            reader.ReadToFollowing("port");
            port = reader.ReadElementContentAsString();

            reader.ReadToFollowing("bps");
            baudRate = reader.ReadElementContentAsInt();

            reader.ReadToFollowing("databits");
            dataBits = reader.ReadElementContentAsInt();

            reader.ReadToFollowing("parity");
            parity = (System.IO.Ports.Parity)reader.ReadElementContentAsInt();

            reader.ReadToFollowing("stopbits");
            stopBits = (System.IO.Ports.StopBits)reader.ReadElementContentAsInt();

            reader.ReadToFollowing("handshake");
            handShake = (System.IO.Ports.Handshake)reader.ReadElementContentAsInt();

            return true;

        }
        catch (Exception exc)
        {
            OutputDebug.Log("Exception: " + exc.ToString());
            return false;
        }
    }

    public static void SetTeeHeight(int teeHeight)
    {
        if (Instance != null && ( Application.isEditor == false ) )
        {
            Instance.ChangeTeeHeight(teeHeight);
        }
    }

    public static void PauseListeningThread( bool bPause )
    {
        if ( Instance != null && ( Application.isEditor == false ) )
        {
            if ( bPause )
            {
                Instance.PauseProcThread( );
            }
            else
            {
                Instance.ResumeProcThread( );
            }
        }
    }

    /// <summary>
    /// Unity calls OnDisable before OnDestroy, so destroying an enabled object runs
    /// DisconnectAutoTee twice, and Disconnect must cope with a repeat call.
    /// </summary>
    private void OnDisable()
    {
        DisconnectAutoTee();
    }

    private void OnDestroy()
    {
        DisconnectAutoTee();
    }

    private void DisconnectAutoTee()
    {
        if ( Application.isEditor == false )
        {
            Disconnect();
        }

        // SyncManager의 클래스에서 소멸될 때 ClearAllCallback를 수행하는데, SyncManager에서
        // 바로 클리어를 해버리면 컴포넌트가 생성자가 AutoTee가 null이 되버리면 반환된 Instance를 통해
        // ClearAllCallback()이 불리지 않게 된다.(Disalbe와 Destroy의 순서 이슈)
        // 그래서 이쪽 방향으로 이전!
        ClearAllCallback();

        Instance = null;
    }
    # endregion

    /// <summary>
    /// Runs only the callback on top of the key's stack; a key with no entry or an empty stack is
    /// ignored.
    /// </summary>
    protected void InputKey( KeyType key )
    {
        if( inputCallback.ContainsKey( key ) &&
            inputCallback[ key ] != null &&
            inputCallback[ key ].Count > 0 )
        {
            Action callback = inputCallback[ key ].Peek( );

            if( callback != null )
            {
                callback( );
            }
        }
    }

    public static void ClearAllCallback()
    {
        inputCallback.Clear();
    }

    public static void AddInputCallback( KeyType key, Action callback )
    {
        SetInputCallback( key, callback, true );
    }
    public static void SetInputCallback( KeyType key, Action callback )
    {
        SetInputCallback( key, callback, false );
    }

    public static void RemoveInputCallback( KeyType key )
    {
        if( inputCallback.ContainsKey( key ) &&
            inputCallback[ key ] != null &&
            inputCallback[ key ].Count > 0 )
        {
            inputCallback[ key ].Pop( );
        }
    }

    /// <summary>
    /// Creates the stack on first use. With bAdd false the stack is emptied first, so Set replaces
    /// every handler for the key while Add stacks on top of them.
    /// </summary>
    private static void SetInputCallback( KeyType key, Action callback, bool bAdd )
    {
        if( !inputCallback.ContainsKey( key ) )
        {
            inputCallback.Add( key, new Stack< Action >() );
        }

        if( !bAdd )
        {
            inputCallback[ key ].Clear( );
        }

        inputCallback[ key ].Push( callback );
    }

	protected virtual void Update ()
    {
	}

    public static void TeeUp()
    {
        // Example: a stored height of 45 gives 55, which is capped to 50; the player's stored
        // height and the device are both set to the capped value.
        int setHeight = PlayerInfo.Instance.GetTeeHeight(RoundInfo.Instance.NowPlayer) + 10;

        if (setHeight >= 50)
        {
            setHeight = 50;
        }
        
        PlayerInfo.Instance.SetTeeHeight(RoundInfo.Instance.NowPlayer, setHeight);
        SetTeeHeight(setHeight);
    }

    public static void TeeDown()
    {
        // Example: a stored height of 5 gives -5, which is raised to 0.
        int setHeight = PlayerInfo.Instance.GetTeeHeight(RoundInfo.Instance.NowPlayer) - 10;

        if (setHeight < 0)
        {
            setHeight = 0;
        }

        PlayerInfo.Instance.SetTeeHeight(RoundInfo.Instance.NowPlayer, setHeight);
        SetTeeHeight(setHeight);
    }
}
