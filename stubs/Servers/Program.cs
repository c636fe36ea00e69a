// Stand-in for the outside servers: the console start (--port N, default 18080; --data DIR; --version V), runs until Ctrl-C.
using System;
using System.Threading;

namespace StandInServers
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 18080;
            string data = null, version = null;
            for (int i = 0; i + 1 < args.Length; i++)
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[++i]); break;
                    case "--data": data = args[++i]; break;
                    case "--version": version = args[++i]; break;
                }
            data = data ?? StandInServer.FindDataDir(AppDomain.CurrentDomain.BaseDirectory);
            if (data == null) { Console.Error.WriteLine("no Data folder found above " + AppDomain.CurrentDomain.BaseDirectory + "; pass --data DIR"); return 2; }
            var server = new StandInServer();
            if (version != null) server.AssetCdn.Version = version;
            server.Start(port, data);
            Console.WriteLine($"stand-in servers on http://127.0.0.1:{server.Port}/ (data {server.DataDir}, CDN version {server.AssetCdn.Version})");
            var quit = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
            quit.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
