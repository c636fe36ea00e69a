/*
 * Loads client settings from StreamingAssets/Data/ClientConfig.conf into static properties. If no
 * file exists, LoadConfig first writes one filled with defaults. It then reads every key back
 * through Config, using a per-key default for any key that is absent. The properties therefore
 * always come from reading the file.
 */
using System.IO;

using UnityEngine;

public class ClientConfig : MonoBehaviour
{
    private static string Path;

    public static int Version { get; set; }
    public static string API_Server { get; set; }
    public static int API_Port { get; set; }
    public static string Local_Server { get; set; }
    public static int Local_Port { get; set; }
    public static string SerialNumber { get; set; }

    public static void LoadConfig()
    {
        Path = Application.streamingAssetsPath + "/Data/ClientConfig.conf";
        if (File.Exists(Path) == false)
        {
            Version = 0;
            API_Server = "node.server.example";
            API_Port = 3014;
            Local_Server = "192.168.0.2";
            Local_Port = 3015;
            SerialNumber = "";

            // The defaults just assigned are written out here and then read back below.
            WriteClientConfig();
        }

        Config cfg = new Config(Path);
        Version = cfg.Read<int>("Client.Version", 0);
        API_Server = cfg.Read<string>("Client.API_Server", "node.server.example");
        API_Port = cfg.Read<int>("Client.API_Port", 3014);
        Local_Server = cfg.Read<string>("Client.Local_Server", "node.server.example");
        Local_Port = cfg.Read<int>("Client.Local_Port", 3015);
        SerialNumber = cfg.Read<string>("Client.SerialNumber", "");
    }

    private static void WriteClientConfig()
    {
        string path = Path;
        // Each line is "Key =" followed by tabs and the value. Config splits on the first '=' and
        // trims both sides, so the padding is ignored.
        string contents =
            "Client.Version         =" + "\t\t" + Version + "\n" +
            "Client.API_Server      =" + "\t\t" + API_Server + "\n" +
            "Client.API_Port        =" + "\t\t" + API_Port + "\n" +
            "Client.Local_Server    =" + "\t\t" + Local_Server + "\n" +
            "Client.Local_Port      =" + "\t\t" + Local_Port + "\n" +
            "Client.SerialNumber    =" + "\t\t" + SerialNumber + "\n" +
        "";

        if (File.Exists(path))
            File.Delete(path);
        File.WriteAllText(path, contents);
    }
}
