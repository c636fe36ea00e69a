using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QRCoder;
using StandInServers;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

// The kiosk program (006 Ui* screens, VCHttp, UserDataModel), started as "Player.exe Intro" starts it, with the kiosk
// API stand-in of the test's server.
[Collection("Engine")]
public class KioskTests
{
    private static KioskApi Api(GameHost game) => game.Server.Service<KioskApi>();

    // withAssets: the asset bundles in the cache, as an earlier start of the asset loader left them.
    internal static void Kiosk(Action<GameHost> test, bool withAssets = false)
    {
        string cache = GameHost.NewCachePath();
        if (withAssets)
            using (var loader = new GameHost(cachePath: cache))
            {
                loader.Start();
                Assert.True(StandIn.RunUntil(() => SceneManager.GetActiveScene().name == "1.ChooseMode", 900));
            }
        try
        {
            GameModeTests.InGameFolder(game =>
            {
                // As in a new program: no tee device chosen until the wrapper's Init.
                AutoTeeUpWrapper.typeAutoTeeUp = AutoTeeUpWrapper.AutoTeeUpType.None;
                // (and no screens listed yet: a hand-made one an earlier test left would be hidden with the kiosk's)
                UiRoot.listUi.Clear();
                UserDataModel.userID = string.Empty;
                UserDataModel.isGuestLogin = true;
                foreach (string host in new[] { "vse-staging.kiosk.example", "203.0.113.10", "image.example" })
                    StandInHosts.Set(host, "http://127.0.0.1:" + game.Server.Port);
                test(game);
            }, cache);
        }
        finally
        {
            StandIn.SystemLanguage = SystemLanguage.English;
            HWSensor.sensorSleepTime = 900;
            // The kiosk's log writer stopped the log writing for good when it was destroyed, as at the program's end.
            LogText.bRunning = true;
            if (System.IO.Directory.Exists(cache))
                System.IO.Directory.Delete(cache, true);
        }
    }

    // A registered terminal, started; with a member, booked for that member (who logs in at the counter).
    internal static void StartRegistered(GameHost game, string member = null)
    {
        TestCall(game, "/__test/kiosk/terminal", new JObject { ["deviceId"] = AdapterId() });
        if (member != null)
            Booking(game, 600, member);
        game.Start(Player.KioskScenes.Scene);
        UntilPolled(game, 1);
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

    // A guest touches the intro and logs in without the code: the mode menu opens.
    internal static void GuestAtTheMenu()
    {
        UICamera.Click(UiIntro.i.transform.Find("btnScreen").gameObject);
        UICamera.Click(UiLogin.i.btnGuestLogin.gameObject);
        Assert.True(StandIn.RunUntil(() => UiModeSelect.i.gameObject.activeSelf, 60));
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
        Kiosk(game =>
        {
            UserDataModel.isVerified = true;
            game.Start(Player.KioskScenes.Scene);
            Assert.True(StandIn.RunUntil(() => game.Logged("Error ReqSendEthernetMac Over Check Index"), 300));
            StandIn.RunFrames(120);
            Assert.Equal("", VCHttp.successFindMac);
            Assert.Empty(Api(game).Polled);
            // Not verified: a member's data is not uploaded.
            Assert.False(UserDataModel.isVerified);
            UserDataModel.isGuestLogin = false;
            UserDataModel.userID = "member7";
            VCHttp.i.ReqCourseEndData();
            StandIn.RunFrames(60);
            Assert.Empty(Api(game).CourseData);
        });
        Kiosk(game =>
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
        });
    }

