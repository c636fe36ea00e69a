/*
 * Runs the updater executable as a separate process under a virtual display and checks the exit
 * code for four argument sets, all started at once on their own tasks. RunUpdater finds the build
 * that matches the test's own configuration and limits the simulated devices to SC4PRO_TEST.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

// Part 003, the BLE firmware updater program, started as the README says, with the simulated device.
public class UpdaterTests
{
    // Each run starts its display at a number of its own, so runs started together don't take the same one.
    private static int RunUpdater(params string[] args)
    {
        string testBin = AppDomain.CurrentDomain.BaseDirectory;
        // The configuration is the name of the test bin folder's parent, for example Debug for
        // bin/Debug/net48, so the updater build matches the test build.
        string config = new DirectoryInfo(testBin).Parent.Name;
        string exe = Path.GetFullPath(Path.Combine(testBin, "../../../../../BLEBackgroundUpdater/bin", config, "net48/BLEBackgroundUpdater.exe"));
        // Seeding from a new Guid keeps tasks started in the same instant from drawing the same
        // display number between 1000 and 29999.
        var start = new ProcessStartInfo("xvfb-run", "-a -n " + new Random(Guid.NewGuid().GetHashCode()).Next(1000, 30000) + " mono \"" + exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
        {
            UseShellExecute = false
        };
        start.EnvironmentVariables["SC4_BLE_DEVICES"] = "SC4PRO_TEST";
        using (var process = Process.Start(start))
        {
            Assert.True(process.WaitForExit(120000));
            return process.ExitCode;
        }
    }

    [Fact]
    public void ExitCodeTellsHowTheUpdateEnded()
    {
        string dir = Path.Combine(Path.GetTempPath(), "dfu_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string dat = Path.Combine(dir, "app.dat"), bin = Path.Combine(dir, "app.bin");
        File.WriteAllBytes(dat, new byte[] { 0x12, 0x8A, 0x01 });
        File.WriteAllBytes(bin, Enumerable.Range(0, 50000).Select(i => (byte)i).ToArray());

        var noArgs = Task.Run(() => RunUpdater("SC4PRO_TEST"));
        var noDevice = Task.Run(() => RunUpdater("SC4PRO_OTHER", dat, bin));
        var done = Task.Run(() => RunUpdater("SC4PRO_TEST", dat, bin));
        var missingFile = Task.Run(() => RunUpdater("SC4PRO_TEST", dat, Path.Combine(dir, "none.bin")));

        // Expected exit codes: 1 when only the device name is given, 2 when the named device isn't
        // simulated, 0 for a finished update, and 4 when the image file is missing.
        Assert.Equal(1, noArgs.Result);
        Assert.Equal(2, noDevice.Result);
        Assert.Equal(0, done.Result);
        Assert.Equal(4, missingFile.Result);
        Directory.Delete(dir, true);
    }
}
