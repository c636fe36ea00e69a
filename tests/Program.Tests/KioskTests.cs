using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using StandInServers;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

// The kiosk program (006 Ui* screens, VCHttp, UserDataModel), started as "Player.exe Intro" starts it, with the kiosk
// API stand-in of the test's server.
[Collection("Engine")]
public class KioskTests
{
    private static KioskApi Api(GameHost game) => game.Server.Service<KioskApi>();

    private static GameHost StartKiosk()
    {
        var game = new GameHost();
        foreach (string host in new[] { "vse-staging.kiosk.example", "203.0.113.10", "image.example" })
            StandInHosts.Set(host, "http://127.0.0.1:" + game.Server.Port);
        return game;
    }

    // A test's own call to the kiosk API stand-in (registering a terminal, booking time, a phone reading a QR code).
    private static void TestCall(GameHost game, string path, JObject body)
    {
        var r = game.Server.Dispatch(new Request { Method = "POST", Host = "vse-staging.kiosk.example", Path = path, Body = Encoding.UTF8.GetBytes(body.ToString()) });
        Assert.Equal(200, r.Status);
    }

    // The id of this machine's card, as the kiosk finds it.
    private static string AdapterId()
    {
        UtilEthernet.CheckEthernet_IPv4();
        return UtilEthernet.listEthernet.First().deviceId;
    }

    private static void Booking(GameHost game, long endsIn, string user = null)
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        TestCall(game, "/__test/kiosk/booking", new JObject
        {
            ["deviceId"] = AdapterId(), ["startTime"] = now - 100, ["standbyTime"] = 60, ["practiceTime"] = 40 + endsIn, ["vcUid"] = user,
        });
    }

    // The kiosk registered and polling its booking time: runs until it has polled count times.
    private static void UntilPolled(GameHost game, int count)
    {
        Assert.True(StandIn.RunUntil(() => Api(game).Polled.Count >= count, 2000));
        StandIn.RunFrames(2);
    }

    [Fact]
    public void TerminalRegistrationVerifiesARegisteredAdapterAndStartsBookingPolling()
    {
        using (var game = StartKiosk())
        {
            game.Start(Player.KioskScenes.Scene);
            Assert.True(StandIn.RunUntil(() => game.Logged("Error ReqSendEthernetMac Over Check Index"), 300));
            StandIn.RunFrames(120);
            Assert.Equal("", VCHttp.successFindMac);
            Assert.Empty(Api(game).Polled);
        }
        using (var game = StartKiosk())
        {
            TestCall(game, "/__test/kiosk/terminal", new JObject { ["deviceId"] = AdapterId() });
            Booking(game, 600);
            UserDataModel.isVerified = false;
            game.Start(Player.KioskScenes.Scene);
            UntilPolled(game, 1);
            Assert.Equal(AdapterId(), VCHttp.successFindMac);
            Assert.Equal(AdapterId(), UserDataModel.deviceID);
            Assert.Equal(AdapterId(), Api(game).Polled.Single());
            Assert.True(UserDataModel.isVerified);
        }
    }

    [Fact]
    public void BookingTimeCountsDownAndItsEndReturnsToTheIntro()
    {
        using (var game = StartKiosk())
        {
            TestCall(game, "/__test/kiosk/terminal", new JObject { ["deviceId"] = AdapterId() });
            game.Start(Player.KioskScenes.Scene);
            UntilPolled(game, 1);
            // No booking: nothing starts.
            Assert.Equal(0, VCHttp.tVSE.scheduleNo);
            Assert.True(UiIntro.i.gameObject.activeSelf);
            UiRoot.ShowUI(UiRoot.UI.DR_ClubSetting);
            StandIn.RunFrames(2);
            Assert.False(UiRemainTimeAndShotCount.i.icoMinute.activeSelf);

            // A booking with 50 s left; a guest logs in and plays: the HUD counts the seconds down.
            Booking(game, 50);
            UntilPolled(game, 2);
            Assert.NotEqual(0, VCHttp.tVSE.scheduleNo);
            UICamera.Click(UiIntro.i.transform.Find("btnScreen").gameObject);
            UICamera.Click(UiLogin.i.btnGuestLogin.gameObject);
            Assert.True(StandIn.RunUntil(() => UiModeSelect.i.gameObject.activeSelf, 60));
            UiRoot.ShowUI(UiRoot.UI.DR_ClubSetting);
            StandIn.RunFrames(2);
            UILabel time = UiRemainTimeAndShotCount.i.lblTime;
            int left = int.Parse(new string(time.text.Where(char.IsDigit).ToArray()));
            Assert.InRange(left, 40, 50);
            System.Threading.Thread.Sleep(1100);
            StandIn.RunFrames(61);
            Assert.True(int.Parse(new string(time.text.Where(char.IsDigit).ToArray())) < left);
            Assert.Equal(Color.red, time.color);
            Assert.True(UiRemainTimeAndShotCount.i.icoMinute.activeSelf);

            // The booking ends: the next poll ends the session (the notice), and the intro follows.
            Booking(game, -1);
            UntilPolled(game, 3);
            Assert.True(UiNotice.i.gameObject.activeSelf);
            Assert.Equal("", UserDataModel.userID);
            Assert.True(StandIn.RunUntil(() => ProjectUI.i.goIntro.activeSelf && !UiModeSelect.i.gameObject.activeSelf, 400));
        }
    }
}
