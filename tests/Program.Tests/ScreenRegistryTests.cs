/*
 * Drives the program's three screen registries and checks which screens each one shows, hides and
 * resets. NewUIManager is reached by starting the game until its mode-choice scene is active, and
 * its screens are then carried through a single-mode scene load. UiRoot runs in the kiosk scene,
 * where one screen switch with hideAll also clears the course selection. GUIManager is built in a
 * scene assembled by the test, with popups marked through a private field, to show that only one
 * popup is open at a time and that an open popup stops the ball from taking a shot.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Part 006's three screen registries (NewUIManager, UiRoot, GUIManager): the first two in the scenes that hold them,
// the last with a few of the program's screens under it as a scene holds them.
[Collection("Engine")]
public class ScreenRegistryTests
{
    private static T Child<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        // The object's active state is set before the component is added, so a screen made
        // inactive is registered inactive and its Unity start-up waits until it is shown.
        go.SetActive(active);
        return go.AddComponent<T>();
    }

    // A button whose click calls the method, given the button's object when the handler takes one.
    private static GameObject Button(GameObject parent, string name, MonoBehaviour target, string method, bool passButton = false)
    {
        var button = Child<UIButton>(parent, name);
        // With passButton the button's own GameObject is handed to the handler as its argument;
        // otherwise the method is called with none.
        button.onClick.Add(passButton ? new EventDelegate(target, method, button.gameObject) : new EventDelegate(target, method));
        return button.gameObject;
    }

    private static void LoadScene(string name, System.Action build)
    {
        StandIn.RegisterScene(name, build);
        StandIn.LoadFirstScene(name);
        // One frame lets the scene's new objects finish their start-up before the test looks for
        // what they created.
        StandIn.Frame();
    }

    // The home program's registry (1.ChooseMode): its screens sit under its object and outlive the scene.
    [Fact]
    public void NewUIManagerSwitchesItsScreensWhichOutliveAGamesEnd()
    {
        GameModeTests.InGameFolder(host =>
        {
            host.Start();
            // The mode-choice scene must become active within 900 frames, or the registry would
            // not be there to test.
            Assert.True(StandIn.RunUntil(() => SceneManager.GetActiveScene().name == Player.ChooseModeScene.Name, 900));
            NewUIManager manager = NewUIManager.I;
            var ui = manager.dicUi;
            // Every registered screen must sit under the manager's own transform.
            Assert.All(ui.Values, go => Assert.True(go.transform.IsChildOf(manager.transform)));
            Assert.False(ui[NewUIManager.eUI.Loading].activeSelf || ui[NewUIManager.eUI.ExitPopup].activeSelf);

            manager.ShowUI(NewUIManager.eUI.Loading);
            // Showing Loading also sets the manager's loading flag.
            Assert.True(ui[NewUIManager.eUI.Loading].activeSelf && manager.bIsLoading);
            manager.ShowUI(NewUIManager.eUI.ExitPopup, hideAll: true);
            // hideAll switches off every other screen and clears the loading flag before the popup
            // is shown.
            Assert.False(ui[NewUIManager.eUI.Loading].activeSelf || manager.bIsLoading || ui[NewUIManager.eUI.Intro].activeSelf);
            Assert.True(ui[NewUIManager.eUI.ExitPopup].activeSelf);
            manager.UISetActive(NewUIManager.eUI.ExitPopup, false);
            Assert.False(ui[NewUIManager.eUI.ExitPopup].activeSelf);

            // The power-off popup registered, but ShowUI has no case for it.
            manager.ShowUI(NewUIManager.eUI.PowerOffPopup);
            Assert.False(ui[NewUIManager.eUI.PowerOffPopup].activeSelf);
            Assert.True(host.Logged("Error...  ShowUI() : PowerOffPopup"));

            // A game's end loads the GUI scene alone (Stroke.ExitGameFunc): the registry and its screens are still there.
            TAssetBundle.TAssetBundles.LoadSceneAsync(AssetBundleInfo.i.GetSceneAssetRef("3.GUI"), LoadSceneMode.Single);
            Assert.True(StandIn.RunUntil(() => SceneManager.GetActiveScene().name == "3.GUI", 300));
            Assert.Same(manager, NewUIManager.I);
            Assert.All(ui.Values, go => Assert.True(go != null));
            manager.ShowUI(NewUIManager.eUI.Intro);
            // Showing Intro through the manager also turns on ProjectUI's intro object.
            Assert.True(ui[NewUIManager.eUI.Intro].activeSelf && ProjectUI.i.goIntro.activeSelf);
        });
    }

    // The kiosk's screens (Intro) under UiRoot.
    [Fact]
    public void UiRootIntroResetsEveryScreenAndShowsTheIntro()
    {
        using (var host = new GameHost(withServer: false))
        {
            host.Start(Player.KioskScenes.Scene);
            StandIn.Frame();
            UiModeSelectCourse course = UiModeSelectCourse.i;
            // The second tee button, so a click on it should select index 1.
            GameObject tee2 = course.listBtnTeePos[1].gameObject;
            Assert.Contains(UiIntro.i, UiRoot.listUi);
            Assert.False(UiLoding.i.gameObject.activeSelf || course.gameObject.activeSelf);

            UiRoot.ShowUI(UiRoot.UI.ModeSelectCourse, hideAll: true);
            Assert.False(UiIntro.i.gameObject.activeSelf);
            // Switching to the course screen leaves the remaining-time screen off.
            Assert.True(course.gameObject.activeSelf && UiRemainTimeAndShotCount.i.gameObject.activeSelf == false);
            UICamera.Click(tee2);
            Assert.Equal(1, UiModeSelectCourse.SelectTeePosIndex);
            UiRoot.ShowUI(UiRoot.UI.Loading);
            // Without hideAll, Loading opens on top of the course screen and leaves it showing.
            Assert.True(UiLoding.i.gameObject.activeSelf && course.gameObject.activeSelf);

            UiRoot.ShowUI(UiRoot.UI.Intro, hideAll: true);
            // Intro with hideAll resets the tee selection to -999 and gives the tee buttons back
            // their unselected sprite.
            Assert.Equal(-999, UiModeSelectCourse.SelectTeePosIndex);
            Assert.Equal("btnHoleUnSelect", tee2.GetComponent<UIButton>().normalSprite);
            Assert.False(UiLoding.i.gameObject.activeSelf || course.gameObject.activeSelf || UiRemainTimeAndShotCount.i.gameObject.activeSelf);
            Assert.True(UiIntro.i.gameObject.activeSelf && ProjectUI.i.goIntro.activeSelf);
            // The intro view also switches ProjectUI's in-game object off.
            Assert.False(ProjectUI.i.goInGame.activeSelf);
        }
    }

    [Fact]
    public void GUIManagerShowsItsScreensAndBlocksShotsWhileAPopupIsOpen()
    {
        using (var host = new GameHost(withServer: false))
        {
            GUIManager gui = null;
            UI_Shot_Score score = null;
            GameObject ok = null;
            LoadScene("GUI", () =>
            {
                new GameObject("AssetBundleInfo").AddComponent<AssetBundleInfo>();
                var ball = new GameObject("Ball");
                ball.AddComponent<Rigidbody>();
                ball.AddComponent<SphereCollider>();
                ball.AddComponent<Ball>().ballShadowPrefabName = "BallShadow";

                new GameObject("ProjectUI").AddComponent<ProjectUI>();
                gui = new GameObject("GUIManager").AddComponent<GUIManager>();
                score = Child<UI_Shot_Score>(gui.gameObject, "ShotScore", active: false);
                var popup = Child<UI_Common_Popup>(gui.gameObject, "CommonPopup", active: false);
                var oneBtn = Child<UI_Common_OneBtnPopup>(gui.gameObject, "OneBtnPopup", active: false);
                // uiType is a private field of IGUI, set by reflection to mark both popups as
                // popups. The shot-score screen keeps its own value and so is treated as a plain
                // screen.
                FieldInfo uiType = typeof(IGUI).GetField("uiType", BindingFlags.Instance | BindingFlags.NonPublic);
                uiType.SetValue(popup, GUIManager.UIType.Popup);
                uiType.SetValue(oneBtn, GUIManager.UIType.Popup);
                ok = Button(popup.gameObject, "OK", popup, "OnClickOKBtn");
            });
            // The blocker is not built by the scene, so it must have been made by GUIManager under
            // its own transform.
            GameObject blocker = gui.transform.Find("popupBlocker").gameObject;
            Assert.Same(score, gui.GetUI<UI_Shot_Score>());
            // A type with no registered screen gives null.
            Assert.Null(gui.GetUI<UI_Skip_Guide>());

            gui.ShowUI<UI_Shot_Score>();
            Assert.True(gui.IsShow<UI_Shot_Score>() && score.gameObject.activeSelf);
            gui.HideUI<UI_Shot_Score>();
            Assert.False(gui.IsShow<UI_Shot_Score>());
            // With no popup open, the ball may shoot.
            Assert.True(Ball.IsEnableShot());

            int answered = 0;
            // The callback counts presses, so one OK click must give exactly 1.
            gui.GetUI<UI_Common_Popup>().SetUI("Quit?", () => answered++);
            gui.ShowUI<UI_Common_Popup>();
            // Opening a popup turns on the blocker and disables shots.
            Assert.True(gui.IsShow<UI_Common_Popup>() && blocker.activeSelf);
            Assert.False(Ball.IsEnableShot());

            // One popup at a time: a second is refused, and only the open one can be hidden.
            gui.ShowUI<UI_Common_OneBtnPopup>();
            gui.HideUI<UI_Common_OneBtnPopup>();
            Assert.False(gui.IsShow<UI_Common_OneBtnPopup>());
            Assert.True(host.Logged("There is a popup what already opened!!"));
            // The refused popup leaves the first one open, so shots stay disabled.
            Assert.False(Ball.IsEnableShot());

            UICamera.Click(ok);
            Assert.Equal(1, answered);
            // The OK click runs the callback, closes the popup and its blocker, and allows shots
            // again.
            Assert.False(gui.IsShow<UI_Common_Popup>() || blocker.activeSelf);
            Assert.True(Ball.IsEnableShot());
        }
    }
}