    [Fact]
    public void BookingTimeCountsDownAndItsEndReturnsToTheIntro()
    {
        Kiosk(game =>
        {
            // The tee device (Setting.xml AutoTeeUp=1), found among the listed ports.
            using (var tee = new AutoTeeUpTests.ListedDevice("kiosk_tee"))
            {
                StartRegistered(game);
                Assert.Equal("\u0002M000\u0003", tee.Sent(6, 3000));
                tee.Reply("\u0002M045\u0003");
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
                // The tee device gets the minutes left, rounded up.
                string sent = "";
                Assert.True(StandIn.RunUntil(() => (sent += tee.Pair.Device.ReadExisting()).Contains("\u0002S001\u0003"), 60));
                GuestAtTheMenu();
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
        });
    }

    [Fact]
    public void QrLoginShowsTheCodeOfTheDeviceAndTimeLogsTheMemberInAndGuestLoginOpensTheMenu()
    {
        Kiosk(game =>
        {
            StartRegistered(game);
            UICamera.Click(UiIntro.i.transform.Find("btnScreen").gameObject);
            StandIn.RunFrames(2);

            // The code on screen: the JSON of the device id and the time, module for module as QRCoder makes it.
            string json = JsonConvert.SerializeObject(UiLogin.sQRCode);
            var code = JObject.Parse(json);
            string[] idAndTime = ((string)code["qrCode"]).Split('_');
            Assert.Equal(AdapterId(), idAndTime[0]);
            Assert.InRange(long.Parse(idAndTime[1]), DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 5, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            var tex = (Texture2D)UiLogin.i.qrTexture.mainTexture;
            var matrix = new QRCodeGenerator().CreateQrCode(json, QRCodeGenerator.ECCLevel.M).ModuleMatrix;
            int n = matrix.Count, scale = tex.width / n;
            Color[] pixels = tex.GetPixels();
            for (int row = 0; row < n; row++)
                for (int col = 0; col < n; col++)
                    Assert.Equal(matrix[row][col] ? Color.black : Color.white, pixels[((n - 1 - row) * scale + scale / 2) * tex.width + col * scale + scale / 2]);

            // Polling finds nobody until the member's phone reads the code; then the member is in, with the member's units.
            StandIn.RunFrames(200);
            Assert.False(UiModeSelect.i.gameObject.activeSelf);
            TestCall(game, "/__test/kiosk/scan", new JObject { ["qrCode"] = code["qrCode"], ["uid"] = "member7", ["distance"] = "yard", ["speed"] = "mile/h" });
            Assert.True(StandIn.RunUntil(() => UiModeSelect.i.gameObject.activeSelf, 400));
            Assert.Equal("member7", UserDataModel.userID);
            Assert.False(UserDataModel.isGuestLogin);
            Assert.Equal(UiOptionDR.SpeedUnit.Mile_H, UiOptionDR.Speed_Unit);

            // A guest goes in without the code.
            UiRoot.ShowUI(UiRoot.UI.Login, true);
            UICamera.Click(UiLogin.i.btnGuestLogin.gameObject);
            Assert.True(StandIn.RunUntil(() => UiModeSelect.i.gameObject.activeSelf, 60));
            Assert.True(UserDataModel.isGuestLogin);
        });
    }

    [Fact]
    public void LicenceKeyIsSentAndItsRefusalShownAndNothingPassesIt()
    {
        Kiosk(game =>
        {
            // A stored serial and key are sent at start; the refusal keeps no token.
            PlayerPrefs.SetString("SerialNumber", "SN12345");
            for (int k = 0; k < 4; k++)
                PlayerPrefs.SetString("LicenseKey" + k, "K" + k + "X");
            StartRegistered(game);
            Assert.True(StandIn.RunUntil(() => Api(game).TokenRequests.Count == 1, 60));
            Assert.Equal("SN12345", (string)Api(game).TokenRequests[0]["deviceSerial"]);
            Assert.Equal("K0XK1XK2XK3X", (string)Api(game).TokenRequests[0]["licenseKey"]);

            // Typed into the form: the serial and the four parts go out, the refusal is shown and nothing is saved.
            var form = UiSerialRegister.i;
            form.Show(true);
            form.inputSerialNumber.value = "[b]SN999[/b]";
            form.inputLicenseKey1.value = "AAA1";
            form.inputLicenseKey2.value = "BBB2";
            form.inputLicenseKey3.value = "CCC3";
            form.inputLicenseKey4.value = "DDD4";
            StandIn.RunFrames(200);
            UICamera.Click(form.btnConfirm.gameObject);
            Assert.True(StandIn.RunUntil(() => Api(game).TokenRequests.Count == 2, 60));
            StandIn.RunFrames(2);
            Assert.Equal("SN999", (string)Api(game).TokenRequests[1]["deviceSerial"]);
            Assert.Equal("AAA1BBB2CCC3DDD4", (string)Api(game).TokenRequests[1]["licenseKey"]);
            Assert.True(form.goCheckSerial.activeSelf);
            Assert.True(form.gameObject.activeSelf);
            Assert.Equal("", VCHttp.accessToken);
            Assert.Equal("SN12345", PlayerPrefs.GetString("SerialNumber"));
        });
    }

    [Fact]
    public void AVerifiedTerminalReportsAShotAndACourseEndAndTheErrorReportCarriesItsCode()
    {
        Kiosk(game =>
        {
            // A kiosk without cameras (the settings' camera mode NoDelay); a member logged in at the counter.
            StartRegistered(game, "member7");
            VSE_Setting.i.SetCameraMode((int)Define.CAMERA_MODE.NoDelay);
            Assert.True(StandIn.RunUntil(() => UiModeSelect.i.gameObject.activeSelf, 60));
            Assert.Equal("member7", UserDataModel.userID);

            UICamera.Click(UiModeSelect.i.transform.Find("1_btnDrivingRange").gameObject);
            StandIn.RunUntil(() => DrivingRange.i != null && DrivingRange.i._CurrentState == "READYTOSHOT", 900);
            Assert.True(StandIn.RunUntil(() => DrivingRange.i != null && DrivingRange.i._CurrentState == "READYTOSHOT", 900));
            GameModeTests.DeviceShot();
            Assert.True(StandIn.RunUntil(() => Api(game).ShotReports.Count == 1, 1500));
            var shot = (JObject)Api(game).ShotReports[0]["shotDataRequest"];
            Assert.Equal("member7", (string)shot["userId"]);
            Assert.Equal(AdapterId(), (string)shot["deviceId"]);
            Assert.StartsWith(AdapterId() + "_", (string)shot["shotId"]);
            Assert.Equal(70f, (float)shot["ballSpeed_X10"]);
            Assert.Equal(Ball.Instance.TotalDistance, (float)shot["totalDistance"], 1);
            Assert.Equal(AdapterId(), (string)Api(game).ShotReports[0]["shotReportRequest"]["deviceId"]);

            // A sensor error on a Korean system: the network error report (N001) with its message.
            StandIn.SystemLanguage = SystemLanguage.Korean;
            BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.Error_SensorApi, "sensor socket closed");
            Assert.True(StandIn.RunUntil(() => Api(game).ErrorReports.Count == 1, 120));
            Assert.Equal("N001", (string)Api(game).ErrorReports[0]["errorCode"]);
            Assert.Equal("sensor socket closed", (string)Api(game).ErrorReports[0]["errorMessage"]);
            Assert.Equal(AdapterId(), (string)Api(game).ErrorReports[0]["deviceId"]);
        }, withAssets: true);

        // A one-hole course round from the kiosk's menu, with the type-2 tee device: its K command moves the aim, and the
        // round's end data reaches the server.
        Kiosk(game =>
        {
            AutoTeeUpTests.SetAutoTeeUp(Application.dataPath + "/..", 2);
            try
            {
                using (var tee = new AutoTeeUpTests.ListedDevice("kiosk_tee2"))
                {
                    // The device answers each start (sent on every booking poll) with its tee height, within the driver's 0.3 s.
                    bool playing = true;
                    var device = new System.Threading.Thread(() =>
                    {
                        string sent = "";
                        while (playing)
                        {
                            sent += tee.Pair.Device.ReadExisting();
                            if (sent.Contains("\u0002zn\u0003"))
                            {
                                sent = "";
                                tee.Pair.Device.Write("\u0002M035\u0003");
                            }
                            System.Threading.Thread.Sleep(5);
                        }
                    });
                    device.Start();
                    StartRegistered(game, "member7");
                    // The scene woke whole: the projector's shot labels found the GUI manager, the shot screen its in-game bar.
                    Assert.DoesNotContain(StandIn.LogLines, l => l.StartsWith("[Exception]") && l.Contains(".Awake ()"));
                    Assert.True(StandIn.RunUntil(() =>
                    {
                        if (Time.frameCount % 120 == 119 && AutoTeeUpCT.i != null) AutoTeeUpWrapper.i.SetTime(1);
                        return game.Logged("AutoTeeUpCT SerialPort Connect : " + tee.Node);
                    }, 3000));
                    Assert.True(StandIn.RunUntil(() => UiModeSelect.i.gameObject.activeSelf, 60));
                    UICamera.Click(UiModeSelect.i.transform.Find("4_btnCourse").gameObject);
                    Assert.True(StandIn.RunUntil(() => UiModeSelectCourseMultiPlay.i.gameObject.activeSelf, 60));
                    UICamera.Click(UiModeSelectCourseMultiPlay.i.listBtnHoleCount[0].gameObject);
                    UICamera.Click(UiModeSelectCourseMultiPlay.i.transform.Find("btnOK").gameObject);
                    Assert.True(StandIn.RunUntil(() => Stroke.instance != null && Stroke.instance._CurrentState == "READYTOSHOT", 1500));
                    Assert.Equal(new[] { 1 }, RoundInfo.Instance.HoleInfo);

                    // The touch screen's overlay open, the device's K 3 moves the aim to the left.
                    UiRoot.ShowUI(UiRoot.UI.InGame, true);
                    tee.Reply("\u0002K3\u0003");
                    Assert.True(StandIn.RunUntil(() => game.Logged("SAM MoveIP L vTargetPos"), 120));

                    Stroke round = Stroke.instance;
                    while (round._CurrentState != "ENDING")
                        GameModeTests.PlayShot(round, 8, 10);
                    Assert.True(StandIn.RunUntil(() => Api(game).CourseData.Count == 1, 300));
                    JObject data = Api(game).CourseData[0];
                    Assert.Equal("member7", (string)data["userId"]);
                    Assert.Equal(1L, (long)data["holeCount"]);
                    Assert.Equal(CCInfo.Instance.holeData[1].Par, (int)data["par"][0]);
                    Assert.Equal(CCInfo.Instance.holeData[1].Par * 2 - 1, (int)data["shotCount"][0]);
                    playing = false;
                    device.Join();
                }
            }
            finally
            {
                AutoTeeUpTests.SetAutoTeeUp(null, 0);
            }
        }, withAssets: true);
    }

    [Fact]
    public void LogoutEndsTheSessionWithTheNoticeAndTheKioskShowsItsSensorWarningAndDashboard()
    {
        Kiosk(game =>
        {
            // The intro's power button, before anyone logs in: "update" removes the program's update folder and marks the
            // cache for a reset, after which the popup takes no other action.
            StartRegistered(game);
            string updates = Application.dataPath + "/../VseSPA/";
            System.IO.Directory.CreateDirectory(updates);
            UICamera.Click(UiIntro.i.transform.Find("btnShotDown").gameObject);
            Assert.True(UiPowerOffPopup.i.gameObject.activeSelf);
            UICamera.Click(UiPowerOffPopup.i.bUpdate.gameObject);
            UICamera.Click(UiPopupOkCancel.i.transform.Find("btnOk").gameObject);
            Assert.False(System.IO.Directory.Exists(updates));
            Assert.Equal("reset", System.IO.File.ReadAllText(Caching.currentCacheForWriting.path + "/reset.txt"));
            Assert.False(UiPowerOffPopup.i.bPowerOff.isEnabled);
            UICamera.Click(UiPowerOffPopup.i.transform.Find("btnCancel").gameObject);
            Assert.False(UiPowerOffPopup.i.gameObject.activeSelf);

            // A member logs in at the counter.
            Booking(game, 600, "member7");
            UntilPolled(game, 2);
            // This machine has no sensor card: the sensor network warning shows its IP-setting text.
            Assert.True(UiTooltipCloseBtn.i.gameObject.activeSelf && UiTooltipCloseBtn.i.listText[0].activeSelf);
            Assert.False(UiTooltipCloseBtn.i.listText[1].activeSelf);
            // A sensor that never shows the warning keeps it hidden on a sensor API error.
            UiTooltipCloseBtn.i.OnClick();
            Define.SENSOR_TYPE sensor = HWSensor.nowSensor;
            HWSensor.nowSensor = Define.SENSOR_TYPE.HIKVISION;
            BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.Error_SensorApi, "timeout");
            HWSensor.nowSensor = sensor;
            Assert.False(UiTooltipCloseBtn.i.gameObject.activeSelf);

            // The member logged in at the counter opens the dashboard from the options: no sensor, the stored serial.
            Assert.True(StandIn.RunUntil(() => UiModeSelect.i.gameObject.activeSelf, 60));
            UiRoot.ShowUI(UiRoot.UI.DR_OptionSetting);
            UICamera.Click(UiOptionDR.i.transform.Find("btnStatusDashboard").gameObject);
            StandIn.RunFrames(2);
            Assert.Equal("icoProblem", UiStatusDashboard.i.sprSensorNetwork.spriteName);
            Assert.Equal("Serial Number : ", UiStatusDashboard.i.lblSerialNumber.text);

            // A driving range with the sensor's sleep time cut to a second: the prompt shows when the sensor sleeps, its OK
            // (enabled after 6 s) restarts the sensor and hides the prompt 6 s later; the restarted sensor sleeps again.
            HWSensor.sensorSleepTime = 1;
            UICamera.Click(UiModeSelect.i.transform.Find("1_btnDrivingRange").gameObject);
            Assert.True(StandIn.RunUntil(() => UiSensorSleep.i.gameObject.activeSelf, 1800));
            Assert.False(UiSensorSleep.i.btn_OK.enabled);
            StandIn.RunFrames(361);
            UICamera.Click(UiSensorSleep.i.btn_OK.gameObject);
            Assert.True(UiSensorSleep.i.tRestartWait.parent.gameObject.activeSelf);
            Assert.True(StandIn.RunUntil(() => !UiSensorSleep.i.gameObject.activeSelf, 361));
            Assert.True(StandIn.RunUntil(() => UiSensorSleep.i.gameObject.activeSelf, 1200));

            // Home, then logout: the server is told the booking's schedule, the notice ends the session and the intro follows.
            long schedule = VCHttp.tVSE.scheduleNo;
            UICamera.Click(UiModeSelect.i.buttonHome.gameObject);
            Assert.True(UiExitPopup.i.gameObject.activeSelf && !UiModeSelect.i.gameObject.activeSelf);
            UICamera.Click(UiExitPopup.i.transform.Find("btnOk").gameObject);
            Assert.True(StandIn.RunUntil(() => Api(game).Logouts.Count == 1, 60));
            Assert.Equal(schedule, (long)Api(game).Logouts[0]["scheduleNo"]);
            Assert.True(UiNotice.i.gameObject.activeSelf);
            Assert.Equal("", UserDataModel.userID);
            Assert.True(StandIn.RunUntil(() => ProjectUI.i.goIntro.activeSelf, 400));
            // The next poll finds the booking without its member: nobody is logged in again.
            UntilPolled(game, Api(game).Polled.Count + 1);
            Assert.Equal("", UserDataModel.userID);
        }, withAssets: true);
    }

