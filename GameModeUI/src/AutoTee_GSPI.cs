/*
 * Drives one serial tee device. Connect opens the port with the base class's settings, sends an
 * O000 frame and starts a background thread that polls the port for single key bytes. The thread
 * hands each accepted byte to the main thread through receivedData and bReceivedData, and Update
 * turns it into a base-class key press. Tee heights go out as L frames, while Disconnect sends a
 * C000 frame, closes the port and stops the thread. One manual-reset handle pauses and resumes
 * polling, and the other tells the thread to exit.
 */
using System.IO.Ports;
using System.Text;
using System.Threading;
using UnityEngine;

/**
 * @brief GSPI 전용.
 */
public class AutoTee_GSPI : AutoTee
{
    /// <summary>
    /// Every command is wrapped as STX, then a letter with a three-digit number, then ETX.
    /// </summary>
    private const string STX = "\u0002";
    private const string ETX = "\u0003";

    private Thread thread;
    private SerialPort comm = null;
    private bool bReceivedData = false;
    private int receivedData = 0;
    private bool bSuccessConnect = false;

    /// <summary>
    /// Static and set by the reader thread itself, so a second Connect while a thread runs returns
    /// early.
    /// </summary>
    private static bool bThreadRunning = false;

    /// <summary>
    /// Starts signaled so the reader runs right away; Reset blocks it at the next WaitOne and Set
    /// releases it.
    /// </summary>
    private static EventWaitHandle _waitHandle = new ManualResetEvent( true );
    private static EventWaitHandle _StopHandle = new ManualResetEvent( false );

    #region Connect
    protected override void Connect()
    {
        if( bThreadRunning )
        {
            OutputDebug.Log( "Its Running Already" );
            return;
        }

        try
        {
            // Set before opening so a failure below can clear it; Disconnect, pause and resume do
            // nothing while it is false.
            bSuccessConnect = true;
            comm = new SerialPort();
            comm.Encoding = Encoding.Default;
            comm.PortName = port.ToUpper().Trim();
            comm.BaudRate = baudRate;
            comm.DataBits = dataBits;
            comm.Parity = parity;
            comm.StopBits = stopBits;
            comm.Handshake = handShake;
            // The 50 ms read timeout keeps ReadByte from blocking, so the loop can reach its stop
            // check; ProcKey catches the timeout.
            comm.ReadTimeout = 50;

            comm.Open();

            SetAutoModeOff();

            // The stop a last disconnect set is cleared, or the new reader ends at once.
            _StopHandle.Reset();
            thread = new Thread( ProcKey );
            thread.Start();

            OutputDebug.Log("Start Thread");
        }
        catch (System.Exception e)
        {
            bSuccessConnect = false;
            OutputDebug.Log(e.ToString());
        }
    }

    protected override void Disconnect()
    {
        if( !bSuccessConnect )
        {
            OutputDebug.Log( "SuccessConnect is false" );
            return;
        }

        if (comm != null)
        {
            // A port closed by PauseProcThread is reopened so the C000 frame can be sent;
            // SetAutoModeOn closes it again after writing.
            if (!comm.IsOpen)
            {
                comm.Open();
            }
            SetAutoModeOn();

            comm.Close();
            OutputDebug.Log("Close Port");
        }
        else
        {
            OutputDebug.Log("comm is null");
        }

        if (bThreadRunning)
        {
            // Both handles are set so a paused thread, blocked on _waitHandle, wakes, sees the
            // stop signal and leaves the loop before Join waits for it.
            _StopHandle.Set();
            _waitHandle.Set();  //set and let thread End
            bThreadRunning = false;
            thread.Join();
        }
    }
    #endregion

    #region ChangeTeeHeight
    /**
     * @param TeeHeight [0-50]
     * @note MOVE L(005 ~ 010) :0002020C4C303059530003
     */
    public override void ChangeTeeHeight(int TeeHeight)
    {
        if (comm == null)
            return;

        if (comm.IsOpen && bSuccessConnect)
        {
            // Maps 0 to 50 onto 5 to 10. For example, 30 becomes 30 / 10 + 5 = 8 and is sent as
            // L008; values outside the range are clamped.
            int height = TeeHeight / 10;
            height += 5;

            if (height > 10)
            {
                height = 10;
            }
            if(height < 5)
            {
                height = 5;
            }

            string input = string.Format("L{0:d3}", height);
            input = (STX + input + ETX);
            byte[] data = System.Text.Encoding.Default.GetBytes(input);
            OutputDebug.Log("MOVE : " + data.ToString());
            comm.Write(data, 0, data.Length);
        }
	}
    #endregion

