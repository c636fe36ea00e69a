using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game select scene (006's GUIManager screens, old flow): game select, player setup, course choice and the
// round's start, clicked as a user does, from the Player's SelectGameScene builder.
[Collection("Engine")]
public class GameSelectTests
{
    // Inactive objects too, as a scene's reference to them.
    private static GameObject Find(string path)
    {
        return GameObject.Find("GUIManager").transform.Find(path)?.gameObject;
    }

    private static string Text(string path)
    {
        return Find(path).GetComponent<UILabel>().text;
    }

    // Clicks the object and lets the screens' slide animations end.
    private static void Click(string path)
    {
        GameObject go = Find(path);
        Assert.NotNull(go);
        UICamera.Click(go);
        StandIn.RunFrames(30);
    }

    private static void ChooseMode(int mode)
    {
        StandIn.RunFrames(30);
        Click("UI_SelectGameMode/Mode" + mode);
    }

    [Fact]
    public void TheModesAndTheirGamesComeFromGameModeXmlPageByPageAndAGameOpensThePlayerSetup()
    {
        using (var game = new GameHost(withServer: false))
        {
            game.Start("SelectGameScene");
            StandIn.RunFrames(30);
            Assert.Equal("ROUND", Text("UI_SelectGameMode/Mode0/normalItemTitleLabel"));
            Assert.Equal("GAMES", Text("UI_SelectGameMode/Mode2/normalItemTitleLabel"));
            // The closed mode says so and takes no click.
            Assert.True(Find("UI_SelectGameMode/Mode3/notOpenedYet").activeSelf);
            Click("UI_SelectGameMode/Mode3");
            Assert.True(GUIManager.Instance.IsShow<UI_SelectGameMode>());

            // Six open games (the seventh is closed): five on the page, the next-page button on.
            Click("UI_SelectGameMode/Mode2");
            Assert.False(GUIManager.Instance.IsShow<UI_SelectGameMode>());
            Assert.True(GUIManager.Instance.IsShow<UI_SelectGameType>());
            Assert.Equal("GAMES", Text("UI_SelectGameType/titleLabel"));
            Assert.Equal("Nearest to the Pin", Text("UI_SelectGameType/MoveBody/Game0/basicTitleLabel"));
            Assert.Equal("Approach Near", Text("UI_SelectGameType/MoveBody/Game4/basicTitleLabel"));
            Assert.True(Find("UI_SelectGameType/NextPage").activeSelf);
            Assert.False(Find("UI_SelectGameType/PrePage").activeSelf);

            // The pointer over a game opens its intro box.
            UICamera.Hover(Find("UI_SelectGameType/MoveBody/Game1"), true);
            Assert.True(Find("UI_SelectGameType/Intro1").activeSelf);
            Assert.Equal("Longest drive of five", Text("UI_SelectGameType/Intro1/Text"));
            UICamera.Hover(Find("UI_SelectGameType/MoveBody/Game1"), false);
            Assert.False(Find("UI_SelectGameType/Intro1").activeSelf);

            Click("UI_SelectGameType/NextPage");
            Assert.Equal("Long Drive", Text("UI_SelectGameType/MoveBody/Game0/basicTitleLabel"));
            Assert.Equal("Approach Stroke", Text("UI_SelectGameType/MoveBody/Game4/basicTitleLabel"));
            Assert.False(Find("UI_SelectGameType/NextPage").activeSelf);
            Assert.True(Find("UI_SelectGameType/PrePage").activeSelf);

            // A party game opens the player setup.
            Click("UI_SelectGameType/MoveBody/Game0");
            Assert.Equal(Define.GameMode.LongDrive, SelectGameScene.Instance.nowSelectedGameModData.gameMode);
            Assert.False(GUIManager.Instance.IsShow<UI_SelectGameType>());
            Assert.True(GUIManager.Instance.IsShow<UI_PlayerSetting>());
        }
    }

    [Fact]
    public void GuestsAndAMemberAreSetUpAndTheMembersMulliganChargeIsRefusedAsUnpaid()
    {
        using (var game = new GameHost())
        {
            OnlineRecordTests.RegisterUser(game, "kim", "pw1", new JObject { ["mulligan"] = 2, ["concedeDistance"] = 1.0, ["teeHeight"] = 1,
                ["teePosition"] = 2, ["playerLevel"] = 3 });
            game.Start("SelectGameScene");
            ChooseMode(0);
            Assert.True(GUIManager.Instance.IsShow<UI_PlayerSetting>());
            var players = SelectGameScene.Instance.nowPlayerDataList;

            // Two guests; the first gets a random name from the name lists and its six values chosen from the lists.
            Click("UI_PlayerSetting/Player0/AddPanel/AddGuestBtn");
            Click("UI_PlayerSetting/Player1/AddPanel/AddGuestBtn");
            Assert.Equal(new[] { "Player 1", "Player 2" }, players.Select(p => p.userName));
            Assert.True(Find("UI_PlayerSetting/Player2/AddPanel").activeSelf);
            Click("UI_PlayerSetting/Player0/PlayerPanel/RandomNameBtn");
            string[] name = players[0].userName.Split(' ');
            Assert.Contains(name[0], SelectGameScene.Instance.abjNameList);
            Assert.Contains(name[1], SelectGameScene.Instance.nouNameList);
            foreach (var choice in new[] { new[] { "Level", "Amateur" }, new[] { "TeePos", "Champion" }, new[] { "TeeHeight", "40 mm" },
                new[] { "Mulligan", "2" }, new[] { "Concede", "1.5 m" }, new[] { "PuttingLv", "Hard" } })
            {
                Click("UI_PlayerSetting/Player0/PlayerPanel/" + choice[0] + "Btn");
                var item = Find("UI_PlayerSetting/Player0/PlayerPanel/" + choice[0] + "Scroll/grid").GetComponentsInChildren<UI_CustomScrollItem>()
                    .Single(i => i.GetComponentInChildren<UILabel>().text == choice[1]);
                UICamera.Click(item.gameObject);
                Assert.Equal(choice[1], Text("UI_PlayerSetting/Player0/" + char.ToLower(choice[0][0]) + choice[0].Substring(1) + "Label"));
            }
            var first = players[0];
            Assert.Equal(new[] { 1, (int)Define.RuleType.FourBall, 40, 1, 3, 3 },
                new[] { first.level, first.teePos, first.teeHeight, first.baseMulligan, first.concede, first.puttingLv });

            // The first guest is removed; the second moves up.
            Click("UI_PlayerSetting/Player0/PlayerPanel/DeleteBtn");
            Assert.Equal(new[] { "Player 2" }, players.Select(p => p.userName));
            Assert.Equal("Player 2", Text("UI_PlayerSetting/Player0/userNameLabel"));

            // A member signs in with the ID and password typed in the login window and is added from the login callback; a
            // wrong password adds nobody.
            Click("UI_PlayerSetting/Player1/AddPanel/LoginBtn");
            Player.Commands.Type(Find("UI_PlayerSetting/UI_PlayerLogin/lbl_ID").GetComponent<UIInput>(), "kim");
            Player.Commands.Type(Find("UI_PlayerSetting/UI_PlayerLogin/input_Password").GetComponent<UIInput>(), "pw2");
            Click("UI_PlayerSetting/UI_PlayerLogin/LoginBtn");
            Assert.True(StandIn.RunUntil(() => game.Logged("status = 401"), 60));
            Assert.Single(players);
            Player.Commands.Type(Find("UI_PlayerSetting/UI_PlayerLogin/input_Password").GetComponent<UIInput>(), "pw1");
            Click("UI_PlayerSetting/UI_PlayerLogin/LoginBtn");
            Assert.True(StandIn.RunUntil(() => players.Count == 2, 60));
            Assert.False(players[1].bGuest);
            Assert.Equal("kim", players[1].id);
            Assert.Equal("Kim", Text("UI_PlayerSetting/Player1/userNameLabel"));
            Assert.False(Find("UI_PlayerSetting/UI_PlayerLogin").activeSelf);

            // A mulligan the member uses is charged to them; no balance was bought, so the service refuses it.
            var charge = (System.Action<int>)typeof(GameSystem).GetField("MulliganCountDecreaseCB", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(Singleton<GameSystem>.Instance);
            charge(0);
            charge(1);
            Assert.True(StandIn.RunUntil(() => game.Server.ShotService.Payments.Count == 1, 60));
            JObject payment = game.Server.ShotService.Payments[0];
            Assert.Equal("kim", (string)payment["userId"]);
            Assert.Equal((int)PAYMENT_TYPE.MULLIGAN, (int)payment["paymentType"]);
            Assert.True(StandIn.RunUntil(() => game.Logged("status = 402"), 60));
        }
    }

    [Fact]
    public void TheChosenCourseStartsTheChosenGameForThePlayersSetUp()
    {
        GameModeTests.InGameFolder(game =>
        {
            game.Start();
            Assert.True(StandIn.RunUntil(() => SceneManager.GetActiveScene().name == "1.ChooseMode", 900));
            SceneManager.LoadScene("SelectGameScene");
            // The practice mode's one game is played alone: no player setup, the course choice at once.
            ChooseMode(1);
            Assert.True(GUIManager.Instance.IsShow<UI_CCSetting>());
            var items = Enumerable.Range(0, 4).Select(i => Find("UI_CCSetting/Course" + i)).ToList();
            Assert.Equal(2, items.Count(i => i.activeSelf));
            GameObject winged = items.Single(i => i.activeSelf && i.transform.Find("ccNameLabel").GetComponent<UILabel>().text == "Winged Foot");
            GameObject range = items.Single(i => i.activeSelf && i.transform.Find("ccNameLabel").GetComponent<UILabel>().text == "Driving Range");
            Assert.Equal("18 Holes", winged.transform.Find("holeCountLabel").GetComponent<UILabel>().text);
            Assert.Equal("menu_cc_item_type_forest", winged.transform.Find("ccTypeIcon").GetComponent<UISprite>().spriteName);
            Assert.Equal("menu_cc_country_USA", winged.transform.Find("countryIcon").GetComponent<UISprite>().spriteName);
            // Level 3 of 10: one full star, one half.
            Assert.Equal(new[] { "full", "half", "empty", "empty", "empty" },
                winged.transform.Find("Level").GetComponentsInChildren<UISprite>().Select(s => s.spriteName.Substring(18)));

            UICamera.Click(range);
            Assert.Equal("menu_cc_item_back_on", range.transform.Find("background").GetComponent<UISprite>().spriteName);
            Assert.Equal("menu_cc_item_back", winged.transform.Find("background").GetComponent<UISprite>().spriteName);
            Click("UI_CCSetting/StartBtn");
            Assert.True(StandIn.RunUntil(() => DrivingRange.i != null && DrivingRange.i._CurrentState == "READYTOSHOT", 600));
            Assert.Equal("DrivingrangeNew", RoundInfo.Instance.CCName);
            Assert.Equal(Define.GameMode.DRIVINGRANGE, RoundInfo.Instance.GameMode);
            Assert.Equal("Player 1", PlayerInfo.Instance.GetAlias(1));
        });
    }

    [Fact]
    public void ShiftF2OpensTheAdminLoginAWrongPasswordIsWarnedAndTheRightOneReloadsTheGameAndItsCourse()
    {
        GameModeTests.InGameFolder(game =>
        {
            game.Start();
            Assert.True(StandIn.RunUntil(() => SceneManager.GetActiveScene().name == "1.ChooseMode", 900));
            // The last game, as the round file keeps it: the driving range.
            string round = Application.dataPath + "/../XML/RoundInfo.xml";
            System.IO.File.WriteAllText(round, System.IO.File.ReadAllText(round).Replace("Wingedfoot", "DrivingrangeNew").Replace("<GameMode>1<", "<GameMode>2<"));
            SceneManager.LoadScene("3.GUI");
            StandIn.RunFrames(5);
            Assert.False(GUIManager.Instance.IsShow<AdminLogin>());
            StandIn.PressKey(KeyCode.LeftShift);
            StandIn.PressKey(KeyCode.F2);
            StandIn.RunFrames(2);
            StandIn.ReleaseKey(KeyCode.F2);
            StandIn.ReleaseKey(KeyCode.LeftShift);
            Assert.True(GUIManager.Instance.IsShow<AdminLogin>());

            Find("AdminLogin/input_Password").GetComponent<UIInput>().value = "admin";
            Click("AdminLogin/OkBtn");
            Assert.Equal("잘못된 비밀번호입니다.", Text("Warning"));
            Assert.True(GUIManager.Instance.IsShow<AdminLogin>());
            Assert.Null(SceneManager.GetSceneByName("2.Strokes").name);

            Find("AdminLogin/input_Password").GetComponent<UIInput>().value = "ADMIN_PASSWORD_PLACEHOLDER";
            UICamera.Click(Find("AdminLogin/OkBtn"));
            Assert.True(StandIn.RunUntil(() => DrivingRange.i != null && DrivingRange.i._CurrentState == "READYTOSHOT", 600));
            Assert.True(SceneManager.GetSceneByName("DrivingrangeNew").isLoaded);
            Assert.False(SceneManager.GetSceneByName("3.GUI").isLoaded);
        });
    }

    // The Player's start with the launch monitor in range, which the home program connects, and a home game (the range,
    // started from the home menu) quit from its menu: the game's end loads the GUI scene alone, with the game select.
    private static void EndHomeGame(GameHost game)
    {
        HomeProgramTests.StartHome(game, "SC4PRO_1");
        System.Environment.SetEnvironmentVariable("SC4_BLE_DEVICES", null);
        Assert.True(VSEBLEManager.I.IsConnected);
        HomeProgramTests.StartRangeFromMenu();
        Menu<UI_Menu>("OnFinishRoundBtn");
        UICamera.Click(GUIManager.Instance.GetUI<UI_Common_Popup>().transform.Find("OkBtn").gameObject);
        Assert.True(StandIn.RunUntil(() => SceneManager.GetActiveScene().name == "3.GUI" && Stroke.instance == null, 600));
    }

    // A game (the mode's only one, or the named one of its game page) of Wingedfoot for the guests (two; none in the
    // practice mode, which is played alone), started from the game select after a home game, up to the first tee-up and the
    // in-game screens.
    internal static Stroke StartGame(GameHost game, int mode, string gameItem = null, System.Action setUp = null, string course = "Winged Foot", int guests = 2)
    {
        EndHomeGame(game);
        ChooseMode(mode);
        if (gameItem != null)
            Click("UI_SelectGameType/MoveBody/" + gameItem);
        for (int i = 0; i < guests; i++)
            Click("UI_PlayerSetting/Player" + i + "/AddPanel/AddGuestBtn");
        setUp?.Invoke();
        if (guests > 0)
            Click("UI_PlayerSetting/NextBtn");
        UICamera.Click(Enumerable.Range(0, 4).Select(i => Find("UI_CCSetting/Course" + i))
            .Single(i => i.activeSelf && i.transform.Find("ccNameLabel").GetComponent<UILabel>().text == course));
        UICamera.Click(Find("UI_CCSetting/StartBtn"));
        Assert.True(StandIn.RunUntil(() => Stroke.instance != null && Stroke.instance._CurrentState == "READYTOSHOT", 900));
        // The in-game screens come up half a second after the start.
        StandIn.RunFrames(60);
        return Stroke.instance;
    }

    // A round, the first player with two mulligans.
    private static Stroke StartRound(GameHost game)
    {
        Stroke round = StartGame(game, 0, null, () =>
        {
            Click("UI_PlayerSetting/Player0/PlayerPanel/MulliganBtn");
            UICamera.Click(Find("UI_PlayerSetting/Player0/PlayerPanel/MulliganScroll/grid").GetComponentsInChildren<UI_CustomScrollItem>()
                .Single(i => i.GetComponentInChildren<UILabel>().text == "2").gameObject);
        });
        Assert.IsType<RoundingManager>(round);
        return round;
    }

    // The mode's menu opened by a button of the game scene (its menu button), and a choice on it clicked.
    private static void Menu<T>(string choice, string menuButton = "MenuBtn") where T : UI_Menu
    {
        UICamera.Click(GUIManager.Instance.transform.Find(menuButton).gameObject);
        Assert.True(GUIManager.Instance.IsShow<T>());
        UICamera.Click(GUIManager.Instance.GetUI<T>().transform.Find(choice).gameObject);
    }

    // A device shot (its six parts as the launch monitor notifies them: the ball's speed in m/s, launch angle and direction in
    // degrees, 47 m/s club speed, 2700 rpm of back spin) when the mode is ready; the frames run until the
    // ball has stopped and the mode is ready for the next shot (or the game has ended).
    internal static void PlayShot(Stroke mode, float speed = 70, float angle = 12, int club = 1, float side = 0)
    {
        Assert.True(StandIn.RunUntil(() => mode._CurrentState == "READYTOSHOT", 600));
        // (the state's start runs in the next frame)
        StandIn.Frame();
        Assert.True(Player.Commands.Shot(VSEBLEManager.I.Device, new System.DateTime(2026, 3, 12, 10, 0, 0), speed, angle, side, 2700, 0, club, 47));
        Assert.True(StandIn.RunUntil(() => mode._CurrentState == "MOVEBALL", 100));
        Assert.True(StandIn.RunUntil(() => mode._CurrentState == "READYTOSHOT" || mode._CurrentState == "ENDING", 3000), mode._CurrentState);
    }

    // A menu choice confirmed, up to the next tee-up.
    private static void Choose(Stroke round, string choice)
    {
        Menu<UI_Menu>(choice);
        UICamera.Click(GUIManager.Instance.GetUI<UI_Common_Popup>().transform.Find("OkBtn").gameObject);
        Assert.False(GUIManager.Instance.IsShow<UI_Common_Popup>());
        StandIn.RunFrames(5);
        Assert.True(StandIn.RunUntil(() => round._CurrentState == "READYTOSHOT", 600));
        StandIn.RunFrames(2);
    }

    [Fact]
    public void ARoundPlayedWithDeviceShotsShowsThePlayerListAndItsMenuUsesAMulliganThroughTheGameSystem()
    {
        GameModeTests.InGameFolder(game =>
        {
            Stroke round = StartRound(game);
            Assert.Equal(1, RoundInfo.Instance.NowPlayer);

            // The player list: a row per player, the one to play selected, with the hole's length to go.
            GameObject list = GUIManager.Instance.GetUI<UI_PlayerInfo>().gameObject;
            Assert.True(list.activeSelf);
            string RowLabel(int player, string label) => list.transform.Find("Player" + player + "/" + label).GetComponent<UILabel>().text;
            Assert.Equal("Player 1", RowLabel(1, "selectedPlayerName"));
            Assert.Equal("Player 2", RowLabel(2, "unselectedPlayerName"));
            Assert.Equal("x2", RowLabel(1, "selectedMuligunCoung"));
            string teeToCup = RowLabel(1, "selectedDistanceHole");
            // The minimap shows the hole's info box at its pin.
            Transform map = GUIManager.Instance.GetUI<UI_Minimap>().transform;
            Assert.True(map.gameObject.activeSelf);
            Assert.Equal(map.Find("holePointer").localPosition.ToString(), map.Find("holeInfoBody").localPosition.ToString());

            PlayShot(round);
            StandIn.RunFrames(2);
            // Player 2, farther from the cup, plays next; player 1's row shows the distance left.
            Assert.Equal(2, RoundInfo.Instance.NowPlayer);
            Assert.Equal("Player 2", RowLabel(2, "selectedPlayerName"));
            Assert.NotEqual(teeToCup, RowLabel(1, "unselectedDistanceHole"));
            Assert.Equal(teeToCup, RowLabel(2, "selectedDistanceHole"));

            // The menu's mulligan, confirmed, takes player 1's shot back.
            Choose(round, "OnMuliganBtn");
            Assert.Equal(1, PlayerInfo.Instance.GetMulligan(1));
            Assert.Equal(0, PlayerInfo.Instance.GetTheNumberOfShot(1));
            Assert.Equal(1, RoundInfo.Instance.NowPlayer);
            Assert.Equal("x1", RowLabel(1, "selectedMuligunCoung"));
            Assert.Equal(teeToCup, RowLabel(1, "selectedDistanceHole"));

            // Skipping the hole goes on to the second.
            Choose(round, "OnSkipHoleBtn");
            Assert.Equal(2, RoundInfo.Instance.CurrentHole);
            Assert.EndsWith(" 2", list.GetComponent<UI_PlayerInfo>().lblHoleNumber.text);

            // Quitting ends the game: the GUI scene comes back with the game select.
            Menu<UI_Menu>("OnFinishRoundBtn");
            UICamera.Click(GUIManager.Instance.GetUI<UI_Common_Popup>().transform.Find("OkBtn").gameObject);
            Assert.True(StandIn.RunUntil(() => SceneManager.GetActiveScene().name == "3.GUI" && Stroke.instance == null, 600));
            StandIn.RunFrames(30);
            Assert.True(GUIManager.Instance.IsShow<UI_SelectGameMode>());
        });
    }

    // The spoken calls start the host's speech program (its stand-in logs each call): the command line names the voice's
    // language, the text comes in TTS_TEXT.
    [Fact]
    public void TheRoundsSpokenCallsStartTheSpeechProgramWithTheTextAndTheVoicesLanguage()
    {
        string log = System.IO.Path.GetTempFileName();
        System.Environment.SetEnvironmentVariable("STANDIN_SPEECH_LOG", log);
        try
        {
            GameModeTests.InGameFolder(game =>
            {
                string[] Said(int count)
                {
                    Assert.True(StandIn.RunUntil(() => System.IO.File.ReadAllLines(log).Length >= count, 300));
                    return System.IO.File.ReadAllLines(log);
                }
                string Command(string lang) => " | -Command Add-Type -AssemblyName System.Speech; $synth = New-Object System.Speech.Synthesis.SpeechSynthesizer; "
                    + "$synth.SelectVoiceByHints([System.Speech.Synthesis.VoiceGender]::Neutral, [System.Speech.Synthesis.VoiceAge]::NotSet, 0, "
                    + "[System.Globalization.CultureInfo]::GetCultureInfo('" + lang + "')); $synth.Speak($env:TTS_TEXT)";
                Stroke round = StartGame(game, 0);
                Assert.Equal("[powershell] TTS_TEXT=Player 1 Tee off" + Command("en-US"), Said(1)[0]);
                // A drive down the fairway, past 180 yd, is a nice shot (SoundManager); then the next player is called.
                PlayShot(round);
                Assert.Equal(Define.GroundAttributes.fairway, Ball.Instance.GetGroundAttribute(Ball.Instance.Position));
                Assert.Equal(new[] { "Nice Shot", "Player 2 Tee off" }, Said(3).Skip(1).Select(l => l.Substring(22, l.IndexOf(" | ") - 22)));
                // A call in Korean, and the plain call, always in US English.
                round.PlayAutoTTS("Korean", 2);
                Assert.EndsWith(Command("ko-KR"), Said(4)[3]);
                round.PlayTTS("Plain", 3);
                Assert.Equal("[powershell] TTS_TEXT=Plain" + Command("en-US"), Said(5)[4]);
            });
        }
        finally
        {
            System.Environment.SetEnvironmentVariable("STANDIN_SPEECH_LOG", null);
            System.IO.File.Delete(log);
        }
    }

    [Fact]
    public void TheMenusScorecardShowsTheHolesPlayedWithTheirMarksAndTheTotalsAgainstPar()
    {
        GameModeTests.InGameFolder(game =>
        {
            Stroke round = StartRound(game);
            // Hole 1 skipped: both players are scored double par, 8 on its par 4.
            Choose(round, "OnSkipHoleBtn");
            Menu<UI_Menu>("OnScoreBtn");
            var card = GUIManager.Instance.GetUI<UI_Game_ScoreCard18_Popup>();
            Assert.True(card.IsShow());
            string Label(string path) => card.transform.Find(path).GetComponent<UILabel>().text;
            Assert.Equal(new[] { "1", "4", "18", "5", "72" }, new[] { Label("Hole1"), Label("Par1"), Label("Hole18"), Label("Par18"), Label("parTotalLabel") });
            foreach (int player in new[] { 1, 2 })
            {
                Assert.Equal("Player " + player, Label("Player" + player + "/playerNameLabel"));
                Assert.Equal("8", Label("Player" + player + "/Hole1/scoreLabel"));
                Assert.Equal("mark_d-bogey", card.transform.Find("Player" + player + "/Hole1/scoreIcon").GetComponent<UISprite>().spriteName);
                // The hole being played shows a dash in the popup.
                Assert.Equal("-", Label("Player" + player + "/Hole2/scoreLabel"));
                Assert.Equal("8(+4)", Label("Player" + player + "/totalScoreLabel"));
            }
            Assert.False(card.transform.Find("Player3").gameObject.activeSelf);
            UICamera.Click(card.transform.Find("CloseBtn").gameObject);
            Assert.False(card.IsShow());
        });
    }

    // A one-player round on the one hole of the range map: the menu's scorecard is the six-hole one; played with short
    // shots, the hole ends a shot before double par and the round with its final scorecard, whose end data goes to the kiosk
    // link (a guest's is not sent).
    [Fact]
    public void AShortRoundShowsTheSixHoleScorecardAndIsPlayedToItsFinalScorecard()
    {
        GameModeTests.InGameFolder(game =>
        {
            Stroke round = StartGame(game, 0, course: "Driving Range", guests: 1);
            Assert.IsType<RoundingManager>(round);
            Menu<UI_Menu>("OnScoreBtn");
            var card = GUIManager.Instance.GetUI<UI_Game_ScoreCard6_Popup>();
            Assert.True(card.IsShow());
            Assert.False(GUIManager.Instance.IsShow<UI_Game_ScoreCard18_Popup>());
            string Label(string path) => card.transform.Find(path).GetComponent<UILabel>().text;
            Assert.Equal(new[] { "1", "4", "", "", "4" }, new[] { Label("Hole1"), Label("Par1"), Label("Hole2"), Label("Par6"), Label("parTotalLabel") });
            Assert.Equal("-", Label("Player1/Hole1/scoreLabel"));
            UICamera.Click(card.transform.Find("CloseBtn").gameObject);

            for (int shot = 1; shot < 7; shot++)
                PlayShot(round, 8, 10);
            Assert.Equal("READYTOSHOT", round._CurrentState);
            PlayShot(round, 8, 10);
            Assert.Equal("ENDING", round._CurrentState);
            Assert.True(StandIn.RunUntil(() => GUIManager.Instance.IsShow<UI_Game_ScoreCard18_View_VC>(), 300));
            Assert.Equal(8, PlayerInfo.Instance.GetScore(1, 1));
            Assert.True(game.Logged("return... VCHttpShot::ReqCourseEndData()"));
            Assert.DoesNotContain(StandIn.LogLines, l => l.StartsWith("[Exception]") && l.Contains("UserDataModel"));
        });
    }

    // Each bottom bar names the lie in its own vocabulary; a ground the ball lies on reads the same in all three.
    [Fact]
    public void TheBottomBarsNameTheBallsLieAlike()
    {
        GameModeTests.InGameFolder(game =>
        {
            // The game scene's bars (closed), in a range started from the home menu, whose ground gives way to the test's.
            HomeProgramTests.StartHome(game, "");
            HomeProgramTests.StartRangeFromMenu();
            Object.DestroyImmediate(GameObject.Find("Terrain"));
            var bars = new UI_Bottom[] { GUIManager.Instance.GetUI<UI_Basic_Bottom>(), GUIManager.Instance.GetUI<UI_Round_Bottom>(), GUIManager.Instance.GetUI<UI_Short_Bottom>() };
            Ball ball = Ball.Instance;
            // The course's area under the ground (in bounds).
            var area = new GameObject("Inbound_1") { layer = LayerMask.NameToLayer("Inbound") };
            area.transform.position = new Vector3(0f, -2f, 0f);
            area.AddComponent<BoxCollider>().size = new Vector3(50f, 0.2f, 50f);
            GameObject terrain = null;
            foreach (var lie in new[] { new[] { "FWY_grass", "Fairway" }, new[] { "GRN_grass", "Green" }, new[] { "TBA_grass", "Tee" },
                new[] { "BNK_sand", "Bunker" }, new[] { "RGH_grass", "Light Rough" }, new[] { "HRG_grass", "Rough" },
                new[] { "FRG_grass", "Other" }, new[] { "rock_wall", "Obstacle" } })
            {
                Object.DestroyImmediate(terrain);
                var data = new TerrainData { heightmapResolution = 33, size = new Vector3(100f, 10f, 100f) };
                data.SetHeights(0, 0, new float[33, 33]);
                data.terrainLayers = new[] { new TerrainLayer { diffuseTexture = new Texture2D(1, 1) { name = lie[0] } } };
                terrain = new GameObject("Terrain");
                terrain.transform.position = new Vector3(-50f, 0f, -50f);
                terrain.AddComponent<Terrain>().terrainData = data;
                terrain.AddComponent<TerrainCollider>();
                ball.Position = new Vector3(0f, ball.BallRadius, 0f);
                foreach (var bar in bars)
                {
                    bar.GetType().GetMethod("UpdateFieldUI", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(bar, null);
                    Assert.Equal(lie[1], bar.transform.Find("fieldStateLabel").GetComponent<UILabel>().text);
                }
            }
        });
    }

    // A contest's scorecard opened by its menu's score button, the menu opened by the given button.
    private static T OpenCard<TMenu, T>(string menuButton = "MenuBtn") where TMenu : UI_Menu where T : ScoreCard
    {
        StandIn.RunFrames(2);
        Menu<TMenu>("OnScoreBtn", menuButton);
        var card = GUIManager.Instance.GetUI<T>();
        Assert.True(card.IsShow());
        return card;
    }

    [Fact]
    public void TheNearestPinScorecardShowsEachPlayersNearestShotAndRank()
    {
        GameModeTests.InGameFolder(game =>
        {
            Stroke round = StartGame(game, 2, "Game0");
            Assert.IsType<NearPinManager>(round);
            // Three shots of the four of the first hole, farther from the pin first.
            PlayShot(round, 30, 30, 5);
            PlayShot(round);
            PlayShot(round, 40, 20, 5);
            var card = OpenCard<UI_ShortGame_Menu, UI_ScoreCard_NearPin>();
            var score = (NearPinScore)ScoreData.Instance;
            string Label(string path) => card.transform.Find(path).GetComponent<UILabel>().text;
            foreach (int player in new[] { 1, 2 })
            {
                string nearest = EnvironInfo.Instance.GetConvertedDistanceStr(score.GetDistance(player, 0));
                Assert.Equal("Player " + player, Label("itemList" + player + "/playerName"));
                Assert.Equal(nearest, Label("itemList" + player + "/distance1"));
                Assert.Equal(nearest, Label("itemList" + player + "/finalDis"));
                Assert.Equal("", Label("itemList" + player + "/distance2"));
                Assert.Equal("popup_score_rank" + score.GetRank(player), card.transform.Find("itemList" + player + "/rankIcon").GetComponent<UISprite>().spriteName);
            }
            Assert.NotEqual(score.GetRank(1), score.GetRank(2));
            Assert.False(card.transform.Find("itemList3").gameObject.activeSelf);
            UICamera.Click(card.transform.Find("CloseBtn").gameObject);
            Assert.False(card.IsShow());
            // The hole's last shot: the nearer is the hole's best player, paid first place.
            PlayShot(round, 35, 25, 5);
            Assert.Equal(GameModeTests.AssertNearerPaidFirst(new[] { 0, score.GetDistance(1, 0), score.GetDistance(2, 0) }), score.GetBestPlayer(0));
        });
    }

    [Fact]
    public void TheLongDriveScorecardShowsEachDriveAndTheBest()
    {
        GameModeTests.InGameFolder(game =>
        {
            // On the one hole of the range map.
            Stroke round = StartGame(game, 2, "Game1", course: "Driving Range");
            Assert.IsType<LongDriveManager>(round);
            // The range holds the contests' marks the start finds.
            Assert.DoesNotContain(StandIn.LogLines, l => l.StartsWith("[Exception]") && l.Contains("LongDriveManager"));
            // A drive each, the second player's hooked out of the hole's bounds to the left; each shows in its column, an
            // in-bounds one as the best (the wind may take the first out too).
            PlayShot(round);
            PlayShot(round, 65, 12, side: -25);
            Assert.Equal(-1, ((LongDriveScore)ScoreData.Instance).GetDistance(2, 1));
            var card = OpenCard<UI_LongDrive_Menu, UI_ScoreCard_LongDrive>("UI_LongDrive_Bottom/MenuBtn");
            var score = (LongDriveScore)ScoreData.Instance;
            string Label(string path) => card.transform.Find(path).GetComponent<UILabel>().text;
            foreach (int player in new[] { 1, 2 })
            {
                float distance = score.GetDistance(player, 1);
                string drive = distance == -1 ? "OB" : EnvironInfo.Instance.GetConvertedDistanceStr(distance);
                Assert.Equal(new[] { "Player " + player, drive, "-", distance == -1 ? "-" : drive }, new[] { Label("Player" + player + "/playerName"),
                    Label("Player" + player + "/Column1"), Label("Player" + player + "/Column2"), Label("Player" + player + "/bestDistance") });
                Assert.Equal(distance != -1, card.transform.Find("Player" + player + "/rankIcon").gameObject.activeSelf);
            }
            UICamera.Click(card.transform.Find("CloseBtn").gameObject);
            Assert.False(card.IsShow());
            // Five drives each: the contest ends with its final scorecard.
            while (round._CurrentState != "ENDING")
                PlayShot(round);
            Assert.True(StandIn.RunUntil(() => card.IsShow(), 300));
        });
    }

    // An out-of-bounds drive (kept as -1) is no best drive: a player with only such drives has none to show.
    [Fact]
    public void AnOutOfBoundsDriveIsNoBestDrive()
    {
        GameFiles.Use(root =>
        {
            GameFiles.LoadRound(1);
            ScoreData.Init(Define.GameMode.LongDrive);
            var score = (LongDriveScore)ScoreData.Instance;
            score.SetDistance(1, 1, -1f);
            int best = 0;
            float distance = 0;
            score.TryGetBestShot(1, ref best, ref distance);
            Assert.Equal(-1, best);
            score.SetDistance(1, 2, 230f);
            score.TryGetBestShot(1, ref best, ref distance);
            Assert.Equal(2, best);
            Assert.Equal(230f, distance);
        });
    }
}