    [Fact]
    public void TheLaunchMonitorsShotsPlayARangeAndAFieldTrainingTheirResultsShowAndTheSessionsEndBringsBackTheIntro()
    {
        Kiosk(game =>
        {
            // The intro connects the launch monitor in range; the member booked at the counter is at the menu.
            Environment.SetEnvironmentVariable("SC4_BLE_DEVICES", "SC4PRO_1");
            try
            {
                StartRegistered(game, "member7");
                Assert.True(VSEBLEManager.I.IsConnected);
                Assert.True(StandIn.RunUntil(() => UiModeSelect.i.gameObject.activeSelf, 60));
                UICamera.Click(UiModeSelect.i.transform.Find("1_btnDrivingRange").gameObject);
                Assert.True(StandIn.RunUntil(() => DrivingRange.i != null && DrivingRange.i._CurrentState == "READYTOSHOT", 900));
                StandIn.RunFrames(60);
                HomeProgramTests.DeviceShot(5, 3);
                UICamera.Click(UiInGame.i.listRoot[0].transform.Find("btnResult").gameObject);
                Assert.True(UiResult.i.listResultRoot[0].activeSelf && UiResult.i.lblDrivingRangeAverage.enabled);

                // Field training from the menu's button, and a shot.
                UICamera.Click(UiInGame.i.listRoot[0].transform.Find("btnMode").gameObject);
                UICamera.Click(UiModeSelect.i.transform.Find("7_btnFieldTraining").gameObject);
                Assert.True(StandIn.RunUntil(() => FieldTrainingRange.i != null && FieldTrainingRange.i._CurrentState == "READYTOSHOT", 900));
                StandIn.RunFrames(60);
                // The picker's last target, 230: the ball lies that far from its cup (in meters, the member's unit).
                UiRoot.ShowUI(UiRoot.UI.FT_RangeSelect);
                UICamera.Click(UiFieldTrainingRangeSelect.i.rootButton.transform.Find("230").gameObject);
                Assert.Equal(22, FieldTrainingRange.i.IndexRange);
                Assert.Equal(230f, Vector3.Distance(Ball.Instance.Position, FieldTrainingManager.i.GetHoleCupPosition(22)), 1);
                StandIn.RunFrames(60);
                HomeProgramTests.DeviceShot(7, 11);
                // The menu over the game: its stats button shows the results on the target tab, return goes back.
                UiRoot.ShowUI(UiRoot.UI.InGame, true);
                UICamera.Click(UiInGame.i.listRoot[0].transform.Find("btnMode").gameObject);
                UICamera.Click(UiModeSelect.i.transform.Find("btnStats").gameObject);
                Assert.True(UiResult.i.listResultRoot[1].activeSelf && UiResult.i.lblGreenAttackAverage.enabled);
                UICamera.Click(UiModeSelect.i.buttonRetrun.gameObject);
                Assert.False(UiModeSelect.i.gameObject.activeSelf);
                Assert.DoesNotContain(StandIn.LogLines, l => l.StartsWith("[Exception]"));

                // The booking ends: the notice ends the session and leaves the game, then the intro comes back.
                Booking(game, -1);
                UntilPolled(game, Api(game).Polled.Count + 1);
                Assert.True(StandIn.RunUntil(() => NewUIManager.I.dicUi[NewUIManager.eUI.Intro].activeSelf, 600));
            }
            finally
            {
                Environment.SetEnvironmentVariable("SC4_BLE_DEVICES", null);
            }
        }, withAssets: true);
    }

