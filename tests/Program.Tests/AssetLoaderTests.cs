using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The first scene: version check, asset download, terms, and the move to the mode-select scene.
[Collection("Engine")]
public class AssetLoaderTests
{
    private static UIFirstSceneAssetLoader Loader()
    {
        return Object.FindObjectOfType<UIFirstSceneAssetLoader>();
    }

    [Fact]
    public void StartDownloadsAssetsLoadsTermsAndMovesOnASecondLater()
    {
        using (var game = new GameHost())
        {
            game.Start();
            var loader = Loader();
            Assert.True(StandIn.RunUntil(() => AssetBundleInfo.i != null, 600));
            int ready = Time.frameCount;
            Assert.Equal("100%", loader.lblText2.text);
            Assert.Equal(Application.version, loader.lblVersion.text);
            Assert.Equal("2026.07.28.18.10", Application.version);

            Assert.True(StandIn.RunUntil(() => SceneManager.GetActiveScene().name == "1.ChooseMode", 600));
            Assert.InRange(Time.frameCount - ready, 60, 70);
            Assert.False(loader);
            Assert.NotEmpty(TermModel.GetTermFromKey("title"));
            Assert.Equal(string.Empty, TermModel.GetTermFromKey("no such key"));
            Assert.Same(AssetBundleInfo.i.GetSceneAssetRef("3.GUI"), AssetBundleInfo.i.GetSceneAssetRef("3.GUI"));
            Assert.Null(AssetBundleInfo.i.GetSceneAssetRef("no such scene"));
        }
    }

    [Fact]
    public void WithTheServerUnreachableItStillGoesOnFromTheCache()
    {
        string cache = GameHost.NewCachePath();
        using (var online = new GameHost(cachePath: cache))
        {
            online.Start();
            Assert.True(StandIn.RunUntil(() => SceneManager.GetActiveScene().name == "1.ChooseMode", 900));
        }
        using (var offline = new GameHost(withServer: false, cachePath: cache))
        {
            offline.Start();
            Assert.True(StandIn.RunUntil(() => SceneManager.GetActiveScene().name == "1.ChooseMode", 900));
            Assert.True(offline.Logged("version.json"));
            Assert.True(offline.Logged("Cannot connect to destination host"));
            Assert.True(offline.Logged("don't need to download"));
        }
        Directory.Delete(cache, true);
    }

    [Fact]
    public void ANewerServerVersionDownloadsTheInstallerAndQuits()
    {
        string installer = Path.Combine(Path.GetTempPath(), "SWINGCADDIEHOMEGOLF_UpdateInstaller.exe");
        File.Delete(installer);
        using (var game = new GameHost())
        {
            game.Server.AssetCdn.Version = "2027.01.01.00.00";
            game.Start();
            var loader = Loader();
            Assert.True(StandIn.RunUntil(() => StandIn.QuitRequested, 600));
            Assert.Equal("100%", loader.lblText2.text);
            // The installer is the server's file; starting it through explorer.exe fails here.
            Assert.Equal(StandInServers.AssetCdn.Installer(StandInServers.AssetCdn.InstallerName("2027.01.01.00.00"), "2027.01.01.00.00"), File.ReadAllBytes(installer));
            Assert.True(game.Logged("설치 파일 실행 취소 또는 에러"));
            Assert.True(AssetBundleInfo.i == null); // the engine's null: one left by an earlier test is destroyed
        }
        File.Delete(installer);
    }

    [Fact]
    public void AResetFileInTheCacheClearsItAtStart()
    {
        using (var game = new GameHost())
        {
            Directory.CreateDirectory(game.CachePath);
            File.WriteAllText(Path.Combine(game.CachePath, "reset.txt"), "");
            File.WriteAllText(Path.Combine(game.CachePath, "stale.bundle"), "old");
            game.Start();
            StandIn.Frame();
            Assert.False(File.Exists(Path.Combine(game.CachePath, "stale.bundle")));
            Assert.True(StandIn.RunUntil(() => SceneManager.GetActiveScene().name == "1.ChooseMode", 900));
            Assert.False(File.Exists(Path.Combine(game.CachePath, "reset.txt")));
        }
    }
}
