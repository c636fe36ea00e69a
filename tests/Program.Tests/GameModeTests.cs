using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Game modes (006): started as the mode menu starts them, played with shots handed on as the device manager does.
[Collection("Engine")]
public class GameModeTests
{
    // The program at its mode menu, which holds the game's data models, and a mode started as the menu's button does (its
    // mode kept by the menu, then the game data model's choice and next), up to the first tee-up.
    internal static Stroke StartMode(GameHost game, NewUIModeSelect.MODE menu, System.Action<GameDataModel> select, string ready, int players = 1)
    {
        game.Start();
        Assert.True(StandIn.RunUntil(() => SceneManager.GetActiveScene().name == "1.ChooseMode", 900));
        StandIn.Frame();
        NewUIModeSelect.I.mode = menu;
        select(GameDataModel.i);
        if (players == 1)
            GameDataModel.i.OnClickNextButton();
        else
        {
            GameDataModel.i.SetPlayerData(Enumerable.Range(0, players).Select(GameModeUI.PlayerData.BasicData).ToList());
            GameDataModel.i.OnClickNextButtonMultiPlay();
        }
        Assert.True(StandIn.RunUntil(() => Stroke.instance != null && Stroke.instance._CurrentState == ready, 600));
        return Stroke.instance;
    }

    // A practice mode started by its button on the home program's mode menu (1.ChooseMode), up to the first tee-up.
    internal static Stroke StartFromMenu(GameHost game, string button)
    {
        game.Start();
        Assert.True(StandIn.RunUntil(() => SceneManager.GetActiveScene().name == "1.ChooseMode", 900));
        HomeProgramTests.OpenModeMenu();
        HomeProgramTests.Click(NewUIManager.eUI.ModeSelect, button);
        Assert.True(StandIn.RunUntil(() => Stroke.instance != null && Stroke.instance._CurrentState == "READYTOSHOT", 900));
        return Stroke.instance;
    }

    // (the menu starts the range for one player; more are the game data model's as the course screens hand them on)
    internal static void StartDrivingRange(GameHost game, int players = 1)
    {
        if (players == 1)
            StartFromMenu(game, "1.DrivingRange");
        else
            StartMode(game, NewUIModeSelect.MODE.DravingRange, data => data.SelectModeDrivingRange(), "READYTOSHOT", players);
    }

    // A shot from the device; the frames run until the ball has stopped and the mode is ready for the next shot (or the
    // game has ended).
    internal static void PlayShot(Stroke mode, float speed = 70, float angle = 12, int club = 1, float side = 0)
    {
        DeviceShot(speed, angle, club, side);
        Assert.True(StandIn.RunUntil(() => mode._CurrentState == "MOVEBALL", 100));
        Assert.True(StandIn.RunUntil(() => mode._CurrentState == "READYTOSHOT" || mode._CurrentState == "ENDING", 3000), mode._CurrentState);
    }

    // A driver shot as VSEBLEManager keeps its values and hands it to the sensor.
    internal static void DeviceShot(float speed = 70, float angle = 12, int club = 1, float side = 0)
    {
        var device = VSEBLEManager.I;
        device.strShotIndex = "20260101120000_1";
        device.nDeiveClub = club;
        device.fSpeed = speed; device.fClubSpeed = 47; device.fShotAngle = angle; device.fSideAngle = side;
        device.fSpinRate = device.fBackSpin = 2700;
        Assert.True(StandIn.RunUntil(() => HWSensor.Instance.OnShotDataAvailable(club, speed, angle, side, 2700, 0, 25, 1013.25, 0, 0, 1, false, 2700), 600));
    }

    // A game writes its round and players to the XML folder: it plays in a data folder of its own, with the shipped data.
    internal static void InGameFolder(System.Action<GameHost> test, string cachePath = null)
    {
        GameFiles.Use(root =>
        {
            string shipped = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Program_Data");
            Process.Start("cp", "-r \"" + shipped + "\" \"" + root + "/\"").WaitForExit();
            // As in a fresh program: the round, player and environment files read where this run keeps them, secret mode off.
            RoundInfo.Instance = null;
            PlayerInfo.Instance = null;
            EnvironInfo.Instance = null;
            VSE_Setting.i.bSecretMode = false;
            using (var game = new GameHost(cachePath: cachePath))
                test(game);
        });
    }