    [Fact]
    public void ASessionsEndBringsBackTheTouchIntroAndTheNextGuestsShotFliesAndACounterMemberLogsIn()
    {
        Kiosk(game =>
        {
            Environment.SetEnvironmentVariable("SC4_BLE_DEVICES", "SC4PRO_1");
            try
            {
                StartRegistered(game);
                for (int session = 0; session < 2; session++)
                {
                    // A guest's booking: from the touch intro the guest plays the range and the launch monitor's shot flies.
                    Booking(game, 600);
                    UntilPolled(game, Api(game).Polled.Count + 1);
                    GuestAtTheMenu();
                    UICamera.Click(UiModeSelect.i.transform.Find("1_btnDrivingRange").gameObject);
                    Assert.True(StandIn.RunUntil(() => DrivingRange.i != null && DrivingRange.i._CurrentState == "READYTOSHOT", 900));
                    StandIn.RunFrames(60);
                    HomeProgramTests.DeviceShot(session, 1);
                    Assert.True(Ball.Instance.TotalDistance > 100f);
                    // The booking ends: the notice ends the session, then the touch intro is back.
                    Booking(game, -1);
                    UntilPolled(game, Api(game).Polled.Count + 1);
                    Assert.True(UiNotice.i.gameObject.activeSelf);
                    Assert.True(StandIn.RunUntil(() => UiIntro.i.gameObject.activeSelf, 400));
                }
                // A member booked at the counter is logged in (the units change after the game has gone).
                Booking(game, 600, "member7");
                UntilPolled(game, Api(game).Polled.Count + 1);
                Assert.True(StandIn.RunUntil(() => UiModeSelect.i.gameObject.activeSelf, 60));
                Assert.Equal("member7", UserDataModel.userID);
            }
            finally
            {
                Environment.SetEnvironmentVariable("SC4_BLE_DEVICES", null);
            }
        }, withAssets: true);
    }

