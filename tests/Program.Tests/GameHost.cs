using System;
using System.IO;
using StandInServers;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

// Tests that drive the engine share its one process-wide state, so they run one at a time.
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection
{
}

/// <summary>
/// Starts the program as the Player does, in a fresh engine state with its own cache folder and the
/// stand-in server on a free port (or no server at all).
/// </summary>
public sealed class GameHost : IDisposable
{
    public readonly StandInServer Server;
    public readonly string CachePath;
    private readonly bool ownCache;

    public GameHost(bool withServer = true, string cachePath = null)
    {
        StandIn.Reset();
        ownCache = cachePath == null;
        CachePath = cachePath ?? NewCachePath();
        StandIn.CachePath = CachePath;
        StandInHosts.Clear();
        if (withServer)
        {
            Server = new StandInServer { Log = null };
            Server.Start(0, StandInServer.FindDataDir(AppDomain.CurrentDomain.BaseDirectory));
            StandInHosts.Set("assets.example", "http://127.0.0.1:" + Server.Port);
            StandInHosts.Set("api.shotservice.example", "http://127.0.0.1:" + Server.Port);
        }
        else
        {
            // A port nothing listens on.
            StandInHosts.Set("assets.example", "http://127.0.0.1:9");
        }
        Player.Program.UseHostPrograms();
        Player.Scenes.Register();
    }

    public static string NewCachePath()
    {
        return Path.Combine(Path.GetTempPath(), "cache_" + Guid.NewGuid().ToString("N"));
    }

    public void Start(string scene = Player.Scenes.FirstScene)
    {
        StandIn.LoadFirstScene(scene);
    }

    public bool Logged(string text)
    {
        foreach (string line in StandIn.LogLines)
            if (line.Contains(text)) return true;
        return false;
    }

    public void Dispose()
    {
        StandIn.Shutdown();
        Server?.Stop();
        if (ownCache && Directory.Exists(CachePath))
            Directory.Delete(CachePath, true);
    }
}
