// Stand-in for the shot service's device-firmware records (api.shotservice.example/mysc2/v2/device-firmware/model/<model>)
// and the firmware files they name: the newest image under Data/Servers/Firmware/<model>/ (<version>.bin, its init packet <version>.dat
// beside it).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandInServers
{
    public sealed class FirmwareService : IStandInService
    {
        const string Records = "/mysc2/v2/device-firmware/model/", Files = "/firmware/";

        public IEnumerable<string> Hosts => new[] { "api.shotservice.example", "api-dev.shotservice.example" };

        public Response Serve(StandInServer s, Request r)
        {
            if (r.Method != "GET" || !(r.Path.StartsWith(Records) || r.Path.StartsWith(Files))) return null;
            string root = Path.Combine(s.DataDir, "Servers", "Firmware");
            if (r.Path.StartsWith(Files))
            {
                string file = Path.GetFullPath(Path.Combine(root, r.Path.Substring(Files.Length)));
                return file.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(file)
                    ? Response.Bytes(File.ReadAllBytes(file)) : Response.Text(404, "no such file");
            }
            string token;
            if (!r.Headers.TryGetValue("vcinc-token", out token) || token.Length == 0)
                return Answer(401, new JObject { ["message"] = "not signed in" });
            string model = r.Path.Substring(Records.Length);
            string dir = Path.Combine(root, model);
            var versions = (Directory.Exists(dir) ? Directory.GetFiles(dir, "*.bin") : new string[0])
                .Select(f => Path.GetFileNameWithoutExtension(f)).Where(v => File.Exists(Path.Combine(dir, v + ".dat")))
                .Select(v => int.TryParse(v, out int n) ? n : -1).Where(n => n >= 0).ToList();
            if (versions.Count == 0)
                return Answer(404, new JObject { ["message"] = "no firmware for model " + model });
            int newest = versions.Max();
            string url = "http://" + r.Host + Files + Uri.EscapeDataString(model) + "/" + newest;
            return Answer(200, new JObject
            {
                ["model"] = model,
                ["firmwareVersion"] = newest,
                ["firmwareUrl"] = url + ".bin",
            });
        }

        static Response Answer(int status, JObject data)
        {
            return Response.Json(new JObject { ["status"] = status, ["data"] = data }.ToString(Newtonsoft.Json.Formatting.None));
        }
    }
}