    [Fact]
    public void ModeMenuStartsPuttingAndTheOptionsPickersAndCoursePickerKeepTheChoices()
    {
        Kiosk(game =>
        {
            StartRegistered(game);
            GuestAtTheMenu();

            // The menu's settings: yards, saved with the settings; the putting lengths then show in feet.
            UICamera.Click(UiModeSelect.i.transform.Find("btnSetting").gameObject);
            Assert.True(UiOptionDR.i.gameObject.activeSelf);
            UICamera.Click(UiOptionDR.i.listBtnLenght[1].gameObject);
            Assert.Equal(UiOptionDR.MeterYard.Yard, UiOptionDR.Meter_Yard);
            Assert.Equal(1, VSE_Setting.i.vse_data.Meter_Yard);
            // Auto replay off stays drawn off when the popup is reset.
            UICamera.Click(UiOptionDR.i.listBtnAutoReplay[1].gameObject);
            UiOptionDR.i.Reset();
            Assert.False(VSE_Setting.i.GetAutoReplay());
            Assert.Equal("btnLengthSelectR", UiOptionDR.i.listBtnAutoReplay[1].normalSprite);
            UiRoot.ShowUI(UiRoot.UI.PuttingSetting);
            UICamera.Click(UiPuttingSetting.i.listBtnLenght[1].gameObject);
            Assert.Equal(10, UiPuttingSetting.puttingRange);
            Assert.Equal(UtilUnit.GetFeet(10).ToString(), UiPuttingSetting.i.lblPuttingLength.text);
            Assert.Equal("btnRed1", UiPuttingSetting.i.listBtnLenght[1].normalSprite);

            // The target pickers keep the distance picked.
            UiRoot.ShowUI(UiRoot.UI.GA_RangeSelect);
            UICamera.Click(UiGreenAttackRangeSelect.i.rootButton.transform.Find("150").gameObject);
            Assert.Equal(150, UiGreenAttackRangeSelect.selectRange);
            UiRoot.ShowUI(UiRoot.UI.FT_RangeSelect);
            UICamera.Click(UiFieldTrainingRangeSelect.i.rootButton.transform.Find("220").gameObject);
            Assert.Equal(220, UiFieldTrainingRangeSelect.selectRange);

            // The course picker's hole count: the second of its two hole buttons.
            UiRoot.ShowUI(UiRoot.UI.ModeSelectCourse, true);
            UICamera.Click(UiModeSelectCourse.i.listBtnHoleCount[1].gameObject);
            Assert.Equal("btnHoleSelect", UiModeSelectCourse.i.listBtnHoleCount[1].normalSprite);

            // The putting button starts the putting practice on the range's green, the ball on the spot of the length
            // chosen above (in yards, the unit chosen).
            UiRoot.ShowUI(UiRoot.UI.ModeSelect, true);
            UICamera.Click(UiModeSelect.i.transform.Find("5_btnPutting").gameObject);
            Assert.True(StandIn.RunUntil(() => PuttingRange.i != null && PuttingRange.i._CurrentState == "READYTOSHOT", 900));
            Assert.Equal(Define.GameMode.Putting, RoundInfo.Instance.GameMode);
            StandIn.Frame();
            Vector3 cup = GreenPuttingDummyRoot.i.org_hole_cup.transform.position;
            Assert.Equal(10f * 0.9144f, Vector3.Distance(Ball.Instance.Position, cup), 1);

            // The in-game menu's putting screen: 5, then 15; the ball moves to each length's spot.
            UiRoot.ShowUI(UiRoot.UI.InGame, true);
            UICamera.Click(UiInGame.i.listRoot[0].transform.Find("btnPuttingSetting").gameObject);
            foreach (int length in new[] { 5, 15 })
            {
                UICamera.Click(UiPuttingSetting.i.listBtnLenght[length / 5 - 1].gameObject);
                Assert.Equal(length * 0.9144f, Vector3.Distance(Ball.Instance.Position, cup), 1);
            }
            // A putt: the statistics file it under its length.
            Vector3 spot = Ball.Instance.Position;
            GameModeTests.PlayShot(PuttingRange.i, 2.5f, 0, 30);
            Assert.Equal(spot, UiResult.dicPuttingShotDataFromRange[15].Last().ballStart);
        }, withAssets: true);
    }

