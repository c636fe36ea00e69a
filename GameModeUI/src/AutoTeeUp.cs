/*
 * Drives a serial device with short byte frames: STX (0x02), a command character, an optional
 * three ASCII digits, then ETX (0x03). Start reads the port list, opens a port half a second later
 * and then polls received bytes once a second. Each poll adds bytes to recvBuffer, cuts a frame at
 * each ETX, passes it to the callbacks registered for its command character, and moves the rest of
 * the buffer to the front. Each Send method writes a frame and arms recvTimeOut. If a poll finds
 * no bytes after that deadline, the port is closed and OnRecvTimeOut is raised. Recovery then
 * tries the next port.
 */
using System.Collections.Generic;
using System.IO.Ports;
using UnityEngine;
using BRAVATIA.Event;


public class AutoTeeUp : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it refers to the instance whose Awake ran last.
	/// </summary>
	public static AutoTeeUp i;
	private SerialPort serialPort;
	private string[] portNames;
	private int portIndex;

	/// <summary>
	/// Only read in Recovery, where it must be true before another port is tried.
	/// </summary>
	private bool autorecovery = true;
	/// <summary>
	/// Becomes true only once a poll actually finds bytes, while recvState is already true as soon
	/// as Open succeeds.
	/// </summary>
	private bool connected;

	/// <summary>
	/// Turns the polling in ProceeRecvCommand on and off; ClosePort and the out-of-sync path clear
	/// it.
	/// </summary>
	private bool recvState;

	/// <summary>
	/// Each command character maps to one multicast delegate, so several listeners can share a
	/// command.
	/// </summary>
	Dictionary<char, OnAutoTeeUpRecvCallback> recvFuncs = new Dictionary<char, OnAutoTeeUpRecvCallback>();
	private byte[] recvBuffer = new byte[MAX_BUFFER_LEN];

	private const byte STX = 0x02;
	private const byte EXT = 0x03;
	public const int CMD_LEN = 1;           // 명령어는 1바이트
	public const int TIME_LEN = 3;          // 타이머는 3바이트(0 ~ 999)
	public const int BALL_LEN = 3;          // 공은 3바이트(0 ~ 999)
	public const int LEVEL_LEN = 3;          // 레벨은 3바이트(0 ~ 999)
	public const int BALLSTATUS_LEN = 1;
	public const int STX_INDEX = 0;         // STX 위치
	public const int CMD_INDEX = 1;
	public const char CMD_A = 'A';
	public const char CMD_S = 'S';            // 타이머 0 ~ 999
	public const char CMD_M = 'M';          // 높이
	public const char CMD_B = 'B';
	public const char CMD_R = 'R';
	public const char CMD_E = 'E';
	public const char CMD_L = 'L';

	public OnAutoTeeupConnect OnConnect;
	public OnAutoTeeupConnectFailed OnConnectFailed;
	public OnAutoTeeUpRecivedTimeOutCallBack OnRecvTimeOut;

	private const int MAX_BUFFER_LEN = 32;
	private int recvPos;

	/// <summary>
	/// Holds an absolute Time.realtimeSinceStartup deadline. -999 means no deadline, because the
	/// check in ProceeRecvCommand needs a positive value.
	/// </summary>
	private float recvTimeOut = -999;
	public const float maxRecvTimeOut = 0.3f;

	private int recoveryCount;
	public int RecoveryCount
	{
		get { return recoveryCount; }
	}

	private void Awake()
	{
		i = this;
	}

	/// <summary>
	/// The first poll runs at 1 s and then once per second, so the 0.3 s timeout is only checked on
	/// that beat. For example, a send at t=10.0 sets a deadline of 10.3, and the port is closed at
	/// the first poll from 10.3 on that finds no bytes.
	/// </summary>
	private void Start()
	{
		portNames = SerialPort.GetPortNames();
		CancelInvoke("ConectPort");
		Invoke("ConectPort", 0.5f);

		CancelInvoke("ProceeRecvCommand");
		InvokeRepeating("ProceeRecvCommand", 1f, 1f);
	}

	/// <summary>
	/// A second registration for the same character is combined with the first rather than
	/// replacing it.
	/// </summary>
	public void RegisterRecvMsgCallBack(char cmd, OnAutoTeeUpRecvCallback callBack)
	{
		if (recvFuncs.ContainsKey(cmd) == false)
		{
			recvFuncs.Add(cmd, callBack);
		}
		else
		{
			recvFuncs[cmd] += callBack;
		}
	}

	/// <summary>
	/// Drops the key once its last delegate is removed, so dispatch never finds a null entry.
	/// </summary>
	public void UnregisterRecvMsgCallBack(char cmd, OnAutoTeeUpRecvCallback callBack)
	{
		if (recvFuncs.ContainsKey(cmd))
		{
			recvFuncs[cmd] -= callBack;
			if (recvFuncs[cmd] == null)
			{
				recvFuncs.Remove(cmd);
			}
		}
	}

	/// <summary>
	/// SendEnd runs before Close so the end frame is written while the port is still open.
	/// </summary>
	void OnDestroy()
	{
		CancelInvoke("ProceeRecvCommand");
		recvFuncs.Clear();
		SendEnd();
		if (serialPort != null && serialPort.IsOpen == true)
		{
			serialPort.Close();
		}
	}

	/// <summary>
	/// Each attempt builds a new SerialPort for portNames[portIndex], at 9600 baud, 8N1, with zero
	/// read and write timeouts. A failed Open reports the port name through OnConnectFailed and
	/// leaves recvState false, so polling stays off.
	/// </summary>
	void ConectPort()
	{
		Debug.LogWarning("AutoTeeUp ConectPort() " + portNames.Length);
		// After the index passes the last port, it starts again at 0 with a fresh port list, which
		// picks up ports that appeared since the last scan.
		if (portNames != null && portIndex >= portNames.Length)
		{
			portIndex = 0;
			portNames = SerialPort.GetPortNames();
		}

		if (portNames == null || portNames.Length == 0)
		{
			return;
		}

		Debug.LogWarning("AutoTeeUp portIndex" + portIndex);
		serialPort = new SerialPort();

		serialPort.PortName = portNames[portIndex];
		serialPort.BaudRate = 9600;
		serialPort.Parity = Parity.None;
		serialPort.DataBits = 8;
		serialPort.StopBits = StopBits.One;
		serialPort.ReadTimeout = 0;
		serialPort.WriteTimeout = 0;

		try
		{
			serialPort.Open();
		}
		catch (System.ArgumentOutOfRangeException)
		{
			if (OnConnectFailed != null)
			{
				OnConnectFailed(portNames[portIndex]);
			}
			return;
		}
		catch (System.IO.IOException)
		{
			if (OnConnectFailed != null)
			{
				OnConnectFailed(portNames[portIndex]);
			}
			return;
		}
		catch (System.UnauthorizedAccessException)
		{
			if (OnConnectFailed != null)
			{
				OnConnectFailed(portNames[portIndex]);
			}
			return;
		}
		catch (System.InvalidOperationException)
		{
			if (OnConnectFailed != null)
			{
				OnConnectFailed(portNames[portIndex]);
			}
			return;
		}

		recvState = true;

		if (OnConnect != null)
		{
			OnConnect();
		}
	}

	public void InvokeRecovery(float time)
	{
		Debug.LogWarning("AutoTeeUp InvokeRecovery " + time);

		CancelInvoke("Recovery");
		Invoke("Recovery", time);
	}

	/// <summary>
	/// Moves on to the next port only when no bytes have arrived, no port is polling, autorecovery
	/// is on and bIsMovingBall is true. bIsMovingBall is true when Ball.Instance is missing or not
	/// moving. In any other case, OnRecvTimeOut is raised instead.
	/// </summary>
	public void Recovery()
	{
		bool bIsMovingBall = true;
		if (Ball.Instance != null)
		{
			bIsMovingBall = !(Ball.Instance.IsMoving());
		}

		if (!connected && !recvState && autorecovery && bIsMovingBall)
		{
			portIndex++;
			recoveryCount++;
			ConectPort();
		}
		else
		{
			if (OnRecvTimeOut != null)
			{
				OnRecvTimeOut();
			}
		}
	}

	/// <summary>
	/// Resets all receive state so a partial frame is not joined to data from the next connection.
	/// </summary>
	private void ClosePort()
	{
		System.Array.Clear(recvBuffer, 0, recvBuffer.Length);
		recvPos = 0;
		recvTimeOut = -999;
		serialPort.Close();
		recvState = false;
		connected = false;
	}

	private void ProceeRecvCommand()
	{
		if (recvState == false)
		{
			return;
		}

		if (serialPort == null || serialPort.IsOpen == false)
		{
			return;
		}
		int toRead = -999;
		try
		{
			toRead = serialPort.BytesToRead;
		}
		catch (System.Exception e)
		{
			Debug.LogError(e.ToString());
			ClosePort();
			if (OnRecvTimeOut != null)
			{
				OnRecvTimeOut();
			}
			return;
		}

		// Having no bytes is an error only when a deadline is set and has passed.
		if (toRead <= 0)
		{
			if (recvTimeOut > 0 && Time.realtimeSinceStartup >= recvTimeOut)
			{
				ClosePort();
				if (OnRecvTimeOut != null)
				{
					OnRecvTimeOut();
				}
			}
			return;
		}

		// Receiving any bytes counts as a working link and resets the recovery counter.
		connected = true;
		recoveryCount = 0;
		AutoTeeUpWrapper.i.SuccessConnect();

		// The buffer doubles before the read. For example, with recvPos 30 and toRead 5 on a
		// 32-byte buffer, it grows to 64.
		if (recvPos + toRead >= recvBuffer.Length)
		{
			byte[] memory = recvBuffer;
			recvBuffer = new byte[recvBuffer.Length * 2];
			System.Array.Copy(memory, 0, recvBuffer, 0, memory.Length);
		}

		int read = 0;
		try
		{
			// Read may return fewer bytes than asked for, so the loop keeps reading until the
			// counted bytes are in.
			while (toRead > 0)
			{
				read = serialPort.Read(recvBuffer, recvPos, toRead);
				recvPos += read;
				toRead -= read;
			}
		}
		catch (System.Exception e)
		{
			Debug.LogError("AUTO TEE UP Exception: " + e.ToString());
			return;
		}
		{
			int etxIndex = -1;
			// An ETX at index 0 is a frame without STX: it is dropped below with the rest.
			while ((etxIndex = FindFirstEXTIndex()) >= 0)
			{
				// A complete frame that doesn't start with STX means the stream is out of sync, so
				// everything is discarded, the port closed and a reconnect asked for.
				if (recvBuffer[0] != STX)
				{
					System.Array.Clear(recvBuffer, 0, recvBuffer.Length);
					recvPos = 0;
					recvTimeOut = -999f;
					serialPort.Close();
					recvState = false;
					connected = false;
					if (OnRecvTimeOut != null)
					{
						OnRecvTimeOut();
					}
					return;
				}

				// A well-formed frame counts as the reply, so the pending deadline is cleared.
				recvTimeOut = -999;
				char cmd = System.Convert.ToChar(recvBuffer[CMD_INDEX]);
				// len covers the frame from STX through ETX. For example, STX 'M' '1' '2' '3' ETX
				// has ETX at index 5, so len is 6 and the handler receives the buffer with 6.
				int len = etxIndex + 1;
				if (recvFuncs.ContainsKey(cmd))
				{
					recvFuncs[cmd](recvBuffer, len);
				}

				// Clears the handled frame, moves any later bytes to the front, and zeroes their
				// old slots, so the next search starts at index 0.
				System.Array.Clear(recvBuffer, 0, len);
				for (int i = len; i < recvPos; i++)
				{
					recvBuffer[i - len] = recvBuffer[i];
					recvBuffer[i] = 0;
				}

				recvPos -= len;
			}
		}
	}

	/// <summary>
	/// Searches only the filled part, [0, recvPos), and returns -1 when no complete frame has
	/// arrived yet.
	/// </summary>
	private int FindFirstEXTIndex()
	{
		for (int i = 0; i < recvPos; i++)
		{
			if (recvBuffer[i] == 0x03)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Builds a 6-byte frame. For example, level 45 gives STX 'L' '0' '4' '5' ETX. A level outside
	/// 0..999 sends nothing and sets no deadline.
	/// </summary>
	public void SendSetTeeHeight(int level, float timeOut = maxRecvTimeOut)
	{
		if (level < 0 || level >= 1000)
		{
			return;
		}
		byte[] sendBuffer = new byte[2 + LEVEL_LEN + 1];
		sendBuffer[0] = 0x02;
		sendBuffer[1] = System.Convert.ToByte(CMD_L);
		SetIntNumberToBytes(level, ref sendBuffer, 2);
		sendBuffer[sendBuffer.Length - 1] = 0x03;
		SerialWrite(sendBuffer, sendBuffer.Length);

		SetRecvTimeOut(timeOut);
	}

	/// <summary>
	/// Uses the same layout as the height-set frame, with the digits fixed at '000'.
	/// </summary>
	public void SendGetTeeHeight(float timeOut = maxRecvTimeOut)
	{
		Debug.LogWarning("AutoTeeUp SendGetTeeHeight()");
		byte[] sendBuffer = new byte[2 + LEVEL_LEN + 1];
		sendBuffer[0] = 0x02;
		sendBuffer[1] = System.Convert.ToByte(CMD_M);
		SetIntNumberToBytes(0, ref sendBuffer, 2);
		sendBuffer[sendBuffer.Length - 1] = 0x03;
		SerialWrite(sendBuffer, sendBuffer.Length);

		SetRecvTimeOut(timeOut);
	}

	public void SendTeeOnTheBall(float timeOut = maxRecvTimeOut)
	{
		byte[] sendBuffer = new byte[2 + 1];
		sendBuffer[0] = 0x02;
		sendBuffer[1] = System.Convert.ToByte(CMD_B);
		sendBuffer[sendBuffer.Length - 1] = 0x03;
		SerialWrite(sendBuffer, sendBuffer.Length);

		SetRecvTimeOut(timeOut);
	}

	/// <summary>
	/// Writes 6 bytes: STX, 0x00, 'R', 'U', 'N', ETX. The command byte sits at index 2 here, not at
	/// CMD_INDEX.
	/// </summary>
	public void SendRun(float timeOut = maxRecvTimeOut)
	{
		byte[] sendBuffer = new byte[2 + 2 + 1];

		sendBuffer[0] = 0x02;
		sendBuffer[1] = 0x00;
		sendBuffer[2] = System.Convert.ToByte(CMD_R);
		sendBuffer[3] = System.Convert.ToByte('U');
		sendBuffer[4] = System.Convert.ToByte('N');
		sendBuffer[sendBuffer.Length - 1] = 0x03;
		SerialWrite(sendBuffer, sendBuffer.Length);
		SetRecvTimeOut(timeOut);
	}

	/// <summary>
	/// Clears the deadline instead of setting one, so no reply is waited for after this frame.
	/// </summary>
	public void SendEnd(float timeOut = maxRecvTimeOut)
	{
		Debug.LogWarning("AutoTeeUP SendEnd()");
		byte[] sendBuffer = new byte[2 + 2 + 1];

		sendBuffer[0] = 0x02;
		sendBuffer[1] = 0x00;
		sendBuffer[2] = System.Convert.ToByte(CMD_E);
		sendBuffer[3] = System.Convert.ToByte('N');
		sendBuffer[4] = System.Convert.ToByte('D');
		sendBuffer[sendBuffer.Length - 1] = 0x03;
		SerialWrite(sendBuffer, sendBuffer.Length);
		recvTimeOut = -999;
	}

	/// <summary>
	/// A time of 0 sets and then clears the deadline, so no reply is expected for it.
	/// </summary>
	public void SendSetTime(int time, float timeOut = maxRecvTimeOut)
	{
		if (time < 0 || time >= 1000)
		{
			return;
		}
		byte[] sendBuffer = new byte[2 + TIME_LEN + 1];
		sendBuffer[0] = 0x02;
		sendBuffer[1] = System.Convert.ToByte(CMD_S);
		SetIntNumberToBytes(time, ref sendBuffer, 2);
		sendBuffer[sendBuffer.Length - 1] = 0x03;
		SerialWrite(sendBuffer, sendBuffer.Length);

		SetRecvTimeOut(timeOut);
		if (time == 0)
		{
			recvTimeOut = -999;
		}
	}

	/// <summary>
	/// Writes only STX 'R' ETX, which uses the same character as SendRun with a different layout.
	/// </summary>
	public void SendReadTime(float timeOut = maxRecvTimeOut)
	{
		byte[] sendBuffer = new byte[2 + 1];

		sendBuffer[0] = 0x02;
		sendBuffer[1] = System.Convert.ToByte(CMD_R);
		sendBuffer[sendBuffer.Length - 1] = 0x03;
		SerialWrite(sendBuffer, sendBuffer.Length);
		SetRecvTimeOut(timeOut);
	}

	/// <summary>
	/// Writes nothing when no port is open. Callers still set a deadline, but polling returns early
	/// without an open port, so that deadline never fires.
	/// </summary>
	void SerialWrite(byte[] buffer, int len)
	{
		if (serialPort == null || serialPort.IsOpen == false)
		{
			return;
		}
		serialPort.Write(buffer, 0, buffer.Length);
	}

	void SetRecvTimeOut(float timeOut)
	{
		recvTimeOut = (timeOut > 0) ? Time.realtimeSinceStartup + timeOut : -999;
	}

	/// <summary>
	/// Writes number as three zero-padded ASCII digits at offset. For example, 7 gives '0' '0' '7'.
	/// A number outside 0..999, or fewer than 3 bytes left after offset, leaves the buffer
	/// unchanged.
	/// </summary>
	public static void SetIntNumberToBytes(int number, ref byte[] buffer, int offset)
	{
		if (number < 0 || number >= 1000)
		{
			return;
		}

		if (offset < 0 || offset >= buffer.Length ||
			buffer.Length - offset < 3)
		{
			return;
		}

		// C# evaluates initializers left to right, so number %= 100 changes number before the last
		// element reads it. For example, 345 gives 3, then 45 / 10 = 4, then 45 % 10 = 5.
		int[] split =
		{
			number / 100,
			(number  %= 100) / 10,
			number % 10
		};

		byte[] byteNumber = null;
		for (int i = 0; i < 3; i++)
		{
			// GetBytes(char) returns the UTF-16 little-endian bytes, so the first byte is the
			// ASCII code of the digit.
			byteNumber = System.BitConverter.GetBytes(split[i].ToString()[0]);
			buffer[offset + i] = byteNumber[0];
		}
	}

	/// <summary>
	/// Weights each position as hundreds, tens and ones from the left whatever len is. So "123"
	/// with len 3 gives 123, while "45" with len 2 gives 450. value is 0 when len or offset is out
	/// of range.
	/// </summary>
	public static void GetByteTopNumberInt(byte[] buffer, int offset, int len, ref int value)
	{
		value = 0;
		if (len < 0 || len > 3)
		{
			return;
		}

		if (offset < 0 || offset >= buffer.Length ||
			buffer.Length - offset < len)
		{
			return;
		}

		int n = 0;
		for (int i = 0; i < len; i++)
		{
			n = (int)(char.GetNumericValue(System.Convert.ToChar(buffer[offset + i])));
			if (i == 0)
			{
				n = n * 100;
			}
			else if (i == 1)
			{
				n = n * 10;
			}

			value += n;
		}
	}
}