    protected override void Update()
    {
        base.Update();

        // Runs on the main thread, so key callbacks never run on the reader thread. A byte read
        // before this runs replaces the one still waiting.
        if (bReceivedData)
        {
            ReceiveData(receivedData);
            bReceivedData = false;
        }
    }

    #region ProcKeyEtc
    /**
     * @brief 쓰레드에서 돌아가면서 결과값을 체크함.
     */
    private void ProcKey()
    {
        bThreadRunning = true;
        OutputDebug.Log("Start ProcKey : " + bThreadRunning.ToString());
        
        // WaitOne blocks while paused, and the zero-timeout check on _StopHandle exits without
        // blocking when no stop is pending.
        while (_waitHandle.WaitOne())
        {
            if (_StopHandle.WaitOne(0))
                break;

            try
            {
                if( comm != null && comm.IsOpen )
                {
                    int data = comm.ReadByte( );

                    // Only bytes 49 to 54 are kept; any other byte is dropped.
                    if ((data >= 49) && (data <= 54))
                    {
                        receivedData = data;
                        bReceivedData = true;
                    }
                }
            }
            catch (System.TimeoutException)
            { }
            catch (System.Exception)
            { }

            // Read timeouts and other read errors are swallowed so the loop keeps polling, and the
            // sleep spaces polls about 150 ms apart.
            Thread.Sleep( 150 );
        }

        OutputDebug.Log("End ProcKey");
    }

    private void ReceiveData(int data)
    {
        OutputDebug.Log("ReceiveData: " + data.ToString());

        // Each of the six accepted bytes maps to one key in KeyType order, from 49 for Grid to 54
        // for Function.
        switch ( data )
        {

            case 49:
                InputKey(KeyType.Grid);
                break;

            case 50:
                InputKey(KeyType.Up);
                break;

            case 51:
                InputKey(KeyType.Down);
                break;

            case 52:
                InputKey(KeyType.Left);
                break;

            case 53:
                InputKey(KeyType.Right);
                break;

            case 54:
                InputKey(KeyType.Function);
                break;

            default:
                return;
        }
    }

    private void SetAutoModeOff()
    {
        try
        {
            if (comm == null)
                return;
            
            if (comm.IsOpen)
            {
                string input = string.Format("O{0:d3}", 0);
                input = (STX + input + ETX);
                byte[] data = System.Text.Encoding.Default.GetBytes(input);
                comm.Write(data, 0, data.Length);

                // Waits 100 ms after the write before Connect goes on to start the reader thread.
                Thread.Sleep(100);
            }
        }
        catch(System.Exception e)
        {
            OutputDebug.Log("SetAutoMoveOff Error : " + e.ToString());
        }
    }

    private void SetAutoModeOn()
    {
        try
        {
            if(comm == null)
            {
                OutputDebug.Log("SetAutoMoveON : comm == null");
                return;
            }

            if(comm.IsOpen == false)
            {
                comm.Open();
            }

            string input = string.Format("C{0:d3}", 0);
            input = (STX + input + ETX);
            byte[] data = System.Text.Encoding.Default.GetBytes(input);
            comm.Write(data, 0, data.Length);

            comm.Close();

            Thread.Sleep(100);
        }
        catch(System.Exception e)
        {
            OutputDebug.Log("SetAutoMoveOn Error : " + e.ToString());
        }
    }
    #endregion

    #region Continue&Break

    public override void PauseProcThread()
    {
        if (bSuccessConnect == false)
            return;

        // Closing the port and resetting the handle leaves the thread blocked at WaitOne;
        // ResumeProcThread reopens the port and sets the handle again.
        if(comm != null && comm.IsOpen)
        {
            comm.Close();
        }

        _waitHandle.Reset();
    }

    public override void ResumeProcThread()
    {
        if (bSuccessConnect == false)
            return;

        if(comm != null)
        {
            comm.Open();
        }

        _waitHandle.Set();
    }
    #endregion
}
