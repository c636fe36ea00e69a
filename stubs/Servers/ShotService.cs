// Stand-in for the shot service (api.shotservice.example, api-dev...): sign-in, session and shot records, and payment.
// Payment answers unpaid unless a test's own call (/__test/balance) gave the user a balance; sign-in knows only
// the users a test's own call (/__test/user) registered.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace StandInServers
{
    public sealed class ShotService : IStandInService
    {
        const string Prefix = "/mysc2/v2/";
        readonly Dictionary<string, JObject> users = new Dictionary<string, JObject>();
        readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
        readonly Dictionary<string, int> balances = new Dictionary<string, int>();

        /// <summary>What the program recorded, in the order it arrived (each with the user it came from).</summary>
        public List<JObject> Sessions { get; } = new List<JObject>();
        public List<JObject> Shots { get; } = new List<JObject>();
        public List<JObject> Payments { get; } = new List<JObject>();

        public IEnumerable<string> Hosts => new[] { "api.shotservice.example", "api-dev.shotservice.example" };

        public Response Serve(StandInServer s, Request r)
        {
            if (r.Method != "POST") return Response.Text(405, "the shot service answers POST only");
            JObject body;
            try { body = JObject.Parse(r.BodyText); }
            catch (Exception) { return Answer(400, new JObject { ["message"] = "the body is not JSON" }); }
            lock (users)
            {
                switch (r.Path)
                {
                    case "/__test/user":
                        users[(string)body["id"]] = body;
                        return Answer(200, new JObject());
                    case "/__test/balance":
                        balances[(string)body["userId"]] = (int)body["balance"];
                        return Answer(200, new JObject());
                    case Prefix + "user/login":
                        JObject user;
                        if (!users.TryGetValue((string)body["id"] ?? "", out user) || (string)user["password"] != (string)body["password"])
                            return Answer(401, new JObject { ["message"] = "unknown id or password" });
                        string token = Guid.NewGuid().ToString("N");
                        tokens[token] = (string)user["id"];
                        var data = new JObject(user) { ["token"] = token, ["_id"] = user["id"] };
                        data.Remove("password");
                        return Answer(200, data);
                }
                string userId;
                if (!r.Headers.TryGetValue("vcinc-token", out string t) || !tokens.TryGetValue(t, out userId))
                    return Answer(401, new JObject { ["message"] = "not signed in" });
                body["_user"] = userId;
                switch (r.Path)
                {
                    case Prefix + "session":
                        body["sessionId"] = "S" + (Sessions.Count + 1);
                        Sessions.Add(body);
                        return Answer(200, new JObject { ["sessionId"] = body["sessionId"] });
                    case Prefix + "shot":
                        if (!Sessions.Exists(x => (string)x["sessionId"] == (string)body["SessionId"]))
                            return Answer(404, new JObject { ["message"] = "no such session" });
                        body["shotId"] = "T" + (Shots.Count + 1);
                        Shots.Add(body);
                        return Answer(200, new JObject { ["shotId"] = body["shotId"] });
                    case Prefix + "payment/minus":
                        int balance, count = (int?)body["count"] ?? 1;
                        balances.TryGetValue((string)body["userId"] ?? "", out balance);
                        Payments.Add(body);
                        if (balance < count)
                            return Answer(402, new JObject { ["paid"] = false, ["balance"] = balance });
                        balances[(string)body["userId"]] = balance - count;
                        return Answer(200, new JObject { ["paid"] = true, ["balance"] = balance - count });
                }
            }
            return null;
        }

        // The service's answer: {"status": code, "data": {...}}, sent with HTTP 200 as the program expects.
        static Response Answer(int status, JObject data)
        {
            return Response.Json(new JObject { ["status"] = status, ["data"] = data }.ToString(Newtonsoft.Json.Formatting.None));
        }
    }
}