    private static UiResult.ResultShotData Shot(NewUIModeSelect.MODE mode, int target, Define.GroundAttributes ground, Define.ClubTypeZentetix club = Define.ClubTypeZentetix.Iron7)
    {
        return new UiResult.ResultShotData { mode = mode, targetLenght = target, groundAttribute = ground, clubType = club, totalLength = target };
    }

    [Fact]
    public void StatisticsFileShotsByModeAndTargetCountSuccessRatesAndTheScoreCardShowsTheCourse()
    {
        Kiosk(game =>
        {
            StartRegistered(game);
            UiResult.i.ClearLogOutData();
            var result = UiResult.i;
            // Green attack at 100 m: holed, then on the fairway: 50 %; both filed under green attack.
            result.SetShotMoveEndInfo(1, Shot(NewUIModeSelect.MODE.GreenAttack, 100, Define.GroundAttributes.holecup));
            result.SetShotMoveEndInfo(2, Shot(NewUIModeSelect.MODE.GreenAttack, 100, Define.GroundAttributes.fairway));
            Assert.Equal(50f, UiResult.ResultShotData.dicSuccessRateGreenAttack[100]);
            Assert.Equal(2, UiResult.listShotData[1].Count);
            // A course shot (a driver landing on the grass) succeeds, and is not filed under the previous shot's mode.
            var course = Shot(NewUIModeSelect.MODE.Course, 0, Define.GroundAttributes.green, Define.ClubTypeZentetix.Driver);
            result.SetShotMoveEndInfo(3, course);
            Assert.True(course.missionSuccess);
            Assert.Equal(2, UiResult.listShotData[1].Count);
            // Course tee shots: the fairway rate over every tee shot; a driver in field training counts as one.
            result.SetShotMoveEndInfo(4, Shot(NewUIModeSelect.MODE.CoursTeeShot, 0, Define.GroundAttributes.green));
            result.SetShotMoveEndInfo(5, Shot(NewUIModeSelect.MODE.FieldTraining, 150, Define.GroundAttributes.lightrough, Define.ClubTypeZentetix.Driver));
            Assert.Equal(50f, UiResult.ResultShotData.successRateCourseTeeShot);
            // Driving range shots by club.
            result.SetShotMoveEndInfo(6, Shot(NewUIModeSelect.MODE.DravingRange, 180, Define.GroundAttributes.fairway));
            Assert.Single(UiResult.listShotData[0]);

            // The next user starts with nothing of this one's.
            UiResult.i.ClearLogOutData();
            Assert.Empty(UiResult.listShotData[1]);
            Assert.Empty(UiResult.ResultShotData.dicSuccessRateGreenAttack);
            Assert.Equal(0, UiResult.ResultShotData.totalCountCourseTeeShot);
            Assert.Equal(0f, UiResult.ResultShotData.successRateCourseTeeShot);

            // The score card of a three-hole round: an eagle, a birdie and a double bogey (two OB penalties) on the par 3.
            CCInfo cc = CCInfo.Load("Wingedfoot");
            UserDataModel.userID = "kim";
            UserDataModel.CourseEndData data = UserDataModel.courseData;
            data.SetHoleInfo(cc.CCName, 3, new System.Collections.Generic.List<int> { 1, 2, 3 }, cc.holeData);
            data.AddShotDriver(0, false, false, 230f, true);
            data.AddShotPutting(0, false, false, true);
            data.AddShotDriver(1, false, false, 250f, true);
            data.AddShotOther(1, false, false, true);
            data.AddShotPutting(1, false, false, true);
            data.AddShotDriver(2, true, true, 180f, false);
            data.AddShotOther(2, true, true, false);
            data.AddShotPutting(2, false, false, true);
            UiCourseScoreCard.i.SetActive(true, true);
            var card = UiCourseScoreCard.i;
            Assert.Equal(new[] { "4", "4", "3" }, card.listPar.Take(3).Select(l => l.text));
            Assert.Equal(new[] { "-2", "-1", "2" }, card.listScore.Take(3).Select(l => l.text));
            Assert.True(card.listO[0].activeSelf && card.listO[1].activeSelf && card.listX[2].activeSelf && !card.listX[0].activeSelf && !card.listO[2].activeSelf);
            Assert.Equal("11", card.lblParTotal.text);
            data.Clear();
        });
    }