    [Fact]
    public void DrivingRangeFliesTheShotShowsItsDistancesKeepsItsPathAndSavesItToTheHistory()
    {
        InGameFolder(game =>
        {
            StartDrivingRange(game);
            Vector3 tee = GameObject.Find("marks/hole_1/red").transform.position;
            Assert.Equal(tee.z, Ball.Instance.Position.z, 3);
            DeviceShot();
            Assert.True(StandIn.RunUntil(() => DrivingRange.i._CurrentState == "MOVEBALL", 100));
            Assert.True(StandIn.RunUntil(() => DrivingRange.i._CurrentState != "MOVEBALL", 1500));

            // The ball flew and rolled on down the range; the HUD shows its distances (in yards, the default unit).
            float total = Ball.Instance.TotalDistance, carry = Ball.Instance.carryDistance;
            Assert.InRange(carry, 200f, total);
            Assert.Equal(total, UiShotInfo.i.total, 0.01f);
            Assert.Equal((total * 1.09361f).ToString("0.0"), UiShotRange.i.lblText.text);

            // The minimap keeps the flight's path and where it ended.
            List<Vector3> path = null, ends = null;
            DrivingRangeMiniMap.i.SetListVector(ref path, ref ends);
            Assert.NotEmpty(path);
            Assert.All(path, p => Assert.InRange(p.z, tee.z, Ball.Instance.Position.z + 0.5f));
            Assert.Equal(Ball.Instance.Position, ends.Single());

            // At the next tee-up the shot goes to the local history, with the device's values and the flight's.
            Assert.True(StandIn.RunUntil(() => DrivingRange.i._CurrentState == "READYTOSHOT", 1500));
            StandIn.Frame();
            Assert.Equal(tee.z, Ball.Instance.Position.z, 3);
            SC4ProShotData saved = LocalShotDataManager.I.lSaveShotData.Single();
            Assert.Equal(70f, saved.fBallSpeed);
            Assert.Equal(47f, saved.fClubSpeed);
            Assert.Equal(total, saved.fTotalDistance, 0.01f);
            Assert.Equal(carry, saved.fDeviceCarry, 1);
        });
    }

    [Fact]
    public void TimeOverEndsTheRangeAndLeavingLoadsTheGuiAndStopsTheSensor()
    {
        InGameFolder(game =>
        {
            StartDrivingRange(game);
            // The range's practice time runs out (nothing in the code sends this; the range's timer would).
            DrivingRange.i.SendMessage("PracticeTimeEnd");
            var popup = GUIManager.Instance.GetUI<UI_Common_OneBtnPopup>();
            Assert.True(StandIn.RunUntil(() => popup.IsShow(), 10));
            Assert.Equal(Define.PlayerState.HoleEnd, PlayerInfo.Instance.GetState(1));

            // Its OK leaves the game (GameSystem.ExitGame): the GUI scene comes alone and the sensor stops.
            UICamera.Click(popup.transform.Find("OkBtn").gameObject);
            Assert.True(StandIn.RunUntil(() => SceneManager.GetActiveScene().name == "3.GUI", 300));
            Assert.Equal(1, SceneManager.sceneCount);
            Assert.True(game.Logged("HWDefault::Quit()"));
        });
    }

    [Fact]
    public void CourseTeeShotPracticeFliesTheDriveAndTeesUpAgain()
    {
        InGameFolder(game =>
        {
            Stroke mode = StartFromMenu(game, "3.CourseTeeShot");
            Assert.IsType<CourseTeeShot>(mode);
            Assert.Equal("Ball_TeeShot", Ball.Instance.name.Replace("(Clone)", ""));
            PlayShot(mode);
            // The drive flew and is shown; the next ball is teed up where the practice started.
            Assert.InRange(UiShotInfo.i.total, 200f, 300f);
            StandIn.Frame();
            Assert.Equal(PlayerInfo.Instance.GetStartShotPosition(1).z, Ball.Instance.Position.z, 2);
            Assert.Equal(Define.PlayerState.TeeShot, PlayerInfo.Instance.GetState(1));
        });
    }

