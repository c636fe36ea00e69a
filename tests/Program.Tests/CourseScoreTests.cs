using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using StandInServers;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

// Part 006's course score keeping (UserDataModel.CourseEndData) and its upload through VCHttp.
[Collection("Engine")]
public class CourseScoreTests : IDisposable
{
    private const string KioskHost = "vse-staging.kiosk.example";

    // Takes the course data that reaches the kiosk API's host, ahead of the kiosk API stand-in that answers it.
    private sealed class KioskCapture : IStandInService
    {
        public readonly ConcurrentQueue<Request> Received = new ConcurrentQueue<Request>();
        public IEnumerable<string> Hosts => new[] { KioskHost };

        /// <summary>
        /// Only posts to the course-data path are queued. Null is returned for every request, so
        /// the services after this one still produce the response.
        /// </summary>
        public Response Serve(StandInServer server, Request request)
        {
            if (request.Path == "/shot/course/data")
                Received.Enqueue(request);
            return null;
        }
    }

    private readonly GameHost game = new GameHost();
    private readonly KioskCapture kiosk = new KioskCapture();

    public CourseScoreTests()
    {
        game.Server.Services.Insert(0, kiosk);
        StandInHosts.Set(KioskHost, "http://127.0.0.1:" + game.Server.Port);
        // The GUI scene, which holds the kiosk link.
        game.Start("3.GUI");
        StandIn.Frame();
        // A logged-in, verified user is needed for the upload; the last test shows that a guest or
        // an unverified kiosk sends nothing.
        UserDataModel.userID = "kim";
        UserDataModel.isGuestLogin = false;
        UserDataModel.isVerified = true;
    }

    public void Dispose()
    {
        // These UserDataModel fields are static, so they outlive the test unless they are reset
        // here.
        UserDataModel.userID = string.Empty;
        UserDataModel.isGuestLogin = true;
        UserDataModel.isVerified = true;
        UserDataModel.courseData.Clear();
        game.Dispose();
    }

    [Fact]
    public void ARoundsShotsWithOneMulliganAreKeptAndSent()
    {
        CCInfo cc = CCInfo.Load("Wingedfoot");
        UserDataModel.CourseEndData data = UserDataModel.courseData;
        data.SetHoleInfo(cc.CCName, 3, new List<int> { 1, 2, 3 }, cc.holeData);
        // The body below gives pars 4, 4 and 3 for the three holes; 4 + 4 + 3 = 11, which is the
        // round's maximum shot count.
        Assert.Equal(11, data.maxShotCount);
        Assert.StartsWith("kim_", data.courseUniqueId);

        data.AddShotDriver(0, false, false, 230f, true);
        data.AddShotOther(0, false, false, true);
        data.AddShotPutting(0, false, false, true);

        // An OB over shot: two strokes, two fairway tries, no longest drive; undone once only.
        data.AddShotDriver(1, true, true, 260f, false);
        // Hole 0 holds 3 strokes, and the out-of-bounds drive adds 2, so the total is 5. The
        // fairway rate has 1 success (hole 0) out of 3 tries: 1 plus the 2 from the out-of-bounds
        // drive.
        Assert.Equal(5, data.totalShotCount);
        Assert.Equal(1, data.obCount);
        Assert.Equal(1f / 3f, data.fairwaySuccessRate);
        data.Mulligan();
        data.Mulligan();
        // After the mulligan, the total is back to 3 and the out-of-bounds count to 0. The rate
        // becomes 1 success in 1 try.
        Assert.Equal(3, data.totalShotCount);
        Assert.Equal(0, data.shotCount[1]);
        Assert.Equal(0, data.obCount);
        Assert.Equal(1f, data.fairwaySuccessRate);

        data.AddShotDriver(1, false, false, 250f, false);
        // A par 3's tee shot is not a fairway try; an over shot on the green is a second putt.
        data.AddShotDriver(2, false, false, 180f, true);
        data.AddShotPutting(2, true, false, true);

        // By now hole 0 has 3 strokes and 1 putt, hole 1 has 1 stroke, and hole 2 has 3 strokes
        // and 2 putts: 7 strokes and 3 putts in all. The fairway tries are holes 0 and 1, with one
        // success, so the rate is 0.5.
        VCHttp.i.ReqCourseEndData();
        Assert.True(StandIn.RunUntil(() => kiosk.Received.Count == 1, 300));
        kiosk.Received.TryPeek(out Request sent);
        Assert.Equal("POST", sent.Method);
        Assert.Equal("/shot/course/data", sent.Path);
        Assert.Equal("v1", sent.Headers["vse-model"]);
        JObject body = JObject.Parse(sent.BodyText);
        Assert.Equal("kim", (string)body["userId"]);
        Assert.Equal(data.courseUniqueId, (string)body["courseUniqueId"]);
        Assert.Equal(3, (int)body["holeCount"]);
        // The per-hole arrays hold zeros after the round's three holes, and score always has 18
        // entries.
        Assert.Equal(new[] { 4, 4, 3, 0 }, body["par"].Values<int>().Take(4));
        Assert.Equal(new[] { 3, 1, 3, 0 }, body["shotCount"].Values<int>().Take(4));
        Assert.Equal(new[] { 1, 0, 2, 0 }, body["putting"].Values<int>().Take(4));
        Assert.Equal(18, body["score"].Count());
        Assert.Equal(7, (int)body["totalShotCount"]);
        Assert.Equal(11, (int)body["maxShotCount"]);
        Assert.Equal(250f, (float)body["maxDriverRange"]);
        Assert.Equal(0.5f, (float)body["fairwaySuccessRate"]);
        Assert.Equal(3, (int)body["puttingCount"]);
        Assert.Equal(0, (int)body["obCount"]);
        Assert.Equal(2, (int)body["tShotFairwayCount"]);
        Assert.Equal(1, (int)body["tShotFairwaySuccessCount"]);
    }

    [Fact]
    public void AGuestsOrAnUnverifiedKiosksRoundIsNotSent()
    {
        // Each call returns early and logs its return line, so after 30 frames there are two such
        // lines and no captured request.
        UserDataModel.isGuestLogin = true;
        VCHttp.i.ReqCourseEndData();
        UserDataModel.isGuestLogin = false;
        UserDataModel.isVerified = false;
        VCHttp.i.ReqCourseEndData();
        StandIn.RunFrames(30);
        Assert.Empty(kiosk.Received);
        Assert.Equal(2, StandIn.LogLines.Count(l => l.Contains("return... VCHttpShot::ReqCourseEndData()")));
    }
}