    [Fact]
    public void InGameOverlayOpensItsMenusAndTooltipAndTheHudShowsAShotInTheChosenUnits()
    {
        Kiosk(game =>
        {
            StartRegistered(game);
            GuestAtTheMenu();
            UICamera.Click(UiModeSelect.i.transform.Find("1_btnDrivingRange").gameObject);
            Assert.True(StandIn.RunUntil(() => DrivingRange.i != null && DrivingRange.i._CurrentState == "READYTOSHOT", 900));

            // The overlay's menus open the club picker and the options; metres chosen there.
            UiRoot.ShowUI(UiRoot.UI.InGame, true);
            GameObject menu = UiInGame.i.listRoot[0];
            Assert.True(menu.activeSelf);
            UICamera.Click(menu.transform.Find("btnClub").gameObject);
            Assert.True(UiClubSelectDR.i.gameObject.activeSelf);
            UICamera.Click(menu.transform.Find("btnOption").gameObject);
            Assert.True(UiOptionDR.i.gameObject.activeSelf);
            UICamera.Click(UiOptionDR.i.listBtnLenght[0].gameObject);
            Assert.Equal(0, UtilUnit.Meter_Yard);

            // The aim button shows the aim arrows.
            UICamera.Click(menu.transform.Find("btnAiming").gameObject);
            Assert.True(UiInGame.i.rootArrowKeys.activeSelf);
            // A tap on an arrow reaches the mode's aim.
            GameObject left = UiInGame.i.rootArrowKeys.transform.Find("3").gameObject;
            UICamera.Press(left, true);
            UICamera.Press(left, false);
            Assert.True(game.Logged("SAM MoveIP L vTargetPos"));

            // A tooltip (an upload's result) slides in, and out 3 s later.
            UiInGame.i.InstantShowTooltip(6, 0.1f);
            StandIn.RunFrames(30);
            Assert.Equal(0f, UiInGame.i.rectTooltip.anchoredPosition.x);
            Assert.True(UiInGame.i.rectTooltip.gameObject.activeSelf);
            StandIn.RunFrames(200);
            Assert.False(UiInGame.i.rectTooltip.gameObject.activeSelf);
            Assert.Equal(400f, UiInGame.i.rectTooltip.anchoredPosition.x);

            // A device shot: the HUD's distance in metres.
            GameModeTests.DeviceShot();
            Assert.True(StandIn.RunUntil(() => DrivingRange.i._CurrentState == "MOVEBALL", 100));
            Assert.True(StandIn.RunUntil(() => DrivingRange.i._CurrentState != "MOVEBALL", 1500));
            Assert.Equal(UiShotInfo.i.total.ToString("0.0"), UiShotRange.i.lblText.text);

            // A mulligan after the shot: the kiosk's player has none, so the checks refuse it.
            int shots = Ball.MuligunCheckShotCount;
            UICamera.Click(menu.transform.Find("btnMulligan").gameObject);
            Assert.True(shots > 0 && shots == Ball.MuligunCheckShotCount);

            // The replay's pen: the second pen lit, a colour chosen opens the colour list in that colour.
            Transform pens = UiInGame.i.rootDrawingSubMenu.transform;
            UICamera.Click(pens.Find("1_btnPen").gameObject);
            Assert.Equal("pen1_on", pens.Find("1_btnPen").GetComponent<UIButton>().normalSprite);
            Assert.Equal("pen_off", pens.Find("0_btnPen").GetComponent<UIButton>().normalSprite);
            UICamera.Click(pens.Find("btnColor/6_btnBlue").gameObject);
            Assert.Equal(new Color(0f, 0f, 1f), pens.Find("btnColor/choice").GetComponent<UISprite>().color);
            Assert.True(pens.Find("btnColor/bg").gameObject.activeSelf);
        }, withAssets: true);
    }

