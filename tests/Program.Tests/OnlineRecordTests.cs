/*
 * Tests the online records path from sign-in to the shot service. RegisterUser posts a user as
 * JSON directly to the service's test endpoint on loopback. APIService.Login fills
 * GameInfo.UserToken. After that, OnlineServiceManager turns CreateSession and the shot data it
 * was given into records on the service. A shot passed in before the session exists is posted once
 * the session is created, and it takes the session's id and course. Without a valid sign-in,
 * neither a session nor a shot is stored, and the errors are logged.
 */
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Part 006's online records: sign-in, then a session and its shot posted to the shot service.
[Collection("Engine")]
public class OnlineRecordTests
{
    // The test's own registration of a user on the stand-in shot service.
    internal static void RegisterUser(GameHost game, string id, string password, JObject profile = null)
    {
        // The request goes to the loopback address on the game server's port.
        var request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + game.Server.Port + "/__test/user");
        request.Method = "POST";
        // The Host header carries the service's host name even though the connection is to
        // loopback.
        request.Host = "api-dev.shotservice.example";
        // With no proxy, the request goes straight to the local port.
        request.Proxy = null;
        var user = new JObject { ["id"] = id, ["password"] = password, ["nickName"] = "Kim" };
        // Any fields in the profile are merged into the default user and replace matching keys.
        user.Merge(profile);
        byte[] body = Encoding.UTF8.GetBytes(user.ToString());
        using (var s = request.GetRequestStream())
        {
            s.Write(body, 0, body.Length);
        }
        // GetResponse throws on an error status, so a failed registration fails the test; the
        // response itself is disposed without being read.
        using (request.GetResponse())
        {
        }
    }

    // The game select scene, whose handle the shot service answers; the game's info object (which no scene holds: nothing in
    // the game calls the online records) with a fresh session.
    private static void NewGameInfo(GameHost game)
    {
        game.Start("SelectGameScene");
        new GameObject("GameInfo").AddComponent<GameInfo>();
        // A null token starts a fresh session, so a later token can only come from this test's
        // login.
        GameInfo.UserToken = null;
    }

    [Fact]
    public void ASignedInUsersSessionAndShotReachTheService()
    {
        using (var game = new GameHost())
        {
            RegisterUser(game, "kim", "pw1");
            NewGameInfo(game);
            JSONObject user = null;
            // The callback keeps the user object that login returns, so the wait below also proves
            // the callback ran.
            APIHandle.Instance.SetLoginCallback(u => user = u);
            APIService.Instance.Login("kim", "pw1");
            Assert.True(StandIn.RunUntil(() => user != null, 10));
            Assert.Equal("Kim", user.GetField("nickName").str);
            Assert.NotNull(GameInfo.UserToken);

            // The shot is given before any session exists and names course CC07. The session
            // created on the next line (CC08) is what it ends up recorded under.
            OnlineServiceManager.Instance.OnShotDataAvailable("CC07", 3, 2, 1, 0, 2, 200.5f, 180.5f,
                1, 4, 1f, 0f, 180f, 60, 12, -2, 2500, 300, false, false, 1);
            OnlineServiceManager.Instance.CreateSession("CC08", 5);
            StandInServers.ShotService service = game.Server.ShotService;
            // Waiting for the shot also waits for the session, since the shot is posted with the
            // session's id.
            Assert.True(StandIn.RunUntil(() => service.Shots.Count == 1, 10));

            JObject session = service.Sessions[0];
            Assert.Equal("kim", (string)session["_user"]);
            Assert.Equal("CC08", (string)session["CourseId"]);
            Assert.Equal(5, (int)session["GameMode"]);
            Assert.Equal(3, (int)session["CurrentHole"]);

            JObject shot = service.Shots[0];
            Assert.Equal("kim", (string)shot["_user"]);
            Assert.Equal((string)session["sessionId"], (string)shot["SessionId"]);
            Assert.Equal("CC08", (string)shot["CourseId"]);
            Assert.Equal(3, (int)shot["HoleId"]);
            Assert.Equal(4, (int)shot["Par"]);
            Assert.Equal(1, (int)shot["ClubId"]);
            Assert.Equal(60f, (float)shot["BallSpeed"]);
            // 51 is not one of the arguments passed in, so the manager works out the club speed
            // itself.
            Assert.Equal(51f, (float)shot["ClubSpeed"]);
            Assert.Equal(-2f, (float)shot["SideDeg"]);
            Assert.Equal(2500f, (float)shot["BackSpin"]);
            Assert.Equal(180.5f, (float)shot["Carry"]);
            // Roll is total minus carry: 200.5 − 180.5 = 20.
            Assert.Equal(20f, (float)shot["Roll"]);
            Assert.Equal(200.5f, (float)shot["Total"]);
            Assert.Equal(180f, (float)shot["EndZ"]);
            // It ended on field code 2, the green, and is recorded so (not as OB).
            Assert.Equal(2, (int)shot["field_type"]);
            // The image link is built from the streaming assets path.
            Assert.Equal(Application.streamingAssetsPath + "/Golf.png", (string)shot["ImageLink"]);
        }
    }

    [Fact]
    public void AWrongPasswordSignsNoOneInAndNothingIsRecordedWithoutSignIn()
    {
        using (var game = new GameHost())
        {
            RegisterUser(game, "lee", "pw2");
            NewGameInfo(game);
            bool called = false;
            APIHandle.Instance.SetLoginCallback(u => called = true);
            APIService.Instance.Login("lee", "wrong");
            // A few frames give a response time to come back; the callback never runs and no token
            // is stored.
            StandIn.RunFrames(3);
            Assert.False(called);
            Assert.Null(GameInfo.UserToken);
            Assert.True(game.Logged("APIService LOGIN_NORMAL error"));

            OnlineServiceManager.Instance.CreateSession("CC08", 5);
            StandIn.RunFrames(3);
            // With no token, creating the session fails, so neither a session nor a shot reaches
            // the service.
            Assert.Empty(game.Server.ShotService.Sessions);
            Assert.Empty(game.Server.ShotService.Shots);
            Assert.True(game.Logged("APIService SESSION_CREATE error"));
        }
    }
}
