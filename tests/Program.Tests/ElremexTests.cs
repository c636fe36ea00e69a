using System.IO.Ports;
using System.Threading;
using AutoTee_Elremex_DLL;
using Xunit;

// Part 007, the Elremex auto tee-up over a serial line.
public class ElremexTests
{
    [Fact]
    public void MovesSendsTheHeightFrameAndReceivedTextComesBack()
    {
        using (var pair = new SerialPair("elremex_tee"))
        {
            var tee = new Elremex_Class();
            tee.Open(pair.ProgramPort, 9600, 8, Parity.None, StopBits.One, Handshake.None);

            Assert.Equal("Moves_ok", tee.Moves(35));
            Assert.Equal("\u0002L035\u0003", pair.ReadUntil('\u0003'));

            // The port was reopened after the command and still hears the device.
            pair.Device.Write("OK");
            for (int i = 0; i < 50 && tee.GetValue() != "OK"; i++)
                Thread.Sleep(100);
            Assert.Equal("OK", tee.GetValue());

            tee.CommsDestroy();
            Assert.False(tee.comms.IsOpen);
            Assert.Equal("Moves_fail", tee.Moves(40));
        }
    }
}