    [Fact]
    public void GreenAttackPlaysFromTheChosenDistanceToTheCup()
    {
        InGameFolder(game =>
        {
            Stroke mode = StartFromMenu(game, "2.GreenAttack");
            // The distance picker's 50 m.
            // (the mode looks for the range's tee markers every 0.1 s after it starts)
            StandIn.RunFrames(10);
            GreenAttackRange.i.IndexRange = 4;
            StandIn.Frame();
            Vector3 cup = RangeShotTeeManager.i.rangeshot_hole_cup.transform.position;
            // (in yards, the default unit)
            Assert.Equal(50f * 0.9144f, Vector3.Distance(Ball.Instance.Position, cup), 1);
            PlayShot(mode, 25, 30, 12);
            Assert.InRange(UiShotInfo.i.total, 30f, 70f);
        });
    }

    [Fact]
    public void FieldTrainingPlaysFromTheChosenDistanceWithItsClub()
    {
        InGameFolder(game =>
        {
            Stroke mode = StartFromMenu(game, "7.FieldTraining");
            // The menu's distance picker picks 50.
            StandIn.RunFrames(10);
            FieldTrainingRange.i.IndexRange = 4;
            StandIn.Frame();
            // 50 yd (the default unit) from its target cup, with the distance's club on the sensor.
            Assert.Equal(50f * 0.9144f, Vector3.Distance(Ball.Instance.Position, FieldTrainingManager.i.GetHoleCupPosition(4)), 1);
            Assert.Equal(Define.ClubTypeZentetix.SW, HWSensor.Instance.nowClubType);
            PlayShot(mode, 25, 30, 12);
            // The shot is shown and, at the next tee-up, saved to the local history as the field training's.
            Assert.InRange(UiShotInfo.i.total, 30f, 70f);
            StandIn.Frame();
            SC4ProShotData saved = LocalShotDataManager.I.lSaveShotData.Single();
            Assert.Equal(UiShotInfo.i.total, saved.fTotalDistance, 1);
        });
    }

    // Putting practice from the home menu (its putting screen hidden): the ball lies on the default length's spot (5, in
    // yards, the default unit), a putt from the device rolls toward the cup and stops in bounds, and the next ball lies on
    // the spot again.
    [Fact]
    public void PuttingPracticePutsEveryBallOnTheLengthsSpot()
    {
        HomeProgramTests.Home("SC4PRO_1", game =>
        {
            // (the length as a fresh program has it)
            UiPuttingSetting.puttingRange = 5;
            HomeProgramTests.OpenModeMenu();
            HomeProgramTests.Click(NewUIManager.eUI.ModeSelect, "5.Putting");
            Assert.True(StandIn.RunUntil(() => PuttingRange.i != null && PuttingRange.i._CurrentState == "READYTOSHOT", 900));
            StandIn.Frame();
            Vector3 spot = Ball.Instance.Position, cup = GreenPuttingDummyRoot.i.org_hole_cup.transform.position;
            Assert.Equal(5f * 0.9144f, Vector3.Distance(spot, cup), 1);
            Assert.Equal(Define.ClubTypeZentetix.Putter, HWSensor.Instance.nowClubType);
            HomeProgramTests.SendShot(5, 30, 2.5f);
            Assert.True(StandIn.RunUntil(() => PuttingRange.i._CurrentState == "MOVEBALL", 100));
            Assert.True(StandIn.RunUntil(() => PuttingRange.i._CurrentState == "READYTOSHOT", 3000));
            Assert.InRange(Vector3.Distance(Stroke.shotData.ballStop, cup), 0f, 0.5f);
            Assert.True(Ball.Instance.IsInbound(Stroke.shotData.ballStop, 1));
            Assert.DoesNotContain(StandIn.LogLines, l => l.StartsWith("[Exception]"));
            StandIn.Frame();
            Assert.Equal(spot, Ball.Instance.Position);
        });
    }

    [Fact]
    public void DrivingRangeOnACourseMapFliesTheDriveDownTheHole()
    {
        InGameFolder(game =>
        {
            // The game select's practice, played alone on the course the course choice picks.
            Stroke mode = GameSelectTests.StartGame(game, 1, guests: 0);
            Assert.IsType<DrivingRangeCourse>(mode);
            GameSelectTests.PlayShot(mode);
            // The drive is shown and lies on hole 1's fairway; the player is ready for the next.
            Assert.InRange(UiShotInfo.i.total, 200f, 300f);
            Assert.Equal(Define.GroundAttributes.fairway, Ball.Instance.GetGroundAttribute(Ball.Instance.Position));
            Assert.Equal(Define.PlayerState.TeeShot, PlayerInfo.Instance.GetState(1));
        });
    }

