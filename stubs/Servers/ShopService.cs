// Stand-in for the shop's sign-in and subscription service (evsato.com): answers whether the customer of a sign-in holds an
// active subscription. A subscription is a purchase: the answer is "none" unless a test's own call (/__test/subscription)
// set one.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace StandInServers
{
    public sealed class ShopService : IStandInService
    {
        bool subscribed;

        /// <summary>The sign-ins the program asked about, in order.</summary>
        public List<string> Logins { get; } = new List<string>();

        public IEnumerable<string> Hosts => new[] { "evsato.com" };

        public Response Serve(StandInServer s, Request r)
        {
            switch (r.Path)
            {
                case "/__test/subscription":
                    if (r.Method != "POST") return Response.Text(405, "POST only");
                    subscribed = (bool)JObject.Parse(r.BodyText)["active"];
                    return Response.Json("{}");
                case "/apps/subscription/status":
                    string login;
                    if (!r.Query.TryGetValue("login", out login) || login.Length == 0)
                        return Response.Json(new JObject { ["message"] = "no login" }.ToString(), 400);
                    lock (Logins) Logins.Add(login);
                    var answer = new JObject { ["login"] = login, ["subscription"] = subscribed ? "active" : "none" };
                    // A subscriber's sign-in gives the app the customer's access token.
                    if (subscribed) answer["token"] = "T" + login;
                    return Response.Json(answer.ToString());
            }
            return null;
        }
    }
}