    [Fact]
    public void AdvertsAreFetchedFromTheImageHostAndAddedToTheIntroScreens()
    {
        Kiosk(game =>
        {
            // The game installed in a folder named Game, with the updater's type file beside it.
            string root = System.IO.Path.GetDirectoryName(Application.dataPath);
            System.Diagnostics.Process.Start("ln", "-s \"" + root + "\" \"" + root + "/Game\"").WaitForExit();
            System.IO.File.WriteAllText(root + "/VSE_Type.json", "{\"type\":\"live\"}");
            StandIn.DataPath = root + "/Game/Program_Data";
            game.Start(Player.KioskScenes.Scene);
            Assert.True(StandIn.RunUntil(() => GameObject.FindObjectsOfType<UITexture>().Count(t => t.name == "VCAdvertiaement Texture") == 2, 300));
            Assert.Equal("live", NewUIManager.I.vse_updater_type.type);
            UITexture touch = UiIntro.i.GetComponentsInChildren<UITexture>().Single(t => t.name == "VCAdvertiaement Texture");
            Assert.Equal(800, touch.width);
            UITexture projector = ProjectUI.i.goIntro.GetComponentsInChildren<UITexture>().Single(t => t.name == "VCAdvertiaement Texture");
            Assert.Equal(400, projector.width);
            Assert.Equal(200f, ProjectUI.i.goIntro.transform.Find("UIIntro/textTouchScreen").localPosition.y);
        });
    }
}