    // A short game or contest (the game select's game of the given item on its games page) for two guests on Wingedfoot,
    // two shots each on hole 1; each shot's remaining distance (at most the given one) and each player's nearest, checked
    // against the mode's keeping after each shot; the hole ends and the game goes on to hole 2.
    private static float[] PlayNearGame(GameHost game, string gameItem, float[] speeds, float angle, int club,
        float maxRemain, System.Func<int, float> kept)
    {
        Stroke mode = GameSelectTests.StartGame(game, 2, gameItem);
        var nearest = new float[3];
        foreach (float speed in speeds)
        {
            int player = RoundInfo.Instance.NowPlayer;
            PlayShot(mode, speed, angle, club);
            float remain = PlayerInfo.Instance.GetRemainDistance(player);
            Assert.InRange(remain, 0f, maxRemain);
            nearest[player] = nearest[player] == 0 ? remain : Mathf.Min(nearest[player], remain);
            Assert.Equal(nearest[player], kept(player), 2);
        }
        Assert.Equal(2, RoundInfo.Instance.CurrentHole);
        return nearest;
    }

    // The nearer of the two is paid first place of PuttingNearScore on hole 1, the other second; returns the nearer.
    internal static int AssertNearerPaidFirst(float[] nearest)
    {
        int first = nearest[1] < nearest[2] ? 1 : 2;
        Assert.Equal(Define.PuttingNearScore[0], PlayerInfo.Instance.GetScore(first, 1));
        Assert.Equal(Define.PuttingNearScore[1], PlayerInfo.Instance.GetScore(3 - first, 1));
        return first;
    }

    // The approach near game on hole 1 from one start near the cup: every shot is played toward the cup (as the camera
    // behind the ball aims it).
    [Fact]
    public void ApproachNearGameKeepsEachPlayersNearestAndPaysTheNearerWhenTheHoleEnds()
    {
        InGameFolder(game =>
        {
            float[] nearest = PlayNearGame(game, "Game4", new[] { 20f, 17f, 20f, 17f }, 35, 12, 30f,
                player => PlayerInfo.Instance.GetNearestDistance(player));
            Assert.IsType<ApproachNearManager>(Stroke.instance);
            AssertNearerPaidFirst(nearest);
        });
    }

    [Fact]
    public void QuitGameLoadsTheGuiAndStopsTheSensor()
    {
        InGameFolder(game =>
        {
            StartDrivingRange(game);
            bool called = false;
            SceneLoader.QuitGame(() => called = true);
            Assert.True(StandIn.RunUntil(() => SceneManager.GetActiveScene().name == "3.GUI", 300));
            Assert.Equal(1, SceneManager.sceneCount);
            Assert.True(called);
            Assert.True(game.Logged("HWDefault::Quit()"));
            // The fade-in that follows hides the blinder's root.
            GameObject blind = Object.FindObjectOfType<SceneBlinder>().transform.Find("root").gameObject;
            Assert.True(StandIn.RunUntil(() => !blind.activeSelf, 120));
        });
    }

    [Fact]
    public void AModeChosenFromTheInGameBarReplacesTheRunningGame()
    {
        InGameFolder(game =>
        {
            StartFromMenu(game, "1.DrivingRange");
            // (the menu takes a mode 2 s after the last)
            StandIn.RunFrames(130);
            HomeProgramTests.Click(NewUIManager.eUI.InGame, "Mode");
            HomeProgramTests.Click(NewUIManager.eUI.ModeSelect, "2.GreenAttack");
            Assert.True(StandIn.RunUntil(() => GreenAttackRange.i != null && GreenAttackRange.i._CurrentState == "READYTOSHOT", 900));
            var scenes = Enumerable.Range(0, SceneManager.sceneCount).Select(n => SceneManager.GetSceneAt(n).name).ToList();
            Assert.Equal(1, scenes.Count(name => name == "2.Strokes"));
            Assert.Equal(1, scenes.Count(name => name == "DrivingrangeNew"));
            Assert.Single(Object.FindObjectsOfType<Stroke>());
            PlayShot(GreenAttackRange.i, 25, 30, 12);
            Assert.InRange(UiShotInfo.i.total, 30f, 70f);
        });
    }
}
