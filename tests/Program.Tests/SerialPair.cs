using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;

// A pseudo-terminal pair made by socat: the program opens one end, the test plays the device on the
// other. The program's end is linked in the working folder under an upper-case name, since the code
// upper-cases the port names it is given.
public sealed class SerialPair : IDisposable
{
    private readonly Process socat;
    public readonly string ProgramPort;
    public readonly SerialPort Device;
    private readonly string devicePath;

    public SerialPair(string name)
    {
        ProgramPort = name.ToUpperInvariant();
        devicePath = Path.Combine(Path.GetTempPath(), name + "_" + Process.GetCurrentProcess().Id);
        socat = Process.Start(new ProcessStartInfo("socat",
            $"pty,raw,echo=0,link={Path.GetFullPath(ProgramPort)} pty,raw,echo=0,link={devicePath}") { UseShellExecute = false });
        for (int i = 0; i < 50 && !(File.Exists(devicePath) && File.Exists(ProgramPort)); i++)
            Thread.Sleep(100);
        Device = new SerialPort(devicePath, 9600, Parity.None, 8, StopBits.One) { ReadTimeout = 5000 };
        Device.Open();
    }

    public string ReadUntil(char end)
    {
        string text = "";
        while (!text.EndsWith(end.ToString()))
            text += (char)Device.ReadChar();
        return text;
    }

    // The next count bytes the program sent, one char per byte.
    public string Read(int count)
    {
        string text = "";
        while (text.Length < count)
            text += (char)Device.ReadByte();
        return text;
    }

    // Runs frames (a few ms apart, so the serial line keeps up) until the program sent count bytes; those bytes.
    public string Sent(int count, int maxFrames = 300)
    {
        Xunit.Assert.True(UnityEngine.StandIn.RunUntil(() => { Thread.Sleep(5); return Device.BytesToRead >= count; }, maxFrames));
        return Read(count);
    }

    public void Dispose()
    {
        Device.Close();
        if (!socat.HasExited)
            socat.Kill();
        socat.WaitForExit();
        File.Delete(devicePath);
        File.Delete(ProgramPort);
    }
}
