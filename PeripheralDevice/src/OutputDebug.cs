/*
 * Forwards strings to the Windows OutputDebugString API so that an attached debugger receives
 * them.
 */
using UnityEngine;
using System.Runtime.InteropServices;

// C#에서 DLL 쓰기
public class OutputDebug
{

    [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
    public static extern void OutputDebugString(string message);

    public static void Log(string str)
    {
        OutputDebugString(str);
    }
}
