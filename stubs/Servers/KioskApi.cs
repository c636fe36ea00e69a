// Stand-in for the kiosk API (vse-staging.kiosk.example, 203.0.113.10) and the advert image host (image.example).
// Terminals are registered, bookings set and QR codes scanned only by a test's own calls (/__test/kiosk/...); by
// default no terminal is registered and there is no booking. The licence token (/auth/token) is always refused.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace StandInServers
{
    public sealed class KioskApi : IStandInService
    {
        readonly HashSet<string> terminals = new HashSet<string>();
        readonly Dictionary<string, JObject> bookings = new Dictionary<string, JObject>();
        readonly Dictionary<string, JObject> scans = new Dictionary<string, JObject>();
        long nextScheduleNo = 1000;

        /// <summary>What the program sent, in the order it arrived.</summary>
        public List<JObject> TokenRequests { get; } = new List<JObject>();
        public List<JObject> ErrorReports { get; } = new List<JObject>();
        public List<JObject> ShotReports { get; } = new List<JObject>();
        public List<JObject> CourseData { get; } = new List<JObject>();
        public List<JObject> Videos { get; } = new List<JObject>();
        public List<JObject> Logouts { get; } = new List<JObject>();
        public List<string> Polled { get; } = new List<string>();

        public IEnumerable<string> Hosts => new[] { "vse-staging.kiosk.example", "203.0.113.10", "image.example" };

        public Response Serve(StandInServer s, Request r)
        {
            if (r.Host == "image.example")
                return Image(s, r);
            if (r.Method != "POST") return Response.Text(405, "the kiosk API answers POST only");
            JObject body = null;
            if (r.Path != "/shot/best/")
            {
                try { body = JObject.Parse(r.BodyText); }
                catch (Exception) { return Response.Json("{\"message\":\"the body is not JSON\"}", 400); }
            }
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            lock (terminals)
            {
                switch (r.Path)
                {
                    case "/__test/kiosk/terminal":
                        terminals.Add((string)body["deviceId"]);
                        return Response.Json("{}");
                    case "/__test/kiosk/booking":
                        // A booking of the terminal: standby and practice seconds from now (or from startTime), for the user vcUid if given.
                        long start = (long?)body["startTime"] ?? now;
                        bookings[(string)body["deviceId"]] = new JObject
                        {
                            ["startTime"] = start, ["standbyTime"] = (long?)body["standbyTime"] ?? 0, ["practiceTime"] = (long)body["practiceTime"],
                            ["scheduleNo"] = ++nextScheduleNo, ["batNo"] = "B" + nextScheduleNo, ["vcUid"] = body["vcUid"] ?? "",
                            ["distanceUnit"] = body["distanceUnit"] ?? "", ["speedUnit"] = body["speedUnit"] ?? "",
                        };
                        return Response.Json("{}");
                    case "/__test/kiosk/scan":
                        // A member's phone read the QR code: the next login poll with that code signs the member in.
                        scans[(string)body["qrCode"]] = body;
                        return Response.Json("{}");
                    case "/kiosk/check/registration":
                        return Response.Json(new JObject { ["isRegistered"] = terminals.Contains((string)body["deviceId"] ?? "") }.ToString());
                    case "/kiosk/real_time":
                        return RealTime((string)body["deviceId"] ?? "", now);
                    case "/kiosk/login":
                        string code = (string)body["qrCode"] ?? "";
                        scans.TryGetValue(code, out JObject scan);
                        return Response.Json(new JObject
                        {
                            ["kiosk"] = new JObject { ["qrCode"] = code, ["scheduleNo"] = body["scheduleNo"], ["batNo"] = body["batNo"] },
                            ["config"] = new JObject { ["uid"] = scan?["uid"] ?? "", ["distance"] = scan?["distance"] ?? "", ["speed"] = scan?["speed"] ?? "" },
                        }.ToString());
                    case "/kiosk/logout":
                        // The member leaves the booking; its time runs on.
                        Logouts.Add(body);
                        foreach (JObject b in bookings.Values)
                            if ((long)b["scheduleNo"] == ((long?)body["scheduleNo"] ?? 0)) b["vcUid"] = "";
                        return Response.Json("{}");
                    case "/auth/token":
                        TokenRequests.Add(body);
                        return Response.Json("{\"message\":\"the licence key is not valid\"}", 401);
                    case "/stat/report":
                        return Record(ErrorReports, body, body["errorCode"]);
                    case "/shot/dataReport":
                        return Record(ShotReports, body, body["shotDataRequest"]?["shotId"]);
                    case "/shot/course/data":
                        return Record(CourseData, body, body["courseUniqueId"]);
                    case "/shot/best/":
                        var video = new JObject { ["contentType"] = r.Headers.TryGetValue("Content-Type", out string type) ? type : "", ["bytes"] = r.Body.Length };
                        Videos.Add(video);
                        return Response.Json("{}");
                }
            }
            return null;
        }

        // The booking's times while it lasts; no body at all once it is over or when there is none.
        Response RealTime(string deviceId, long now)
        {
            Polled.Add(deviceId);
            if (!bookings.TryGetValue(deviceId, out JObject b)
                || now >= (long)b["startTime"] + (long)b["standbyTime"] + (long)b["practiceTime"])
            {
                bookings.Remove(deviceId);
                return Response.Json("");
            }
            var res = new JObject(b) { ["allowGuestLogin"] = 1, ["isVerified"] = terminals.Contains(deviceId) ? 1 : 0 };
            return Response.Json(res.ToString());
        }

        // A record the program sent is kept when it names what it is about (a code, a shot id, a course id).
        static Response Record(List<JObject> list, JObject body, JToken key)
        {
            if (key == null || key.Type == JTokenType.Null || (string)key == "")
                return Response.Json("{\"message\":\"missing id\"}", 400);
            list.Add(body);
            return Response.Json("{}");
        }

        // The advert host: index files and images under Data/Servers/adverts/<folder>/, where every country's
        // folder (/vsa/image/CountryCode/<cc>/) is the one folder "country".
        static Response Image(StandInServer s, Request r)
        {
            const string prefix = "/vsa/image/";
            if (r.Method != "GET" || !r.Path.StartsWith(prefix, StringComparison.Ordinal) || r.Path.Contains("..")) return null;
            string[] parts = r.Path.Substring(prefix.Length).Split('/');
            if (parts[0] == "CountryCode" && parts.Length == 3) parts = new[] { "country", parts[2] };
            string file = Path.Combine(s.DataDir, "Servers", "adverts", string.Join("/", parts));
            if (!File.Exists(file)) return null;
            return Response.Bytes(File.ReadAllBytes(file), file.EndsWith(".txt") ? "text/plain; charset=utf-8" : "image/png");
        }
    }
}
