using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

// Part 006's process helpers (AppControl): what runs here - the game client's process lookup and
// stop on a new game, the MD5 text and the device id. The programs they start are followed
// through the code (README).
[Collection("Engine")]
public class AppControlTests
{
    [Fact]
    public void ANewGameStopsARunningGameClientAndLoadsTheLoadingScene()
    {
        string client = Path.Combine(Path.GetTempPath(), "BBGameClient");
        File.Copy("/bin/sleep", client, true);
        Process running = Process.Start(new ProcessStartInfo(client, "60") { UseShellExecute = false });
        try
        {
            using (var host = new GameHost(withServer: false))
            {
                // The app's manager object, kept across scene loads.
                var go = new GameObject("AppControl");
                Object.DontDestroyOnLoad(go);
                var app = go.AddComponent<AppControl>();
                StandIn.Frame();
                Assert.Same(app, AppControl.Instance);

                app.NewGame();
                StandIn.RunFrames(5);
                Assert.Equal("1.Loading", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                Assert.False(running.HasExited);
                // 0.2 s later the running client is stopped; with no client path set, none is started.
                StandIn.RunFrames(10);
                Assert.True(running.WaitForExit(5000));

                Assert.Equal("900150983cd24fb0d6963f7d28e17f72", app.Md5Sum("abc"));
                // The shipped client file names no serial number, so the device's own id stands.
                ClientConfig.LoadConfig();
                Assert.Equal(SystemInfo.deviceUniqueIdentifier, app.GetDeviceUniqueId());
                Assert.Equal(40, app.GetDeviceUniqueId().Length);
                ClientConfig.SerialNumber = "SN-0001";
                Assert.Equal("SN-0001", app.GetDeviceUniqueId());
                ClientConfig.LoadConfig();
            }
        }
        finally
        {
            if (!running.HasExited) running.Kill();
            File.Delete(client);
        }
    }
}
