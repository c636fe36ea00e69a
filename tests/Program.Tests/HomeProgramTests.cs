/*
 * Runs the player's home flow end to end in the simulated engine. Most tests go through Home,
 * which starts a GameHost in a game folder with a chosen list of simulated launch monitors and
 * waits for the mode-select scene. The test then clicks UI objects by child path and steps frames,
 * asserting on screen visibility, saved settings, bytes written to the device, records on the
 * in-process server, and requests such as quitting or opening a URL. Shots are injected through
 * Player.Commands, and the test runs frames until the stroke state returns to READYTOSHOT. The
 * xUnit "Engine" collection keeps these tests from running in parallel with others that share the
 * engine's statics.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using StandInServers;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;
using eUI = NewUIManager.eUI;

// The home program (006 NewUI screens) from the Player's start: its mode-select scene, clicked as a user would, with the
// simulated launch monitor.
[Collection("Engine")]
public class HomeProgramTests
{
    // The Player's start up to the mode-select scene, with the launch monitors named (none when empty) in range.
    internal static void StartHome(GameHost game, string devices)
    {
        // The simulated scan reads the device list from this variable, so it must be set before
        // game.Start; names are comma-separated, as at the rescan below.
        Environment.SetEnvironmentVariable("SC4_BLE_DEVICES", devices);
        // Points the shop's host name at the in-process server's loopback port, so sign-in and
        // subscription calls reach game.Server instead of the network.
        StandInHosts.Set("evsato.com", "http://127.0.0.1:" + game.Server.Port);
        game.Start();
        // RunUntil returns false if the condition never holds within its bound of 900, so a start
        // that stalls fails the assert instead of hanging the run.
        Assert.True(StandIn.RunUntil(() => SceneManager.GetActiveScene().name == "1.ChooseMode", 900));
        // Two more frames let the scene's start-up handlers run once it is active, before any test
        // clicks.
        StandIn.RunFrames(2);
    }

    /// <summary>
    /// dicUi maps each eUI key to that screen's root object; a key with no entry throws, which
    /// fails the test.
    /// </summary>
    internal static GameObject Ui(eUI ui) { return NewUIManager.I.dicUi[ui]; }

    internal static void Click(eUI ui, string button)
    {
        // The button is found by its path under the screen root, such as "Clubs/I7"; an unknown
        // path gives a null Transform, and reading gameObject from it throws.
        UICamera.Click(Ui(ui).transform.Find(button).gameObject);
        // One frame after the click lets handlers that act in the next update run before the
        // caller asserts.
        StandIn.Frame();
    }

    internal static void Home(string devices, Action<GameHost> test)
    {
        // InGameFolder supplies the GameHost; StartHome runs inside it, so every test body sees
        // the mode-select scene already loaded.
        GameModeTests.InGameFolder(game =>
        {
            try
            {
                StartHome(game, devices);
                test(game);
            }
            finally
            {
                // Cleared in finally so a failing test does not leave its device list for the next
                // test in the collection.
                Environment.SetEnvironmentVariable("SC4_BLE_DEVICES", null);
            }
        });
    }

    /// <summary>
    /// With no device in range, the intro keeps the connect popup up. A tap on the screen does not
    /// reach sign-in even after 30 frames.
    /// </summary>
    [Fact]
    public void IntroWithoutADeviceShowsTheConnectPopupAndATapDoesNotGoOn()
    {
        Home("", game =>
        {
            // The empty device list means nothing was connected at start.
            Assert.False(VSEBLEManager.I.IsConnected);
            Assert.True(Ui(eUI.DeviceConnect).activeSelf);
            Click(eUI.Intro, "Screen");
            StandIn.RunFrames(30);
            Assert.False(Ui(eUI.Login).activeSelf);
            Assert.True(Ui(eUI.Intro).activeSelf);

            // Shutting down from the intro: the power-off popup's exit quits the program.
            Click(eUI.Intro, "ShutDown");
            Assert.True(Ui(eUI.PowerOffPopup).activeSelf);
            Click(eUI.PowerOffPopup, "ExitVSA");
            Assert.True(StandIn.QuitRequested);
        });
    }

    // The power-off popup's PowerOff shows the notice; two seconds later the host's shutdown program (its stand-in logs
    // its arguments) powers the machine off and the program quits.
    [Fact]
    public void PowerOffShowsTheNoticeThenStartsTheHostsShutdownAndQuits()
    {
        string log = Path.GetTempFileName();
        Environment.SetEnvironmentVariable("STANDIN_SHUTDOWN_LOG", log);
        try
        {
            Home("", game =>
            {
                Click(eUI.Intro, "ShutDown");
                Click(eUI.PowerOffPopup, "PowerOff");
                Assert.True(UiNoticePowerOff.i.gameObject.activeSelf);
                // After 110 frames there is still no quit, and one comes within 20 more, so the
                // delay falls between 110 and 130 frames.
                StandIn.RunFrames(110);
                Assert.False(StandIn.QuitRequested);
                Assert.True(StandIn.RunUntil(() => StandIn.QuitRequested, 20));
                // The shutdown program runs as its own process outside the frame loop, so its log
                // is polled in wall-clock time, up to 5000 ms.
                Assert.True(System.Threading.SpinWait.SpinUntil(() => File.ReadAllText(log) != "", 5000));
                // Exactly one logged line is expected, so a second shutdown call would fail this
                // check.
                Assert.Equal(new[] { "[shutdown] /s /t 0" }, File.ReadAllLines(log));
            });
        }
        finally
        {
            // Runs whether or not the body passed, so the variable and the temp file never outlive
            // the test.
            Environment.SetEnvironmentVariable("STANDIN_SHUTDOWN_LOG", null);
            File.Delete(log);
        }
    }

    /// <summary>
    /// Covers scanning, connecting from a row, the dashboard icon, the battery popup, and a
    /// disconnect and reconnect from the settings screen.
    /// </summary>
    [Fact]
    public void ScanListsTheDeviceAClickConnectsTheStatusFollowsDisconnectAndRescanWorkAndTheBatteryShows()
    {
        Home("", game =>
        {
            // Set after start; the rescan reads the variable anew, which is why the second name
            // shows up below.
            Environment.SetEnvironmentVariable("SC4_BLE_DEVICES", "SC4PRO_6,SC4PRO_7");
            Click(eUI.DeviceConnect, "ReScan");
            // Rows are counted from zero: Device1 holds the second name, SC4PRO_7, and Device2
            // stays hidden because only two names were listed.
            var row = Ui(eUI.DeviceConnect).transform.Find("Device1");
            Assert.True(row.gameObject.activeSelf);
            Assert.Equal("SC4PRO_7", row.GetComponent<UIScanDeviceItem>().lbDeviceName.text);
            Assert.False(Ui(eUI.DeviceConnect).transform.Find("Device2").gameObject.activeSelf);

            // The dashboard is shown so that its sensor icon can be read; with nothing connected
            // it shows icoProblem.
            NewUIManager.I.UISetActive(eUI.StatusDR, true);
            var icon = Ui(eUI.StatusDR).GetComponent<NewUIStatusDashboard>().sprSensorNetwork;
            StandIn.Frame();
            Assert.Equal("icoProblem", icon.spriteName);
            // The second row connects: its own lines clear the still open popup's rows, the link is made a frame later.
            int logged = StandIn.LogLines.Count;
            // The log count is taken before the click, so the exception check below only covers
            // lines written from the connect onward.
            UICamera.Click(row.gameObject);
            // Right after the click the popup is still open with the row already hidden; the link
            // itself only shows up after the next frame.
            Assert.True(Ui(eUI.DeviceConnect).activeSelf);
            Assert.False(row.gameObject.activeSelf);
            StandIn.Frame();
            Assert.Equal("SC4PRO_7", VSEBLEManager.I.strConnectedDeviceName);
            Assert.False(Ui(eUI.DeviceConnect).activeSelf);
            // FindObjectsOfType with true also counts inactive objects, so this fails if
            // connecting left a second connect popup behind, hidden or not.
            Assert.Single(UnityEngine.Object.FindObjectsOfType<UIDeviceConnect>(true));
            Assert.DoesNotContain(StandIn.LogLines.Skip(logged), l => l.StartsWith("[Exception]"));
            // The icon does not change at once; 40 frames is the wait this test allows for it to
            // follow the new connection.
            StandIn.RunFrames(40);
            Assert.Equal("icoAvailable", icon.spriteName);

            // The device reports its battery level: the popup shows it, and closes itself after five seconds.
            Assert.True(VSEBLEManager.I.Device.SC4_Notify(SC4PROConstant.BATTERY_LEVEL_CHARACTERISTIC_UUID, new byte[] { 57 }));
            // The notification is handled in a frame, so the popup only shows after this step.
            StandIn.Frame();
            Assert.True(Ui(eUI.DeviceBattery).activeSelf);
            // The single byte 57 is shown as a percentage in the popup's message.
            Assert.Equal("Battery Level 57%", Ui(eUI.DeviceBattery).GetComponent<NewUIBattery>().lbMSG.text);
            // At 60 frames a second, five seconds would be 300 frames; 320 leaves a small margin
            // before the check that the popup has closed.
            StandIn.RunFrames(320);
            Assert.False(Ui(eUI.DeviceBattery).activeSelf);

            // The settings screen shows the connection; disconnect lists the device again and its row connects it.
            NewUIManager.I.ShowUI(eUI.DeviceSettings);
            // The settings component is kept so its label and rows can be checked again after the
            // disconnect.
            var settings = Ui(eUI.DeviceSettings).GetComponent<UIDeviceSettings>();
            Assert.Equal("SC4PRO_7", settings.lbConDeviceName.text);
            Click(eUI.DeviceSettings, "Disconnect");
            Assert.False(VSEBLEManager.I.IsConnected);
            StandIn.RunFrames(40);
            Assert.Equal("icoProblem", icon.spriteName);
            // deviceItem[1] is the settings list's second row, again SC4PRO_7; clicking Device1
            // below connects it within the click's single frame.
            Assert.True(settings.deviceItem[1].gameObject.activeSelf);
            Click(eUI.DeviceSettings, "Device1");
            Assert.True(VSEBLEManager.I.IsConnected);
            Assert.Equal("SC4PRO_7", settings.lbConDeviceName.text);
        });
    }

    /// <summary>
    /// Covers sign-in twice: without a subscription the shop opens and the mode menu stays hidden;
    /// with one, the mode menu opens.
    /// </summary>
    [Fact]
    public void SignInWithoutASubscriptionOpensTheShopAndWithOneOpensTheModeMenu()
    {
        // With SC4PRO_1 in range, the intro connects by itself, so a tap goes straight on to
        // sign-in.
        Home("SC4PRO_1", game =>
        {
            // The intro connected the device in range, so a tap goes on to sign-in.
            Assert.True(VSEBLEManager.I.IsConnected);
            Assert.False(Ui(eUI.DeviceConnect).activeSelf);
            Click(eUI.Intro, "Screen");
            Assert.True(Ui(eUI.Login).activeSelf);

            var login = Ui(eUI.Login).GetComponent<NewUILogin>();
            Click(eUI.Login, "LogIn");
            Assert.StartsWith(login.strShopURL + "account/login?login=", StandIn.OpenedUrls.Last());
            // Without a subscription the program then opens the shop's base URL, within a bound of
            // 300.
            Assert.True(StandIn.RunUntil(() => StandIn.OpenedUrls.Last() == login.strShopURL, 300));
            Assert.True(login.objLoginBtn.activeSelf);
            // 60 more frames confirm the mode menu does not open late.
            StandIn.RunFrames(60);
            Assert.False(Ui(eUI.ModeSelect).activeSelf);

            // The test's own call gives the customer a subscription.
            game.Server.Dispatch(new Request { Method = "POST", Host = "evsato.com", Path = "/__test/subscription", Body = Encoding.UTF8.GetBytes("{\"active\":true}") });
            // SDI is set to a fresh object so the next assert can show that a successful sign-in
            // clears it.
            UserDataModel.SDI = new UserDataModel.KioskShotDataInfo();
            Click(eUI.Login, "LogIn");
            Assert.True(StandIn.RunUntil(() => Ui(eUI.ModeSelect).activeSelf, 300));
            Assert.Null(UserDataModel.SDI);
            Assert.False(Ui(eUI.Login).activeSelf);
            // Each LogIn click reaches the server with its own login value, so two different
            // values are recorded.
            Assert.Equal(2, game.Server.Service<ShopService>().Logins.Distinct().Count());
        });
    }

    // The mode menu after sign-in, with the connected device's name.
    internal static void OpenModeMenu()
    {
        // Shows the menu and calls the menu's own SetActive(true), which fills the
        // connected-device label checked by callers. The frame lets the change settle.
        NewUIManager.I.ShowUI(eUI.ModeSelect, true);
        Ui(eUI.ModeSelect).GetComponent<NewUIModeSelect>().SetActive(true);
        StandIn.Frame();
    }

    /// <summary>
    /// The Pro button loads the range and stroke scenes, turns pro mode on, and saves the round as
    /// a driving-range game.
    /// </summary>
    [Fact]
    public void ModeButtonsStartTheirModesWithProModeAndTheLocaleUnits()
    {
        Home("SC4PRO_1", game =>
        {
            OpenModeMenu();
            var menu = Ui(eUI.ModeSelect).GetComponent<NewUIModeSelect>();
            Assert.Equal("SC4PRO_1", menu.ConDevice.text);

            Click(eUI.ModeSelect, "6.Pro");
            // The range scene may take a while to load, hence the bound of 600.
            Assert.True(StandIn.RunUntil(() => SceneManager.GetSceneByName("DrivingrangeNew").isLoaded, 600));
            Assert.True(SceneManager.GetSceneByName("2.Strokes").isLoaded);
            Assert.True(VSE_Setting.i.GetProModeOn());
            Assert.Equal(NewUIModeSelect.MODE.Pro, menu.mode);
            // RoundInfo.Load reads the saved round, so this checks what was stored as well as the
            // running state.
            Assert.Equal(Define.GameMode.DRIVINGRANGE, RoundInfo.Load().GameMode);
        });
    }

    // The driving range started from the mode menu, up to its first tee-up.
    internal static void StartRangeFromMenu()
    {
        // Shared by the in-game tests: menu, range button, then a wait until the range's state
        // machine first reaches READYTOSHOT.
        OpenModeMenu();
        Click(eUI.ModeSelect, "1.DrivingRange");
        // DrivingRange.i stays null until the range scene has loaded, so it is checked before its
        // state is read.
        Assert.True(StandIn.RunUntil(() => DrivingRange.i != null && DrivingRange.i._CurrentState == "READYTOSHOT", 900));
        // 60 more frames let the in-game bar finish appearing before tests click it.
        StandIn.RunFrames(60);
    }

    /// <summary>
    /// Under the Korean locale, the range takes its units from the saved settings and ignores the
    /// static left in UiOptionDR.
    /// </summary>
    [Fact]
    public void InKoreanTheRangeStartsInTheSavedUnits()
    {
        Home("SC4PRO_1", game =>
        {
            // Set before the range starts, so the unit setup reads the Korean locale.
            StandIn.SystemLanguage = SystemLanguage.Korean;
            try
            {
                // Saves length 0 (metres) and speed 1 (km/h). The static is then set to Yard on
                // purpose, so the assert below shows the range replaced it with the saved value.
                VSE_Setting.i.SetMeterYard(0);
                VSE_Setting.i.SetSpeed(1);
                UiOptionDR.Meter_Yard = UiOptionDR.MeterYard.Yard;
                OpenModeMenu();
                Click(eUI.ModeSelect, "1.DrivingRange");
                Assert.True(StandIn.RunUntil(() => SceneManager.GetSceneByName("2.Strokes").isLoaded, 300));
                Assert.Equal(UiOptionDR.MeterYard.Meter, UiOptionDR.Meter_Yard);
                // Speed setting 1 is shown as km/h.
                Assert.Equal("km/h", UtilUnit.GetSpeedUnit());
                // The length button at index 0 shows the selected sprite, so the option screen
                // reflects metres as well.
                Assert.Equal("btnLengthSelectL", Ui(eUI.DR_OptionSetting).transform.Find("Length/0").GetComponent<UIButton>().normalSprite);
                // No line naming InvokeChangeMode may be logged while the range starts under this
                // locale.
                Assert.DoesNotContain(StandIn.LogLines, l => l.Contains("InvokeChangeMode"));
            }
            finally
            {
                // Restored in finally, so later tests run under English whatever happens here.
                StandIn.SystemLanguage = SystemLanguage.English;
            }
        });
    }

    /// <summary>
    /// Goes through the in-game bar one button at a time: club, options, aim, mulligan, mode, exit,
    /// go-home, and the range pickers of two more modes.
    /// </summary>
    [Fact]
    public void InGameBarPicksTheClubSavesAndSendsTheUnitsAimsGoesHomeAndExits()
    {
        Home("SC4PRO_1", game =>
        {
            StartRangeFromMenu();
            // The message names the failed check in the test output.
            Assert.True(Ui(eUI.InGame).activeSelf, "ingame");
            Assert.False(Ui(eUI.ModeSelect).activeSelf);
            // The loading flag must be cleared once the range is playable, or the bar's clicks
            // would land during loading.
            Assert.False(NewUIManager.I.bIsLoading);

            // The bar's club and option buttons open these screens, after the game's GUI manager has hidden its score card.
            Click(eUI.InGame, "Club");
            Assert.True(Ui(eUI.DR_ClubSetting).activeSelf);
            // The I7 button sets the sensor's current club to Iron7.
            Click(eUI.DR_ClubSetting, "Clubs/I7");
            Assert.Equal(Define.ClubTypeZentetix.Iron7, HWSensor.Instance.nowClubType);
            // The club screen closes by itself; 40 frames is the wait allowed for that.
            StandIn.RunFrames(40);
            Assert.False(Ui(eUI.DR_ClubSetting).activeSelf);

            // Metres and m/s: saved, read under the old option screen's name too, and sent to the device as code 2.
            Click(eUI.InGame, "Option");
            Assert.True(Ui(eUI.DR_OptionSetting).activeSelf);
            // Index 0 under both Length and Speed selects metres and m/s; both are saved as 0.
            Click(eUI.DR_OptionSetting, "Length/0");
            Click(eUI.DR_OptionSetting, "Speed/0");
            Assert.Equal(0, VSE_Setting.i.vse_data.Meter_Yard);
            Assert.Equal(0, VSE_Setting.i.vse_data.Speed);
            Assert.Equal(UiOptionDR.MeterYard.Meter, UiOptionDR.Meter_Yard);
            Assert.Equal("m", UtilUnit.GetRangeUnit());
            // Read after both clicks, so the last packet carries the speed choice as well; its
            // first two bytes are 'S' and the device-setting command, and index 5 holds the unit
            // code.
            byte[] setting = VSEBLEManager.I.Device.Written.Last();
            Assert.Equal(new byte[] { (byte)'S', SC4PROConstant.BLECMD_DeviceSetting }, setting.Take(2));
            Assert.Equal(2, setting[5]);
            // km/h has no code: its setting goes without the unit flag and unit, the club part still sent.
            int sent = VSEBLEManager.I.Device.Written.Count;
            Click(eUI.DR_OptionSetting, "Speed/1");
            Assert.Equal(sent + 1, VSEBLEManager.I.Device.Written.Count);
            // Bytes 2 to 5 are the club flag followed by three zeros.
            Assert.Equal(new byte[] { SC4PROConstant.Setting_1_Flag_Club, 0, 0, 0 }, VSEBLEManager.I.Device.Written.Last().Skip(2).Take(4));
            Click(eUI.DR_OptionSetting, "OK");
            // OK closes the option screen.
            Assert.False(Ui(eUI.DR_OptionSetting).activeSelf);

            // The aim arrows move the aim point.
            var arrows = Ui(eUI.InGame).GetComponent<NewUIInGame>().rootArrowKeys;
            // Aiming shows the arrow keys under the bar's rootArrowKeys.
            Click(eUI.InGame, "Aiming");
            Assert.True(arrows.activeSelf);
            // The aim point is read before the arrow click, so any move is detected; only the
            // change is checked, not its direction.
            Vector3 aim = PlayerInfo.Instance.GetIPPosition(RoundInfo.Instance.NowPlayer);
            UICamera.Click(arrows.transform.Find("3").gameObject);
            StandIn.Frame();
            Assert.NotEqual(aim, PlayerInfo.Instance.GetIPPosition(RoundInfo.Instance.NowPlayer));

            // After a shot a mulligan takes it back: the range's player has the setup's first choice, three mulligans.
            DeviceShot(5, 3);
            // A counter above zero after the shot is what makes the mulligan below possible.
            Assert.True(Ball.MuligunCheckShotCount > 0);
            Click(eUI.InGame, "Mulligan");
            // The mulligan resets the counter and uses one of the player's three mulligans,
            // leaving 2.
            Assert.Equal(0, Ball.MuligunCheckShotCount);
            Assert.Equal(2, PlayerInfo.Instance.GetMulligan(RoundInfo.Instance.NowPlayer));
            // 120 frames let the taken-back shot settle before the mode menu opens.
            StandIn.RunFrames(120);

            // The mode button opens the mode menu over the game.
            Click(eUI.InGame, "Mode");
            // The menu knows it was opened over a running game.
            Assert.True(Ui(eUI.ModeSelect).activeSelf && NewUIModeSelect.I.isInGameOpen);

            // Exit goes back to the intro; go home unloads the game and opens the mode menu.
            NewUIManager.I.ShowUI(eUI.ExitPopup);
            // The exit popup's OK goes to the intro without quitting; the game scene stays loaded
            // for the go-home step.
            Click(eUI.ExitPopup, "OK");
            Assert.True(Ui(eUI.Intro).activeSelf);
            NewUIManager.I.ShowUI(eUI.GoHomePopup);
            Click(eUI.GoHomePopup, "OK");
            // Go-home unloads the stroke scene; it must be gone within a bound of 120.
            Assert.True(StandIn.RunUntil(() => !SceneManager.GetSceneByName("2.Strokes").isLoaded, 120));
            Assert.True(Ui(eUI.ModeSelect).activeSelf);

            // The green attack's distance picker, from the bar: 150 m aims at the range's 15th target.
            Click(eUI.ModeSelect, "2.GreenAttack");
            // GreenAttackRange.i is null until that mode's scene loads, so it is checked first.
            Assert.True(StandIn.RunUntil(() => GreenAttackRange.i != null && GreenAttackRange.i._CurrentState == "READYTOSHOT", 900));
            StandIn.RunFrames(60);
            Click(eUI.InGame, "AttackRange");
            Assert.True(Ui(eUI.GA_RangeSelect).activeSelf);
            // Targets are counted from zero in 10 m steps: 150 / 10 - 1 = 14.
            Click(eUI.GA_RangeSelect, "Ranges/150");
            Assert.Equal(14, GreenAttackRange.i.IndexRange);
            // The picker closes by itself after a choice.
            Assert.True(StandIn.RunUntil(() => !Ui(eUI.GA_RangeSelect).activeSelf, 60));

            // Field training's picker likewise (the menu takes a mode 2 s after the last): 220 m, its 22nd target.
            NewUIManager.I.ShowUI(eUI.GoHomePopup);
            Click(eUI.GoHomePopup, "OK");
            Assert.True(StandIn.RunUntil(() => !SceneManager.GetSceneByName("2.Strokes").isLoaded, 120));
            // These 120 frames cover the menu's wait between modes before the next button is
            // clicked.
            StandIn.RunFrames(120);
            Click(eUI.ModeSelect, "7.FieldTraining");
            Assert.True(StandIn.RunUntil(() => FieldTrainingRange.i != null && FieldTrainingRange.i._CurrentState == "READYTOSHOT", 900));
            StandIn.RunFrames(60);
            Click(eUI.InGame, "AttackRange");
            Assert.True(Ui(eUI.FT_RangeSelect).activeSelf);
            // Same counting as above: 220 / 10 - 1 = 21.
            Click(eUI.FT_RangeSelect, "Ranges/220");
            Assert.Equal(21, FieldTrainingRange.i.IndexRange);
            Assert.True(StandIn.RunUntil(() => !Ui(eUI.FT_RangeSelect).activeSelf, 60));
            // Opened again and closed by its OK: the minimap is back.
            Click(eUI.InGame, "AttackRange");
            // While the picker is open, the GUI manager hides the minimap.
            Assert.False(GUIManager.Instance.IsShow<UI_Minimap>());
            Click(eUI.FT_RangeSelect, "OK");
            Assert.False(Ui(eUI.FT_RangeSelect).activeSelf);
            // Closing with OK brings the minimap back.
            Assert.True(GUIManager.Instance.IsShow<UI_Minimap>());
        });
    }

    /// <summary>
    /// For a utility, an iron and a wood, the club screen sets the label and the sensor's club, and
    /// sends the club's value to the device.
    /// </summary>
    [Fact]
    public void TheClubScreenShowsAUtilityAndAnIronAndTellsTheDevice()
    {
        Home("SC4PRO_1", game =>
        {
            StartRangeFromMenu();
            foreach (var (button, club) in new[] { ("U4", Define.ClubTypeZentetix.Util4), ("I5", Define.ClubTypeZentetix.Iron5), ("W3", Define.ClubTypeZentetix.Wood3) })
            {
                // Packets are counted before each choice so the assert below can show that the
                // choice sent at least one.
                int sent = VSEBLEManager.I.Device.Written.Count;
                Click(eUI.InGame, "Club");
                Click(eUI.DR_ClubSetting, "Clubs/" + button);
                // The shot panel's club label shows the button's own text, such as "U4".
                Assert.Equal(button, UiShotInfo.i.lblClubName.text);
                Assert.Equal(club, HWSensor.Instance.nowClubType);
                byte[] setting = VSEBLEManager.I.Device.Written.Last();
                Assert.True(VSEBLEManager.I.Device.Written.Count > sent);
                // Byte 15 of the last packet holds the club as the numeric value of its enum.
                Assert.Equal((byte)club, setting[15]);
                // Waits for the club screen to close itself before the next round of the loop
                // clicks Club again.
                StandIn.RunFrames(40);
            }
        });
    }

    // A shot as the launch monitor sends it: at 10:mm on 12 March 2026 with the given club code, 60.25 m/s ball speed (or the
    // given one), 12.25 degrees up, 2.5 degrees left, 3000 rpm on an axis tilted 1.5 degrees, 40.5 m/s club speed.
    internal static void SendShot(int minute, int club, float speed = 60.25f)
    {
        // Shot returns whether the simulated device took the shot. The minute gives each shot its
        // own time, which is how the history test below tells two shots apart.
        Assert.True(Player.Commands.Shot(VSEBLEManager.I.Device, new DateTime(2026, 3, 12, 10, minute, 0), speed, 12.25f, -2.5f, 3000, 1.5f, club, 40.5f));
    }

    internal static void DeviceShot(int minute, int club)
    {
        // Unlike the typed session below, this sends the shot straight to the device object,
        // without going through the command parser.
        SendShot(minute, club);
        // MOVEBALL must come within a bound of 100, showing the game took the shot; the ball then
        // has up to 3000 to stop and return to READYTOSHOT.
        Assert.True(StandIn.RunUntil(() => Stroke.instance._CurrentState == "MOVEBALL", 100));
        Assert.True(StandIn.RunUntil(() => Stroke.instance._CurrentState == "READYTOSHOT", 3000));
        // 30 more frames let the shot panel and the history record the finished shot.
        StandIn.RunFrames(30);
    }

    [Fact]
    public void ShotHistoryListsTheSavedShotsNewestFirstInTheChosenUnits()
    {
        Home("SC4PRO_1", game =>
        {
            StartRangeFromMenu();
            // Metres and m/s are chosen first, so the history below shows "(m)" and speeds in m/s.
            NewUIManager.I.ShowUI(eUI.DR_OptionSetting);
            Click(eUI.DR_OptionSetting, "Length/0");
            Click(eUI.DR_OptionSetting, "Speed/0");
            Click(eUI.DR_OptionSetting, "OK");
            // Club codes 3 and 11 at minutes 5 and 7; the history below names them Wood5 and
            // Iron3.
            DeviceShot(5, 3);
            DeviceShot(7, 11);
            // Each shot's end went on to the shot upload (UserDataModel to VCHttp) without an exception.
            Assert.DoesNotContain(StandIn.LogLines, l => l.StartsWith("[Exception]"));

            Click(eUI.InGame, "Result");
            Assert.True(Ui(eUI.Result).activeSelf);
            StandIn.RunFrames(2);
            var result = Ui(eUI.Result).GetComponent<NewUIResult>();
            Assert.Equal("(m)", result.textTotalDist.text);
            // Rows are sorted by object name, which is the order the list lays them out; the later
            // 10:07 shot must come first.
            var rows = result.wrapContent.GetComponentsInChildren<ResultItem>().OrderBy(r => r.name).ToList();
            Assert.Equal(2, rows.Count);
            Assert.Equal(new[] { "03/12/2026 10:07:00", "03/12/2026 10:05:00" }, rows.Select(r => r.textShotDate.text));
            Assert.Equal(new[] { "Iron3", "Wood5" }, rows.Select(r => r.textClubType.text));
            // The total distance is shown with no decimals, matching the saved value.
            Assert.Equal(rows[0].data.fTotalDistance.ToString("0"), rows[0].textTotalDistance.text);
            // 60.25 m/s is shown with one decimal, as 60.3.
            Assert.Equal("60.3", rows[0].textBallSpeed.text);
            Assert.Equal("Driving Range", rows[0].textShotType.text);
        });
    }

    // A device shot without a club speed goes to the local history with a smash factor of 0 (not ball speed over 0).
    [Fact]
    public void ARangeShotWithoutAClubSpeedIsSavedWithASmashFactorOfZeroAndItsSideSpin()
    {
        Home("SC4PRO_1", game =>
        {
            StartRangeFromMenu();
            // Same shot as SendShot but with a club speed of 0, as the last argument.
            Assert.True(Player.Commands.Shot(VSEBLEManager.I.Device, new DateTime(2026, 3, 12, 10, 5, 0), 60.25f, 12.25f, -2.5f, 3000, 1.5f, 1, 0));
            // Here the state is read from DrivingRange.i instead of Stroke.instance.
            Assert.True(StandIn.RunUntil(() => DrivingRange.i._CurrentState == "MOVEBALL", 100));
            Assert.True(StandIn.RunUntil(() => DrivingRange.i._CurrentState == "READYTOSHOT", 3000));
            StandIn.Frame();
            // Single also checks that the local history holds exactly this one shot.
            SC4ProShotData saved = LocalShotDataManager.I.lSaveShotData.Single();
            Assert.Equal(0f, saved.fClubSpeed);
            Assert.Equal(0f, saved.fSmashFactor);
            // Side spin is spin times the sine of the axis tilt: 3000 × sin(1.5°) ≈ 78.5 rpm,
            // compared at zero decimal places.
            Assert.Equal(3000f * Mathf.Sin(1.5f * Mathf.Deg2Rad), saved.fSideSpin, 0);
        });
    }

    [Fact]
    public void ATypedSessionSignsInStartsTheRangeAndPlaysAShot()
    {
        Home("SC4PRO_1", game =>
        {
            SignInWithSubscription(game);
            // Each line goes through the command parser: a click by object path, a number of
            // frames, and a shot given as ball speed, launch angle, side angle, spin, spin axis,
            // club and club speed.
            foreach (string line in new[] { "click UI Root/ModeSelect/1.DrivingRange", "frames 900", "shot 60 12 -2 3000 1.5 1 40", "frames 1500" })
                Assert.True(Player.Commands.Run(line));
            Assert.Equal("READYTOSHOT", DrivingRange.i._CurrentState);
            // The typed values reach the BLE manager unchanged.
            Assert.Equal(new[] { 60f, 12f, -2f, 40f }, new[] { VSEBLEManager.I.fSpeed, VSEBLEManager.I.fShotAngle, VSEBLEManager.I.fSideAngle, VSEBLEManager.I.fClubSpeed });
            // In this session the panel shows distance in yards: the total in metres times
            // 1.09361, to one decimal.
            Assert.Equal((UiShotInfo.i.total * 1.09361f).ToString("0.0"), UiShotInfo.i.lblShotRange.text);
            // A 60 m/s drive with the club code typed above is expected to come down between 150
            // and 250.
            Assert.InRange(UiShotInfo.i.total, 150f, 250f);
        });
    }

    // The bounce turns a back-spun iron's spin against its run (physical_const.xml's CWV): it stops near where it lands.
    [Fact]
    public void AMidIronWithBackSpinStopsWithinAFewYardsOfItsCarry()
    {
        Home("SC4PRO_1", game =>
        {
            SignInWithSubscription(game);
            // 48 m/s, 19° up, straight, 6200 rpm of pure back spin, with club code 15 and a club
            // speed of 36.
            foreach (string line in new[] { "click UI Root/ModeSelect/1.DrivingRange", "frames 900", "shot 48 19 0 6200 0 15 36", "frames 1500" })
                Assert.True(Player.Commands.Run(line));
            Assert.InRange(UiShotInfo.i.carry, 120f, 150f);
            // Roll after landing, total minus carry, must stay within 4 either way.
            Assert.InRange(UiShotInfo.i.total - UiShotInfo.i.carry, -4f, 4f);
        });
    }

    // The shot panel hears the distance unit's change (not the speed unit's) and redraws the shot in it, both ways.
    [Fact]
    public void ADistanceUnitChangeRedrawsTheShotPanelAtOnce()
    {
        Home("SC4PRO_1", game =>
        {
            StartRangeFromMenu();
            // The shot's total and carry are saved once, then checked against each unit below.
            DeviceShot(5, 1);
            float total = UiShotInfo.i.total, carry = UiShotInfo.i.carry;
            // Length index 0 is metres with a factor of 1, and index 1 is yards with a factor of
            // 1.09361; for example a 200 m total shows as "200.0", then as "218.7".
            foreach (var (length, yards) in new[] { ("0", 1f), ("1", 1.09361f) })
            {
                Click(eUI.InGame, "Option");
                Click(eUI.DR_OptionSetting, "Length/" + length);
                Click(eUI.DR_OptionSetting, "OK");
                Assert.Equal((total * yards).ToString("0.0"), UiShotInfo.i.lblShotRange.text);
                // Only the end of the carry label is checked: a space and then the value.
                Assert.EndsWith(" " + (carry * yards).ToString("0.0"), UiShotInfo.i.lblShotCarryRange.text);
            }
        });
    }

    [Fact]
    public void PowerOffUpdateRemovesTheUpdateFolderMarksTheCacheAndQuits()
    {
        Home("SC4PRO_1", game =>
        {
            // The update folder sits next to the data folder's parent, which is the game folder.
            string updateFolder = Application.dataPath + "/../VseSPA/";
            System.IO.Directory.CreateDirectory(updateFolder + "bin");
            // A file inside makes the later delete observable as a folder that is gone.
            System.IO.File.WriteAllText(updateFolder + "bin/setup.txt", "old");
            NewUIManager.I.ShowUI(eUI.ModeSelect, true);
            // The menu's LogOut button opens the power-off popup.
            Click(eUI.ModeSelect, "LogOut");
            Assert.True(Ui(eUI.PowerOffPopup).activeSelf);

            // "Update" asks first: cancel leaves everything as it was.
            Click(eUI.PowerOffPopup, "Update");
            // The confirm popup is a single shared instance, so the same reference serves both
            // tries below.
            var confirm = UiPopupOkCancel.i;
            Assert.True(confirm.gameObject.activeSelf);
            // Cancel must leave the folder in place and not ask to quit.
            UICamera.Click(confirm._2CancelButton.gameObject);
            Assert.True(System.IO.Directory.Exists(updateFolder));
            Assert.False(StandIn.QuitRequested);

            Click(eUI.PowerOffPopup, "Update");
            UICamera.Click(confirm._2OkButton.gameObject);
            // OK deletes the update folder and writes "reset" to reset.txt in the cache before
            // asking to quit.
            Assert.False(System.IO.Directory.Exists(updateFolder));
            Assert.Equal("reset", System.IO.File.ReadAllText(System.IO.Path.Combine(game.CachePath, "reset.txt")));
            Assert.True(StandIn.QuitRequested);
        });
    }

    // A player slot's name typed in and left, as the name input takes it.
    static void TypeName(int slot, string name)
    {
        // Finds slot N's name input by its path under the multiplayer course screen and types the
        // name through the player's command helper.
        Player.Commands.Type(Ui(eUI.ModeSelectCourseMultiPlay).transform.Find("PlayerSetting/Player" + slot + "/NameInput").GetComponent<UIInput>(), name);
    }

    /// <summary>
    /// Covers the multiplayer course screen: default and guest names, paging with no course chosen,
    /// the hole choice, the unique-name check, and the saved round.
    /// </summary>
    [Fact]
    public void CourseRoundTakesItsCourseHolesAndPlayersWithUniqueNamesAndStarts()
    {
        Home("SC4PRO_1", game =>
        {
            OpenModeMenu();
            Click(eUI.ModeSelect, "4.Course");
            // The course screen opens after the menu button within a bound of 60 frames; the extra
            // frame lets its player list fill.
            Assert.True(StandIn.RunUntil(() => Ui(eUI.ModeSelectCourseMultiPlay).activeSelf, 60));
            StandIn.Frame();
            // The list is enumerated again at each assert, so later checks see its current
            // contents.
            var players = NewUIPlayerSettingVC.I.playerDataList;
            Assert.Equal(new[] { "Player 1" }, players.Select(p => p.userName));

            // The first player takes the name the next guest would get: the guest gets another.
            TypeName(1, "Player 2");
            // The guest is added from the second slot's AddGuest button.
            Click(eUI.ModeSelectCourseMultiPlay, "PlayerSetting/Player2/AddGuest");
            // Since the first player now holds "Player 2", the new guest is given "Player 1".
            Assert.Equal(new[] { "Player 2", "Player 1" }, players.Select(p => p.userName));

            // No course on the page shown: OK waits for one, and leaves no loading screen up.
            Click(eUI.ModeSelectCourseMultiPlay, "CCRight");
            Click(eUI.ModeSelectCourseMultiPlay, "OK");
            StandIn.RunFrames(60);
            // The OK click must not leave the loading flag set while it waits for a course.
            Assert.False(NewUIManager.I.bIsLoading);
            Click(eUI.ModeSelectCourseMultiPlay, "CCLeft");
            Click(eUI.ModeSelectCourseMultiPlay, "Page0/Wingedfoot");
            // A course on the first page, then the 2Holes choice.
            Click(eUI.ModeSelectCourseMultiPlay, "2Holes");

            // A name typed twice is refused.
            TypeName(2, "Player 2");
            Click(eUI.ModeSelectCourseMultiPlay, "OK");
            var round = Ui(eUI.ModeSelectCourseMultiPlay).GetComponent<NewUIModeSelectCourseMultiPlay>();
            // A second "Player 2" makes OK show the error popup instead of starting.
            Assert.True(round.goPopupError.activeSelf);
            Assert.Equal("Please ensure player names are unique.", round.textError.text);
            // The popup is dismissed before the name is corrected.
            Click(eUI.ModeSelectCourseMultiPlay, "PopupOK");
            TypeName(2, "Tom");
            Click(eUI.ModeSelectCourseMultiPlay, "OK");
            Assert.True(StandIn.RunUntil(() => SceneManager.GetSceneByName("2.Strokes").isLoaded, 300));
            RoundInfo round1 = RoundInfo.Load();
            Assert.Equal("Wingedfoot", round1.CCName);
            Assert.Equal(Define.GameMode.ROUNDING, round1.GameMode);
            Assert.Equal(2, round1.TheNumberOfPlayer);
            // On this screen the 2Holes choice gives a hole list of one entry, 2.
            Assert.Equal(2, GameDataModel.i.nowHoleList.Single());
            // Players keep their slot order: the renamed first player, then Tom.
            Assert.Equal(new[] { "Player 2", "Tom" }, GameDataModel.i.nowPlayerDataList.Select(p => p.userName));
        });
    }

    // A round from the course screen, go-home from its mode button, and a second round from the course screen, whose drive flies.
    [Fact]
    public void ASecondCourseRoundStartsAfterGoHome()
    {
        Home("SC4PRO_1", game =>
        {
            OpenModeMenu();
            // The same steps run twice; only the first round goes home afterwards.
            for (int round = 0; round < 2; round++)
            {
                Click(eUI.ModeSelect, "4.Course");
                Assert.True(StandIn.RunUntil(() => Ui(eUI.ModeSelectCourseMultiPlay).activeSelf, 60));
                Click(eUI.ModeSelectCourseMultiPlay, "Page0/Wingedfoot");
                Click(eUI.ModeSelectCourseMultiPlay, "1Holes");
                Click(eUI.ModeSelectCourseMultiPlay, "OK");
                // Stroke.instance is null until the round scene loads, so it is checked first.
                Assert.True(StandIn.RunUntil(() => Stroke.instance != null && Stroke.instance._CurrentState == "READYTOSHOT", 900));
                StandIn.RunFrames(60);
                if (round == 0)
                {
                    Click(eUI.InGame, "Mode");
                    // The go-home popup's OK is clicked right after the bar's Mode button.
                    Click(eUI.GoHomePopup, "OK");
                    Assert.True(StandIn.RunUntil(() => !SceneManager.GetSceneByName("2.Strokes").isLoaded, 120));
                    // The 120 frames cover the menu's wait between modes before the second round's
                    // click.
                    StandIn.RunFrames(120);
                }
            }
            DeviceShot(5, 1);
            // A club-1 drive in the second round must fly between 200 and 300, so the round
            // started after go-home plays normally.
            Assert.InRange(UiShotInfo.i.total, 200f, 300f);
        });
    }

    [Fact]
    public void OneCourseScreenTakesEighteenHolesAndItsOkStartsTheRound()
    {
        Home("SC4PRO_1", game =>
        {
            NewUIManager.I.ShowUI(eUI.ModeSelectCourse, true);
            // The course screen is shown directly, without the mode menu.
            Click(eUI.ModeSelectCourse, "1.Wingedfoot");
            Click(eUI.ModeSelectCourse, "2Holes");
            Click(eUI.ModeSelectCourse, "3Tee");
            Click(eUI.ModeSelectCourse, "OK");
            Assert.True(StandIn.RunUntil(() => SceneManager.GetSceneByName("2.Strokes").isLoaded, 300));
            Assert.Equal("Wingedfoot", RoundInfo.Load().CCName);
            // After 2Holes and 3Tee this screen's hole list is 1 through 18, all eighteen holes.
            Assert.Equal(Enumerable.Range(1, 18), GameDataModel.i.nowHoleList);
        });
    }

    // Sign-in with a subscription that the test's own call set, up to the mode menu.
    static void SignInWithSubscription(GameHost game)
    {
        // The server's test route marks the customer as subscribed before sign-in. This relies on
        // a connected device, since the intro tap only goes on to sign-in when one is connected.
        game.Server.Dispatch(new Request { Method = "POST", Host = "evsato.com", Path = "/__test/subscription", Body = Encoding.UTF8.GetBytes("{\"active\":true}") });
        Click(eUI.Intro, "Screen");
        Click(eUI.Login, "LogIn");
        // With the subscription, sign-in ends at the mode menu within a bound of 300.
        Assert.True(StandIn.RunUntil(() => Ui(eUI.ModeSelect).activeSelf, 300));
    }

    [Fact]
    public void FirmwareUpdateRunsTheUpdaterOnTheDeviceAndReportsItsEnd()
    {
        // SC4PRO_9 is the device the updater talks to; its name must come back after the update.
        Home("SC4PRO_9", game =>
        {
            var settings = Ui(eUI.DeviceSettings).GetComponent<UIDeviceSettings>();
            // Not signed in (as a new program): the firmware record is not asked for.
            GameInfo.UserToken = null;
            NewUIManager.I.ShowUI(eUI.DeviceSettings);
            Click(eUI.DeviceSettings, "Update");
            // bIsUpdating must clear within 60 frames even though the check failed.
            Assert.True(StandIn.RunUntil(() => !VSEFirmwareManager.I.bIsUpdating, 60));
            Assert.Equal("Firmware check failed : not signed in", settings.lbMSG.text);
            // OK dismisses the failure message before the real update.
            Click(eUI.DeviceSettings, "OK");

            // The updater program (part 003) runs beside the game, on a display of its own.
            string bin = Path.GetDirectoryName(Application.dataPath);
            // The path is built from the test's base folder and the name of its parent folder,
            // which picks the matching build of the updater.
            foreach (string file in Directory.GetFiles(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                "../../../../../BLEBackgroundUpdater/bin", new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Name, "net48"))))
                File.Copy(file, Path.Combine(bin, Path.GetFileName(file)), true);
            // Next(200, 900) picks a display from 200 to 899, so parallel runs are unlikely to use
            // the same number.
            int display = new System.Random().Next(200, 900);
            // A virtual X server with TCP listening turned off; stderr is redirected so its output
            // does not mix into the test's.
            using (var xvfb = Process.Start(new ProcessStartInfo("Xvfb", ":" + display + " -nolisten tcp") { UseShellExecute = false, RedirectStandardError = true }))
            {
                // The updater process inherits DISPLAY and so opens its window on this server.
                Environment.SetEnvironmentVariable("DISPLAY", ":" + display);
                try
                {
                    // Signing in first sets the token, so the firmware check can get its record
                    // this time.
                    SignInWithSubscription(game);
                    Click(eUI.ModeSelect, "DeviceSettings");
                    Assert.True(settings.gameObject.activeSelf);
                    Click(eUI.DeviceSettings, "Update");
                    // The updater runs in its own process, so the loop waits in wall-clock time,
                    // up to 90 s, stepping a frame every 20 ms.
                    var clock = Stopwatch.StartNew();
                    while (VSEFirmwareManager.I.bIsUpdating && clock.Elapsed.TotalSeconds < 90)
                    {
                        StandIn.Frame();
                        System.Threading.Thread.Sleep(20);
                    }
                }
                finally
                {
                    // The display variable is cleared and the server killed even if the update
                    // throws.
                    Environment.SetEnvironmentVariable("DISPLAY", null);
                    xvfb.Kill();
                }
            }
            Assert.Equal("Firmware update completed.", settings.lbMSG.text);
            // The firmware image was downloaded to the cache as exactly 8192 bytes.
            Assert.Equal(8192, new FileInfo(Application.temporaryCachePath + "/Firmware/app.bin").Length);
            // The link is made again a frame later.
            StandIn.Frame();
            // After the update the same device is connected again and named on the settings
            // screen.
            Assert.Equal("SC4PRO_9", VSEBLEManager.I.strConnectedDeviceName);
            Assert.Equal("SC4PRO_9", settings.lbConDeviceName.text);
        });
    }

    [Fact]
    public void TheUpdaterTypeIsReadAtStartFromTheFileAboveTheGameFolder()
    {
        // Installed by the updater: its folder holds VSE_Type.json and the game's folder, "Game".
        string updater = Path.Combine(Path.GetTempPath(), "updater_" + Guid.NewGuid().ToString("N"));
        // Builds an updater-style layout in a fresh temp folder: the game in "Game", with the type
        // file beside it.
        Directory.CreateDirectory(updater + "/Game");
        // The data folder is copied with cp -r in a separate process; WaitForExit makes sure the
        // copy is finished before the game starts.
        Process.Start("cp", "-r \"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Program_Data") + "\" \"" + updater + "/Game/\"").WaitForExit();
        // VSE_Type.json is placed in the updater folder, two levels above Program_Data.
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VSE_Type.json"), Path.Combine(updater, "VSE_Type.json"));
        GameFiles.Use(root =>
        {
            // Points the data path into the copy, so the program looks for the file from there.
            StandIn.DataPath = updater + "/Game/Program_Data";
            // The host is made here instead of through Home, and disposed when the block ends.
            using (var game = new GameHost())
            {
                StartHome(game, "");
                // The type read at start is the one in the copied file, "release".
                Assert.Equal("release", NewUIManager.I.vse_updater_type.type);
            }
        });
        // Deletes the temp layout with all its contents.
        Directory.Delete(updater, true);
    }
}
